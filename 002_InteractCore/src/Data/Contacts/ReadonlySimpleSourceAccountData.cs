/*
 * Holds a snapshot of a contact source account's settings together with the contacts registered
 * through AddContact. A ReadonlySimpleContactData copy creates one of these from its original's
 * source and immediately adds itself, so each such copy owns its own source instance.
 */
using System.Collections.Generic;
using System.Linq;

namespace Fensatix.Interact.Data.Contacts {
  public class ReadonlySimpleSourceAccountData : ReadonlySourceAccountData {
    /// <summary>
    /// Copies contact.Source; the contact itself is not added here, which is left to the caller.
    /// </summary>
    public ReadonlySimpleSourceAccountData(ReadonlyContactData contact) : this(contact.Source) { }
    private readonly List<ReadonlySimpleContactData> contacts = new List<ReadonlySimpleContactData>();
    public ReadonlySimpleSourceAccountData(ReadonlySourceAccountData other) {
      SourceName = other.SourceName;
      Id = other.Id;
      Group = other.Group;
      SharingDecisionMade = other.SharingDecisionMade;
      SharedGlobally = other.SharedGlobally;
      VisibleLocally = other.VisibleLocally;
      ImagesShared = other.ImagesShared;
      DeviceName = other.DeviceName;
      DeviceNameDescription = other.DeviceNameDescription;
      IsSourceAccountOptionProvider = other.IsSourceAccountOptionProvider;
      PossiblyWrongContactCount = other.PossiblyWrongContactCount;
      UseAsContactSource = other.UseAsContactSource;
      IsAContactSourceFromThisDevice = other.IsAContactSourceFromThisDevice;
    }

    public string SourceName { get; private set; } = null;
    public int Id { get; private set; } = 0;
    /// <summary>
    /// Returns a new list on every read, so callers cannot alter the stored contacts, and an
    /// enumeration already in progress is not disturbed by later AddContact calls.
    /// </summary>
    public IEnumerable<ReadonlyContactData> Contacts => contacts.ToList();

    public ContactGroup Group { get; private set; } = default;
    public bool SharingDecisionMade { get; private set; } = false;
    public bool SharedGlobally { get; private set; } = false;
    public bool VisibleLocally { get; private set; } = false;
    public bool ImagesShared { get; private set; } = false;
    public bool IsSourceAccountOptionProvider { get; private set; } = false;
    public int PossiblyWrongContactCount { get; private set; } = 0;
    public bool UseAsContactSource { get; private set; } = false;
    public string DeviceName { get; private set; } = null;
    public string DeviceNameDescription { get; private set; } = null;
    public bool IsAContactSourceFromThisDevice { get; private set; } = false;
    /// <summary>
    /// No duplicate check: adding the same contact twice lists it twice.
    /// </summary>
    public void AddContact(ReadonlySimpleContactData contact) {
      contacts.Add(contact);
    }
  }
}
