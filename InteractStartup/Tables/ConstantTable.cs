namespace App
{
    /// <summary>
    /// The application's numeric constants, read by offset from Tables/ConstantTable.txt
    /// </summary>
    internal abstract class ConstantTable
    {
        private static readonly TableResource table = new TableResource("Tables.ConstantTable.txt");

        public static int Get(int offset)
        {
            return table.Int32(offset);
        }

        public static int GetInt(int offset)
        {
            return table.Int32(offset);
        }

        public static int GetInt32(int offset)
        {
            return table.Int32(offset);
        }

        public static int GetValue(int offset)
        {
            return table.Int32(offset);
        }

        public static int ReadInt(int offset)
        {
            return table.Int32(offset);
        }

        public static int ReadInt32(int offset)
        {
            return table.Int32(offset);
        }

        public static int cb29d21a881d9e75717082368373e96b1(int offset)
        {
            return table.Int32(offset);
        }

        public static float GetSingle(int offset)
        {
            return table.Single(offset);
        }

        public static float ReadFloat(int offset)
        {
            return table.Single(offset);
        }

        public static float ReadSingle(int offset)
        {
            return table.Single(offset);
        }

        public static double GetDouble(int offset)
        {
            return table.Double(offset);
        }
    }
}

namespace Lookup
{
    /// <summary>
    /// The same constant table under the name the phone error and scroll bar code use
    /// </summary>
    internal abstract class ConstantTable : App.ConstantTable
    {
    }
}
