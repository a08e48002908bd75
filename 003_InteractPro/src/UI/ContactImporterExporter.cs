/*
 * Contract for importing and exporting contacts as CSV and vCard; CSV import maps string keys to
 * ContactFileFieldType values and says whether the file has a header row.
 */
using Fensatix.Interact.Data.Contacts;
using System.Collections.Generic;

namespace Fensatix.Interact.UI
{
    public interface ContactImporterExporter
    {
        int ImportContactsFromCsvFile(string fileName, IReadOnlyDictionary<string, ContactFileFieldType> mapping, bool hasHeader);
        int ImportContactsFromVcardFile(string fileName);

        int ExportContactsToCsvFile(string fileName);
        int ExportContactsToVcardFile(string fileName);
    }
}
