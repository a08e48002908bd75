using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace App
{
    /// <summary>
    /// One table of literals shipped as an embedded text resource: a line per entry,
    /// "offset TAB value", lines starting with # are comments. In a value \t, \n, \r and \\ stand
    /// for a tab, a line feed, a carriage return and a backslash.
    /// </summary>
    internal sealed class TableResource
    {
        private readonly string resourceName;
        private readonly object loadLock = new object();
        private Dictionary<int, string> entries;

        public TableResource(string resourceName)
        {
            this.resourceName = resourceName;
        }

        /// <summary>
        /// The text stored at the given offset
        /// </summary>
        public string Text(int offset)
        {
            string value;
            if (!Entries.TryGetValue(offset, out value))
            {
                throw new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture, "{0} holds no entry at offset {1}", resourceName, offset));
            }
            return value;
        }

        public int Int32(int offset)
        {
            return int.Parse(Text(offset), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public float Single(int offset)
        {
            return float.Parse(Text(offset), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public double Double(int offset)
        {
            return double.Parse(Text(offset), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private Dictionary<int, string> Entries
        {
            get
            {
                lock (loadLock)
                {
                    if (entries == null)
                    {
                        entries = Load();
                    }
                    return entries;
                }
            }
        }

        private Dictionary<int, string> Load()
        {
            var result = new Dictionary<int, string>();
            using (Stream stream = typeof(TableResource).Assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    throw new InvalidOperationException("Missing embedded resource " + resourceName);
                }
                using (var reader = new StreamReader(stream, Encoding.UTF8))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Length == 0 || line[0] == '#')
                        {
                            continue;
                        }
                        int tab = line.IndexOf('\t');
                        int offset = int.Parse(line.Substring(0, tab), CultureInfo.InvariantCulture);
                        result[offset] = Unescape(line.Substring(tab + 1));
                    }
                }
            }
            return result;
        }

        private static string Unescape(string value)
        {
            if (value.IndexOf('\\') < 0)
            {
                return value;
            }
            var sb = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == '\\' && i + 1 < value.Length)
                {
                    char next = value[++i];
                    switch (next)
                    {
                        case 't': sb.Append('\t'); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        default: sb.Append(next); break;
                    }
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
