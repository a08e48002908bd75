/*
 * Contract for a contacts source kept in step with a server. It tracks changeset identifiers for
 * contacts and for source accounts, plus the device and user it belongs to. It exposes a Lock
 * object and an Exec method for work on the contacts thread. Events report when activity starts
 * and ends, when contacts update and when the whole list must reload.
 */
using System;
using System.Collections.Generic;
using Fensatix.Interact.Logic;
using Fensatix.Interact.UI.Framework.Contacts;
using Fensatix.Interact.Data.Outlook;
using Fensatix.Interact.UI.Framework;
using Fensatix.Interact.UI.Widgets.StatusDisplay;

namespace Fensatix.Interact.Data.Contacts
{
  public interface ServerContactDatasource : ContactDatasource
  {
    string ServerChangesetId { get; set; }
    string SourceAccountsChangesetId { get; set; }
    /// <summary>The device and user of the local contacts database the server contacts are kept for.</summary>
    string DeviceID { get; set; }
    string UserID { get; set; }
    SourceAccountData FensatixBasedSourceAccount { get; }
    object Lock { get; }
    IReadOnlyList<ServerSourceAccountData> ServerSourceAccounts { get; }

    event EventHandler<string> ContactsUpdated;
    event EventHandler ActivityStarted;
    event EventHandler ActivityEnded;
    event EventHandler ReloadEntireContactsList;

    void ClearDirtyFlag();
    /// <summary>Runs the action on the thread that sends and receives the server contacts.</summary>
    void Exec(Action action);
    void Refresh();
    void MergePersistentData(Configuration config);
    /// <summary>
    /// Leave out the argument to pass a null changeset id.
    /// </summary>
    bool UpdateFromServer(string serverChagesetId = null);
    void Dispose();
    bool ForceUpdateContactInfoFromServer(string serverUid);
    /// <summary>
    /// These four import and export signatures match ContactImporterExporter; the CSV mapping goes
    /// from a string key to a contact field.
    /// </summary>
    int ImportContactsFromCsvFile(string fileName, IReadOnlyDictionary<string, ContactFileFieldType> mapping, bool hasHeader);
    int ImportContactsFromVcardFile(string fileName);
    int ExportContactsToCsvFile(string fileName);
    int ExportContactsToVcardFile(string fileName);
    }

}
