namespace IPCInterface
{
    using System;

    /// <summary>
    /// A registry value shared between the Interact processes. Each process reads and writes it through its own
    /// instance and is told through <see cref="ValueChanged"/> when another one changes it.
    /// </summary>
    /// <typeparam name="T">The type of the stored value.</typeparam>
    public interface SynchronizedRegistryEntry<T>
    {
        /// <summary>Fires when the value is changed externally.</summary>
        event EventHandler ValueChanged;

        /// <summary>Read the value of this entry.</summary>
        T GetValue();

        /// <summary>Write the value of this entry.</summary>
        void SetValue(T value);

        /// <summary>Start watching the registry for changes to this entry.</summary>
        void Subscribe();

        /// <summary>Stop watching the registry for changes to this entry.</summary>
        void Unsubscribe();
    }
}
