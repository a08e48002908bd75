namespace Softphone
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Microsoft.Win32;

    /// <summary>
    /// Watches the values of one registry key and tells its listeners when any of them changes, whoever changed it.
    /// </summary>
    class RegistryWatcher
    {
        /// <summary>How often the key is read while subscribed, in milliseconds.</summary>
        const int PollInterval = 250;

        readonly string keyPath;

        readonly object watchLock = new object();

        Timer pollTimer;

        Dictionary<string, string> lastValues;

        /// <summary>Fires when a value of the watched key changes.</summary>
        public event EventHandler ValueChanged;

        /// <summary>Initializes a new instance of the <see cref="RegistryWatcher"/> class.</summary>
        /// <param name="keyPath">The full path of the key, starting with its hive (e.g. HKEY_CURRENT_USER\Software).</param>
        public RegistryWatcher(string keyPath)
        {
            this.keyPath = keyPath;
        }

        /// <summary>Gets whether the watched key exists.</summary>
        public bool Exists()
        {
            using (var key = OpenKey())
            {
                return key != null;
            }
        }

        /// <summary>Starts watching the key.</summary>
        public void Subscribe()
        {
            lock (watchLock)
            {
                if (pollTimer != null) return;

                lastValues = ReadValues();
                pollTimer = new Timer(Poll, null, PollInterval, PollInterval);
            }
        }

        /// <summary>Stops watching the key.</summary>
        public void Unsubscribe()
        {
            lock (watchLock)
            {
                pollTimer?.Dispose();
                pollTimer = null;
            }
        }

        void Poll(object state)
        {
            lock (watchLock)
            {
                if (pollTimer == null) return;

                var values = ReadValues();
                if (values.Count == lastValues.Count && !values.Except(lastValues).Any()) return;

                lastValues = values;
            }

            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        Dictionary<string, string> ReadValues()
        {
            var values = new Dictionary<string, string>();
            try
            {
                using (var key = OpenKey())
                {
                    if (key == null) return values;

                    foreach (var name in key.GetValueNames())
                    {
                        values[name] = Convert.ToString(key.GetValue(name));
                    }
                }
            }
            catch (Exception)
            {
                // the key could not be read: treat it as empty
            }

            return values;
        }

        RegistryKey OpenKey()
        {
            var separator = keyPath.IndexOf('\\');
            var hiveName = separator < 0 ? keyPath : keyPath.Substring(0, separator);
            var subKey = separator < 0 ? string.Empty : keyPath.Substring(separator + 1);

            RegistryKey hive;
            switch (hiveName.ToUpperInvariant())
            {
                case "HKEY_LOCAL_MACHINE":
                    hive = Registry.LocalMachine;
                    break;
                case "HKEY_CLASSES_ROOT":
                    hive = Registry.ClassesRoot;
                    break;
                case "HKEY_USERS":
                    hive = Registry.Users;
                    break;
                default:
                    hive = Registry.CurrentUser;
                    break;
            }

            return hive.OpenSubKey(subKey);
        }
    }
}
