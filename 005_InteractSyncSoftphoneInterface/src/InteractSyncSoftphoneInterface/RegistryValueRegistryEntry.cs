namespace Softphone
{
    using System;
    using System.Threading;
    using Microsoft.Win32;

    /// <summary>
    /// Class to track registry entries that need to be accessed from multiple threads. All registry
    /// entry types are stored under HKEY_CURRENT_USER in <see cref="RegistryBase"/>.
    /// </summary>
    public abstract class RegistryEntryBase<T> : IPCInterface.SynchronizedRegistryEntry<T>
    {
        /// <summary>
        /// Every entry stores its value under this one key. registryKeyName is the value name
        /// inside it.
        /// </summary>
        const string RegistryBase = @"HKEY_CURRENT_USER\Software\Fensatix\Interact Sync";

        /// <summary>Value used when the key does not exist or could not be read.</summary>
        readonly T defaultValue;

        T storedValue;
        bool hasStoredValue;

        RegistryWatcher derivedEntry;

        bool isRegistered;

        readonly string registryKeyName;

        /// <summary>Fires when the value is changed externally.</summary>
        public event EventHandler ValueChanged;

        /// <summary>Set up a registry entry to watch keys.</summary>
        /// <param name="registryKeyName">Name of the registry key in <see cref="RegistryBase"/>.</param>
        /// <param name="defaultValue">Value to use if key does not exist or could not be read.</param>
        RegistryEntryBase(string registryKeyName, T defaultValue)
        {
            this.registryKeyName = registryKeyName;
            this.defaultValue = defaultValue;
        }

        /// <summary>Create a synchronized type explicitly.</summary>
        /// <param name="registryKeyName">Name of the registry key in <see cref="RegistryBase"/>.</param>
        /// <param name="defaultValue">Value to use if key does not exist or could not be read.</param>
        public static RegistryEntryBase<bool> Create(string registryKeyName, bool defaultValue)
        {
            return new BoolRegistryEntry(registryKeyName, defaultValue);
        }

        /// <summary>Create a synchronized type explicitly.</summary>
        /// <param name="registryKeyName">Name of the registry key in <see cref="RegistryBase"/>.</param>
        /// <param name="defaultValue">Value to use if key does not exist or could not be read.</param>
        public static RegistryEntryBase<string> Create(string registryKeyName, string defaultValue)
        {
            return new StringRegistryEntry(registryKeyName, defaultValue);
        }

        public void Subscribe()
        {
            // Repeated calls create no second watcher and add no duplicate handler.
            if (isRegistered) return;

            derivedEntry = new RegistryWatcher(RegistryBase);

            // The default is written while no handler is attached, so the watcher never reports
            // that write.
            if (!derivedEntry.Exists()) // needs to be before we subscribe
            {
                SetValue(defaultValue);
            }

            derivedEntry.ValueChanged += SubKeyChanged;

            derivedEntry.Subscribe();

            isRegistered = true;
        }

        public void Unsubscribe()
        {
            derivedEntry.ValueChanged -= SubKeyChanged;

            derivedEntry.Unsubscribe();
        }

        /// <summary>Read the value of this key.</summary>
        public abstract T GetValue();

        /// <summary>Write the value of this key.</summary>
        public abstract void SetValue(T value);

        void SubKeyChanged(object sender, EventArgs e)
        {
            // Clearing the flag forces GetValue to re-read the registry instead of returning the
            // cache. The old value is captured first so the two can be compared.
            hasStoredValue = false; // Tell the next read to double-check if we've been updated externally
            var originalValue = storedValue;
            var result = GetValue();
            // The fresh read becomes the cached value for later GetValue calls.
            hasStoredValue = true;

            // Trap us from ourselves after updating the stored value
            if (Equals(result, originalValue)) return;

            // Listeners are notified only when the re-read value differs. Change events caused by
            // our own SetValue, which already updated the cache, are dropped here.
            OnExternalReadKeyChanged();
        }

        void OnExternalReadKeyChanged()
        {
            // don't block the other threads that are listening
            ThreadPool.QueueUserWorkItem(ThreadFireValueChanged);
        }

        /// <summary>
        /// Subscribers always receive a null sender.
        /// </summary>
        void FireValueChanged() => ValueChanged?.Invoke(null, EventArgs.Empty);

        /// <summary>
        /// The handler runs on a pool thread through ThreadMarshaller.Dispatch, so writers and
        /// watchers never wait on subscribers.
        /// </summary>
        void ThreadFireValueChanged(object state) =>
            ThreadMarshaller.Dispatch(FireValueChanged);

        class BoolRegistryEntry : RegistryEntryBase<bool>
        {
            /// <summary>Initializes a new instance of the <see cref="BoolRegistryEntry" /> class.</summary>
            /// <param name="registryKeyName">Name of the registry key in <see cref="RegistryEntryBase{T}.RegistryBase"/>.</param>
            /// <param name="defaultValue">Value to use if key does not exist or could not be read.</param>
            public BoolRegistryEntry(string registryKeyName, bool defaultValue)
                : base(registryKeyName, defaultValue)
            {
            }

            /// <summary>Write the boolean registry value.</summary>
            public override void SetValue(bool value)
            {
                // Any failure is swallowed. The cache is updated only after the registry write
                // succeeds, so a failed write leaves it unchanged.
                try
                {
                    // The write is skipped only when a cached value exists and matches. Without
                    // the flag, the initial false would match an unread value.
                    if (hasStoredValue && Equals(value, storedValue))
                    {
                        return;
                    }

                    // The flag is stored as a DWORD: true is written as 1 and false as 0.
                    Registry.SetValue(RegistryBase, registryKeyName, Convert.ToUInt32(value), RegistryValueKind.DWord);
                    storedValue = value;
                    hasStoredValue = true;

                    // Our own writes raise ValueChanged too, not just external edits.
                    OnExternalReadKeyChanged();
                }
                catch (Exception)
                {
                    // not present
                }
            }

            /// <summary>Read the boolean value of the key.</summary>
            public override bool GetValue()
            {
                // if we're watching for key updates, we only need to read the key once
                if (!hasStoredValue)
                {
                    storedValue = RetrieveValue();
                }

                // After the first read, later calls return the cache until SubKeyChanged clears
                // the flag.
                hasStoredValue = true;
                return storedValue;
            }

            bool RetrieveValue()
            {
                // The default goes in as a DWORD, so a missing value reads back the same as an
                // unset one. Null comes back only when the key itself is missing. Any nonzero
                // DWORD reads as true, so 2 gives true.
                object result = Registry.GetValue(RegistryBase, registryKeyName, Convert.ToUInt32(defaultValue));
                if (result != null)
                {
                    return Convert.ToBoolean(result);
                }

                return defaultValue;
            }
        }

        class StringRegistryEntry : RegistryEntryBase<string>
        {
            /// <summary>Initializes a new instance of the <see cref="StringRegistryEntry" /> class.</summary>
            public StringRegistryEntry(string registryKeyName, string defaultValue)
                : base(registryKeyName, defaultValue)
            {
            }

            /// <summary>Writes the string to the registry key.</summary>
            /// <param name="value">The value to write.</param>
            public override void SetValue(string value)
            {
                try
                {
                    if (Equals(value, storedValue))
                    {
                        return;
                    }

                    Registry.SetValue(RegistryBase, registryKeyName, value);
                    storedValue = value;
                    hasStoredValue = true;

                    OnExternalReadKeyChanged();
                }
                catch (Exception)
                {
                    // not present
                }
            }

            /// <summary>Read the string value of the key.</summary>
            public override string GetValue()
            {
                // if we're watching for key updates, we only need to read the key once
                if (!hasStoredValue)
                {
                    storedValue = RetrieveValue();
                }

                hasStoredValue = true;
                return storedValue;
            }

            string RetrieveValue()
            {
                var result = (string)Registry.GetValue(RegistryBase, registryKeyName, defaultValue);
                // An empty string counts as unset, so "" falls back to defaultValue.
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                return defaultValue;
            }
        }
    }
}
