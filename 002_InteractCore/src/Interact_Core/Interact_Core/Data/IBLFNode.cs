namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Interface for a BLF Node object
    /// </summary>
    public interface IBLFNode
    {
        /// <summary>
        /// The ID of the BLF Node
        /// </summary>
        BLFID ID { get; set; }

        /// <summary>
        /// Whether or not the BLF Node is valid
        /// </summary>
        bool Valid { set; get; }

        /// <summary>
        /// Determines whether this BLFNode equals another object
        /// </summary>
        /// <param name="obj">The object to compare</param>
        /// <returns>Whether the objects are equal</returns>
        new bool Equals(object obj);

        /// <summary>
        /// Custom hash code
        /// </summary>
        /// <returns>The hash code</returns>
        int GetHashCode();
    }
}
