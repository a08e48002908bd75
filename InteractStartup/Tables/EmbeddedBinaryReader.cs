using App;

namespace Singletons
{
    /// <summary>
    /// The Pro code's numeric constants, read by offset from Tables/EmbeddedBinaryReader.txt
    /// </summary>
    internal abstract class EmbeddedBinaryReader
    {
        private static readonly TableResource table = new TableResource("Tables.EmbeddedBinaryReader.txt");

        public static int ReadInt32(int offset)
        {
            return table.Int32(offset);
        }

        public static float ReadSingle(int offset)
        {
            return table.Single(offset);
        }

        public static double ReadDouble(int offset)
        {
            return table.Double(offset);
        }
    }

    /// <summary>
    /// The Pro code's string literals, read by offset from Tables/EmbeddedStringTable.txt
    /// </summary>
    internal static class EmbeddedStringTable
    {
        private static readonly TableResource table = new TableResource("Tables.EmbeddedStringTable.txt");

        public static string ReadString(int offset)
        {
            return table.Text(offset);
        }
    }
}

namespace Fensatix.Interact.Services
{
    /// <summary>
    /// The same reader under the name the personal contact proxy uses
    /// </summary>
    internal abstract class EmbeddedBinaryReader : Singletons.EmbeddedBinaryReader
    {
    }
}
