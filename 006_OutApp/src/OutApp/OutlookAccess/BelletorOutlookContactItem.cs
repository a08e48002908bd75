/*
 * Read-only contact contract: entry identifier, company, name parts and one string per telephone
 * kind, plus access to the contact's attachments and parent folder. AddReference returns another
 * handle of the same contact interface, and like every member here it is disposable.
 */
using System;

namespace OutlookAccess {
  public interface BelletorOutlookContactItem : BelletorOutlookBaseItem, IDisposable {
    string EntryID { get; }

    string CompanyName { get; }

    string FirstName { get; }

    string MiddleName { get; }

    string LastName { get; }

    string Title { get; }

    string Suffix { get; }

    string NickName { get; }

    /// <summary>
    /// Every number kind, from primary through TTY/TDD, is its own read-only string.
    /// </summary>
    string PrimaryTelephoneNumber { get; }

    string BusinessTelephoneNumber { get; }

    string Business2TelephoneNumber { get; }

    string MobileTelephoneNumber { get; }

    string CompanyMainTelephoneNumber { get; }

    string AssistantTelephoneNumber { get; }

    string HomeTelephoneNumber { get; }

    string Home2TelephoneNumber { get; }

    string CarTelephoneNumber { get; }

    string CallbackTelephoneNumber { get; }

    string OtherTelephoneNumber { get; }

    string PagerNumber { get; }

    string RadioTelephoneNumber { get; }

    string TelexNumber { get; }

    string TtyTddTelephoneNumber { get; }

    BelletorOutlookAttachments GetAttachments();

    BelletorOutlookFolder GetParentFolder();

    BelletorOutlookContactItem AddReference();
  }
}
