namespace App
{
    #region Namespaces

    using System;

    #endregion

    internal sealed class FnvHasher
    {
        // This calculates 32 bit hash of a specific string.
        // Uses the unsigned math since it does not throw on overflow and just wraps
        // around. This way the hash result is the same across all
        // .net implementations and the operation stays the same (unlike GetHashCode)
        // String can be null, which should return 0 for consistency
        internal static UInt32 ComputeHash(String s)
        {
            UInt32 hash = 0;
            if (null != s)
            {
                hash = (UInt32) 0;
                for (int i = 0; i < s.Length; ++i)
                {
                    hash = (hash ^ s[i])*(UInt32) 0x01000193;
                }
            }

            return hash;
        }
    }
}
