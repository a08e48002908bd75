/*
 * Builds immutable contact snapshots, either by copying another ReadonlyContactData or, for
 * subclasses, from ContactParameters plus an existing source account. Each phone number is copied
 * into a private SimplePhoneNumberData, and the default number is re-pointed at the matching copy.
 * A missing image becomes the shared null image object. The public copy constructor also makes a
 * fresh source account copy and registers the new contact in it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Fensatix.Interact.Data.Contacts {
  public class ReadonlySimpleContactData : ReadonlyContactData, CommonContactFormat {
    public ReadonlySimpleContactData(ReadonlyContactData other) {
      ServerUid = other.ServerUid;
      ChangesetId = other.ChangesetId;
      SourceGuid = other.SourceGuid;
      FirstName = other.FirstName;
      LastName = other.LastName;
      MiddleName = other.MiddleName;
      Prefix = other.Prefix;
      Suffix = other.Suffix;
      Nickname = other.Nickname;
      Organization = other.Organization;
      IsFavorite = other.IsFavorite;
      VoiceMailEnabled = other.VoiceMailEnabled;
      // ToList makes a fixed snapshot, so later changes in the original's collection do not show
      // here; it must run before DefaultNumber is looked up below.
      PhoneNumbers = other.PhoneNumbers.Select((number) => new SimplePhoneNumberData(number)).ToList();
      // The source copy is built from other.Source, and AddContact puts this new contact into its
      // otherwise empty contact list, so the copy never lists the original's other contacts.
      var source = new ReadonlySimpleSourceAccountData(other);
      Source = source;
      source.AddContact(this);
      // The default is searched among the copies rather than taken from other, so it is one of
      // this contact's own PhoneNumbers; if nothing matches, including an empty list,
      // DefaultNumber stays null.
      DefaultNumber = PhoneNumbers.FirstOrDefault((number) => ContactPhoneNumberUtils.SameNumber(other.DefaultNumber, number));
      // A contact without an image gets the shared NullContactImageData instance instead of null,
      // so Image is never null after construction.
      if(!other.Image.HasImage) {
        Image = NullContactImageData.Instance;
      } else {
        Image = new SimpleContactData.SimpleContactImageData(other.Image);
      }
      Group = other.Group;
      CanEdit = other.CanEdit;
      OriginalSourceGuid = other.OriginalSourceGuid;
      CanSetImage = other.CanSetImage;
      Parkable = other.Parkable;
      NotifyOnPark = other.NotifyOnPark;
    }

    /// <summary>
    /// For subclasses that build a contact from ContactParameters against an already existing
    /// source; unlike the public constructor, it does not call AddContact on that source.
    /// </summary>
    protected ReadonlySimpleContactData(ReadonlySourceAccountData source, ContactParameters other) {
      ServerUid = other.ServerUid;
      ChangesetId = other.ChangesetId;
      SourceGuid = other.SourceGuid;
      FirstName = other.FirstName;
      LastName = other.LastName;
      MiddleName = other.MiddleName;
      Prefix = other.Prefix;
      Suffix = other.Suffix;
      Nickname = other.Nickname;
      Organization = other.Organization;
      IsFavorite = other.IsFavorite;
      VoiceMailEnabled = other.VoiceMailEnabled;
      PhoneNumbers = other.PhoneNumbers.Select((number) => new SimplePhoneNumberData(number)).ToList();
      Source = source;
      DefaultNumber = PhoneNumbers.FirstOrDefault((number) => ContactPhoneNumberUtils.SameNumber(other.DefaultNumber, number));
      // Here a missing image is detected by a null reference rather than by HasImage.
      if(other.Image != null) {
        Image = new SimpleContactData.SimpleContactImageData(other.Image);
      } else {
        Image = NullContactImageData.Instance;
      }
      CanEdit = other.CanEdit;

      // Group comes from the supplied source, not from the parameters.
      Group = source.Group;
      OriginalSourceGuid = other.OriginalSourceGuid;
      CanSetImage = other.CanSetImage;
      Parkable = other.Parkable;
      NotifyOnPark = other.NotifyOnPark;
    }

    public string ServerUid { get; private set; } = null;
    public string ChangesetId { get; private set; } = null;

    public virtual string SourceGuid { get; private set; } = null;

    public string FirstName { get; private set; } = null;
    public string LastName { get; private set; } = null;
    public string MiddleName { get; private set; } = null;
    public string Prefix { get; private set; } = null;
    public string Suffix { get; private set; } = null;
    public string Nickname { get; private set; } = null;
    public string Organization { get; private set; } = null;

    IEnumerable<CommonPhoneNumberFormat> CommonContactFormat.PhoneNumbers => this.PhoneNumbers;
    CommonPhoneNumberFormat CommonContactFormat.DefaultNumber => DefaultNumber;

    /// <summary>
    /// IsFavorite and NotifyOnPark have protected setters, so subclasses may change them after
    /// construction; the other properties are fixed once a constructor finishes.
    /// </summary>
    public bool IsFavorite { get; protected set; } = false;

    public IEnumerable<ReadonlyContactPhoneNumberData> PhoneNumbers { get; } = null;
    public ReadonlySourceAccountData Source { get; private set; } = null;
    public ReadonlyContactPhoneNumberData DefaultNumber { get; private set; } = null;
    public ReadonlyContactImageData Image { get; private set; } = null;
    CommonContactImageFormat CommonContactFormat.Image => Image;
    public ContactGroup Group { get; private set; } = default;
    public bool CanEdit { get; private set; } = false;
    public string OriginalSourceGuid { get; private set; } = null;
    public bool VoiceMailEnabled { get; private set; } = false;
    public bool CanSetImage { get; private set; } = false;
    public bool Parkable { get; private set; } = false;
    public bool NotifyOnPark { get; protected set; } = false;

    /// <summary>
    /// Immutable copy of one phone number, built from existing number data or from
    /// ContactPhoneNumberParameters, with all six values copied one to one.
    /// </summary>
    private class SimplePhoneNumberData : ReadonlyContactPhoneNumberData, CommonPhoneNumberFormat {
      public SimplePhoneNumberData(ReadonlyContactPhoneNumberData other) {
        Type = other.Type;
        Label = other.Label;
        PhoneNumber = other.PhoneNumber;
        OriginalNumber = other.OriginalNumber;
        SpeedDialDestination = other.SpeedDialDestination;
        TextType = other.TextType;
      }
      public SimplePhoneNumberData(ContactPhoneNumberParameters parameters) {
        Type = parameters.Type;
        Label = parameters.Label;
        PhoneNumber = parameters.PhoneNumber;
        OriginalNumber = parameters.OriginalNumber;
        SpeedDialDestination = parameters.SpeedDialDestination;
        TextType = parameters.TextType;
      }
      public PhoneNumberType Type { get; }
      public string Label { get; }
      public string PhoneNumber { get; }
      public string OriginalNumber { get; }
      public string SpeedDialDestination { get; }
      public string TextType { get; }
    }
  }
}
