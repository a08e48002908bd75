using System;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Server.RPC.Contacts;
using Singletons;

namespace Fensatix.Interact.Data.Contacts
{
    public class ServerContactData : ReadonlyContactDataWithDirtyFlag, ReadonlyContactData, CommonContactFormat, ContactData
    {
        /// <summary>
        /// The maximum value for the "maxPixels" parameter of the getContactImage RPC.  This value mirrors the
        /// maximum value for the "MaximumImageSizeInPixels" multisetting. 
        /// </summary>
        private const int MaxImageSizeInPixels = 75;

        private readonly List<ContactPhoneNumberSnapshot> _phoneNumbers = new List<ContactPhoneNumberSnapshot>();

        private string _firstName;
        private string _lastName;
        private string _middleName;
        private string _prefix;
        private string _suffix;
        private string _nickname;
        private string _organization;
        private bool _favorite;
        private bool _voiceMailEnabled;
        private bool _notifyOnPark;

        private ReadonlyContactPhoneNumberData _defaultNumber;
        private ContactImageSnapshot _image;
        private bool _dirty = true;
        private bool _imageDirty;
        private readonly ServerSourceAccountData _source;
        private int _sendImageSize = MaxImageSizeInPixels;
        private byte[] _sentImage;
        private string _serverUid;
        private string _changesetId;
        private string _sourceGuid;

        private bool _canSetImage;
        private bool _parkable;
        private string _originalSourceGuid;
        
        public ServerContactData(ServerSourceAccountData sourceAccount, ContactParameters parameters)
        {
            _source = sourceAccount;

            ServerUid = parameters.ServerUid;
            ChangesetId = parameters.ChangesetId;
            SourceGuid = parameters.SourceGuid;
            OriginalSourceGuid = parameters.OriginalSourceGuid;
            this.CopyFrom(parameters);
            CanSetImage = parameters.CanSetImage;
            Parkable = parameters.Parkable;
            NotifyOnPark = parameters.NotifyOnPark;
            VoiceMailEnabled = parameters.VoiceMailEnabled;
            AddOrReplaceImage(parameters.Image);
        }

        public bool IsDirty
        {
            get
            {
                return _dirty || ImageDirty;
            }
            private set
            {
                lock (_source.Lock)
                    _dirty = value;
            }
        }

        public bool ImageDirty
        {
            get
            {
                return Source.ImagesShared && _imageDirty;
            }
            private set
            {
                lock (_source.Lock)
                    _imageDirty = value;
            }
        }

        public string ServerUid
        {
            get { return _serverUid; }
            set { _serverUid = value; }
        }

        public string ChangesetId
        {
            get { return _changesetId; }
            set { _changesetId = value; }
        }

        public string SourceGuid
        {
            get { return _sourceGuid; }
            set { _sourceGuid = value; }
        }

        public string FirstName
        {
            get { return _firstName; }
            set
            {
                if (_firstName == value) return;
                _firstName = value;
                IsDirty = true;
            }
        }

        public string LastName
        {
            get { return _lastName; }
            set
            {
                if (_lastName == value) return;
                _lastName = value;
                IsDirty = true;
            }
        }


        public string MiddleName
        {
            get { return _middleName; }
            set
            {
                if (_middleName == value) return;
                _middleName = value;
                IsDirty = true;
            }
        }

        public string Prefix
        {
            get { return _prefix; }
            set
            {
                if (_prefix == value) return;
                _prefix = value;
                IsDirty = true;
            }
        }

        public string Suffix
        {
            get { return _suffix; }
            set
            {
                if (_suffix == value) return;
                _suffix = value;
                IsDirty = true;
            }
        }

        public string Nickname
        {
            get { return _nickname; }
            set
            {
                if (_nickname == value) return;
                _nickname = value;
                IsDirty = true;
            }
        }

        public string Organization
        {
            get { return _organization; }
            set
            {
                if (_organization == value) return;
                _organization = value;
                IsDirty = true;
            }
        }

        public bool IsFavorite
        {
            get { return _favorite; }
            set
            {
                if (_favorite == value) return;
                _favorite = value;
                IsDirty = true;
            }
        }

        public bool VoiceMailEnabled
        {
            get { return _voiceMailEnabled; }
            set
            {
                if (_voiceMailEnabled == value) return;
                _voiceMailEnabled = value;
                IsDirty = true;
            }
        }

        public bool CanSetImage
        {
            get { return _canSetImage; }
            set
            {
                _canSetImage = value;
            }
        }

        public bool Parkable
        {
            get { return _parkable; }
            set
            {
                _parkable = value;
            }
        }

        public bool NotifyOnPark
        {
            get { return _notifyOnPark; }
            set
            {
                if (_notifyOnPark == value) return;
                _notifyOnPark = value;
                IsDirty = true;
            }
        }

        CommonPhoneNumberFormat CommonContactFormat.DefaultNumber { get { return DefaultNumber;  } }
        public ReadonlyContactPhoneNumberData DefaultNumber
        {
            get
            {
                return _defaultNumber;
            }
            set
            {
                if (_defaultNumber == value || (_defaultNumber != null && _defaultNumber.Matches(value))) return;

                _defaultNumber = PhoneNumbers.FirstOrDefault(number => number.Matches(value));
                IsDirty = true;
            }
        }

        IEnumerable<ReadonlyContactPhoneNumberData> ReadonlyContactData.PhoneNumbers { get { return PhoneNumbers;  } }
        IEnumerable<CommonPhoneNumberFormat> CommonContactFormat.PhoneNumbers { get { return PhoneNumbers; } }
        public IEnumerable<ReadonlyContactPhoneNumberData> PhoneNumbers
        {
            get { return _phoneNumbers; }
        }

        public SourceAccountData Source
        {
            get { return _source; }
        }

        ReadonlySourceAccountData ReadonlyContactData.Source { get { return Source; } }

        public ReadonlyContactImageData Image
        {
            get
            {
                return _image as ReadonlyContactImageData ?? NullContactImageData.Instance;
            }
        }

        CommonContactImageFormat CommonContactFormat.Image { get { return Image;  } }

        public ContactGroup Group
        {
            get { return Source.Group; }
        }

        public bool CanEdit
        {
            get
            {
                return _source.IsLocallyManagedAccount;
            }
        }
        
        public string OriginalSourceGuid
        {
            get { return _originalSourceGuid; }
            set
            {
                _originalSourceGuid = value;
            }
        }

        public bool IsLocalContact
        {
            get { return _source.IsLocallyManagedAccount; }
        }

        public ReadonlyContactPhoneNumberData AddPhoneNumber(CommonPhoneNumberFormat parameters)
        {
            var newNumber = new ContactPhoneNumberSnapshot(parameters);
            _phoneNumbers.Add(newNumber);
            IsDirty = true;
            return newNumber;
        }

        public ReadonlyContactImageData AddOrReplaceImage(ContactImageParameters parameters)
        {
            if (parameters != null && parameters.Bytes.Length != 0 && parameters.Bytes.SequenceEqual(Image.Bytes))
                return Image;

            _sentImage = (parameters == null) ? null : parameters.Bytes;
            _sendImageSize = MaxImageSizeInPixels;
            SetImage(parameters);
            return Image;
        }

        private void SetImage(ContactImageParameters parameters)
        {
            var image = parameters == null ? null : new ContactImageSnapshot(parameters);
            if (image == _image)
                return;

            _image = image;
            ImageDirty = true;
        }

        public void RemovePhoneNumber(ReadonlyContactPhoneNumberData phoneNumber)
        {
            if (_phoneNumbers.RemoveAll(number => number.Matches(phoneNumber)) > 0)
                IsDirty = true;
        }

        public void ClearImage()
        {
            if (!Image.HasImage)
                return;

            _image = null;
            IsDirty = true;
            ImageDirty = true;

            _sentImage = null;
            _sendImageSize = MaxImageSizeInPixels;
        }

        public void CommitChanges()
        {
            Source.CommitChanges();
        }

        public void ClearDirtyFlag()
        {
            IsDirty = false;
            if (Source.ImagesShared)
                ImageDirty = false;
        }

        public void UpdateFromSetContactsResult(JSONSetContactsResultContact result)
        {
            ServerUid = result.Uid;
            ChangesetId = result.ChangesetId;
            if (_image != null)
            {
                _image.ServerId = result.ImageUid;
            }
        }

        public void EnsureImageIsSent()
        {
            ImageDirty = true;
        }

        public void UnshareImage()
        {
            _sentImage = null;
            ImageDirty = false;
        }

        internal void ResetImageCache()
        {
            AddOrReplaceImage(null);
        }

        public void MarkDirty()
        {
            IsDirty = true;
        }

        public void DecreaseImageQuality()
        {
            _sendImageSize -= 25;
            if (_sendImageSize <= 25)
            {
                Fensatix.Utility.Trace.Instance.Warning("Unable to decrease image quality further, giving up");
                ClearImage();
                return;
            }
            Fensatix.Utility.Trace.Instance.Verbose(string.Format("Decreasing image quality to {0} and resending image", _sendImageSize), new object[0]);
            var p = new ContactImageParameters();
            p.UniqueId = Image.UniqueId;
            p.ServerImageId = Image.ServerId;
            p.Bytes = ImageHelper.ScaleImage(_sentImage, _sendImageSize);
            SetImage(p);
        }
    }
}
