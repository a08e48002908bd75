namespace App
{
    /// <summary>
    /// The application's string literals, read by offset from Tables/Strings.txt
    /// </summary>
    internal static class Strings
    {
        private static readonly TableResource table = new TableResource("Tables.Strings.txt");

        public static string ReadString(int offset)
        {
            return table.Text(offset);
        }
    }
}
