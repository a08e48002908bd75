using System.IO;
using System.Xml;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// XML reader for configuration text: no DTDs and no external resources are processed.
    /// </summary>
    public class ExtendedXmlTextReader : XmlTextReader
    {
        public ExtendedXmlTextReader(Stream input)
            : base(input)
        {
            DtdProcessing = DtdProcessing.Prohibit;
            XmlResolver = null;
            WhitespaceHandling = WhitespaceHandling.Significant;
        }
    }
}
