/*
 * Data contracts for the JSON used by contacts RPC calls. JSONSetContactsResult and
 * JSONSetContactsResultContact are filled by DataContractJsonSerializer from a set-contacts
 * response, which SetSystemContactsRequest deserializes into. JSONImage carries one contact image
 * outward inside a request. Each property sits on a private or protected field and is tied to its
 * JSON key through a DataMember Name, so renaming a C# property leaves the wire format alone,
 * while changing a Name changes the key the server sees.
 */
using Fensatix.Interact.Data.ServerProfile;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Fensatix.Utility;
using Fensatix.Interact.Utility;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using System.Collections.Concurrent;

namespace Fensatix.Interact.Server.RPC.Contacts
{
    /// <summary>
    /// Top-level reply: an overall status string, one entry per contact, and reasonCode and reason
    /// strings.
    /// </summary>
    [DataContract]
    public class JSONSetContactsResult
    {
        private string status;
        [DataMember(Name = "status")]
        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// The deserializer runs no constructor, so this stays null when the response has no
        /// "contacts" key; check it before iterating.
        /// </summary>
        private JSONSetContactsResultContact[] contacts;
        [DataMember(Name = "contacts")]
        public JSONSetContactsResultContact[] Contacts
        {
            get { return contacts; }
            set { contacts = value; }
        }

        private string reasonCode;
        [DataMember(Name = "reasonCode")]
        public string ReasonCode
        {
            get { return reasonCode; }
            set { reasonCode = value; }
        }

        private string reason;
        [DataMember(Name = "reason")]
        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }
    }

    [DataContract]
    public class JSONSetContactsResultContact
    {
        private string requestStatus;
        [DataMember(Name = "requestStatus")]
        public string RequestStatus
        {
            get { return requestStatus; }
            set { requestStatus = value; }
        }

        private string uid;
        /// <summary>
        /// Keyed as upper-case "UID", the same key JSONContact writes in the request, unlike the
        /// camel-case keys around it.
        /// </summary>
        [DataMember(Name = "UID")]
        public string Uid
        {
            get { return uid; }
            set { uid = value; }
        }

        private string changesetId;
        [DataMember(Name = "changesetId")]
        public string ChangesetId
        {
            get { return changesetId; }
            set { changesetId = value; }
        }

        private string imageUid;
        [DataMember(Name = "imageUID")]
        public string ImageUid
        {
            get { return imageUid; }
            set { imageUid = value; }
        }
    }

    /// <summary>
    /// Wire form of a contact image: Base64 content plus its encoded size and a hash identifying
    /// the source image.
    /// </summary>
    [DataContract]
    internal class JSONImage
    {
        protected int base64SizeInBytes;
        [DataMember(Name = "base64SizeInBytes")]
        internal int Base64SizeInBytes
        {
            get { return base64SizeInBytes; }
            set { base64SizeInBytes = value; }
        }

        protected string originalHash;
        [DataMember(Name = "originalHash")]
        internal string OriginalHash
        {
            get { return originalHash; }
            set { originalHash = value; }
        }

        protected int originalVersion;
        [DataMember(Name = "originalVersion")]
        internal int OriginalVersion
        {
            get { return originalVersion; }
            set { originalVersion = value; }
        }

        protected string contentBase64;
        [DataMember(Name = "contentBase64")]
        internal string ContentBase64
        {
            get { return contentBase64; }
            set { contentBase64 = value; }
        }


        /// <summary>
        /// Encodes the raw bytes as Base64 and records the length of the encoded string, not the
        /// raw byte count: a 300-byte image becomes 400 characters, so Base64SizeInBytes is 400.
        /// OriginalHash takes the image's UniqueId. A null image throws on the first line before
        /// any field is set.
        /// </summary>
        public JSONImage(ReadonlyContactImageData image)
        {
            ContentBase64 = Convert.ToBase64String(image.Bytes);
            Base64SizeInBytes = ContentBase64.Length;
            OriginalHash = image.UniqueId;
        }
    }
}
