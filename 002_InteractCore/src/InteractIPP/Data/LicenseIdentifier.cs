/*
 * Pairs a license name with an identifier string, both set by the constructor and settable
 * afterward.
 */
namespace Fensatix.Interact.Data
{
    public class LicenseIdentifier
    {
        public LicenseIdentifier(string name, string id)
        {
            Name = name;
            GUID = id;
        }
        public string Name { get; set; }
        public string GUID { get; set; }
    }



}
