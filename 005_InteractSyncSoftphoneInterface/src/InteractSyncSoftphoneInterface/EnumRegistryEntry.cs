namespace Softphone
{
    using System;
    using IPCInterface;

    /// <summary>
    /// A synchronized registry entry holding an enum value, stored as the member's name in a string value under the
    /// same key as the other entries.
    /// </summary>
    public class EnumRegistryEntry<TEnum> : SynchronizedRegistryEntry<TEnum>
        where TEnum : struct, Enum
    {
        readonly SynchronizedRegistryEntry<string> nameEntry;

        readonly TEnum defaultValue;

        /// <summary>Initializes a new instance of the <see cref="EnumRegistryEntry{TEnum}" /> class.</summary>
        /// <param name="registryKeyName">Name of the registry value.</param>
        /// <param name="defaultValue">Value to use if the value does not exist or does not name a member.</param>
        public EnumRegistryEntry(string registryKeyName, TEnum defaultValue)
        {
            this.defaultValue = defaultValue;
            nameEntry = RegistryEntryBase<string>.Create(registryKeyName, defaultValue.ToString());
        }

        /// <summary>Fires when the value is changed externally.</summary>
        public event EventHandler ValueChanged
        {
            add { nameEntry.ValueChanged += value; }
            remove { nameEntry.ValueChanged -= value; }
        }

        /// <summary>Read the enum value of the key.</summary>
        public TEnum GetValue()
        {
            TEnum result;
            return Enum.TryParse(nameEntry.GetValue(), out result) && Enum.IsDefined(typeof(TEnum), result) ? result : defaultValue;
        }

        /// <summary>Write the enum value to the key.</summary>
        public void SetValue(TEnum value) => nameEntry.SetValue(value.ToString());

        public void Subscribe() => nameEntry.Subscribe();

        public void Unsubscribe() => nameEntry.Unsubscribe();
    }
}
