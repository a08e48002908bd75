/*
 * Holds a handset node ID together with its extension string; the parameterless constructor leaves
 * both unset.
 */
namespace Fensatix.Interact.Data
{
    public class HDHandset
    {
        public HDHandset() { }
        public HDHandset(BLFID id, string ext)
        {
            ID = id;
            Extension = ext;
        }

        public BLFID ID { get; set; }
        public string Extension { get; set; }

    }
}
