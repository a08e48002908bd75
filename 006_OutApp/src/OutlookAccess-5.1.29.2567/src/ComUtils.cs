/*
 * Releases a COM object's runtime wrapper reference, retrying on exceptions.
 */
using System;
using System.Runtime.InteropServices;

namespace OutlookAccess
{
    public static class ComUtils
    {
        public static void ReleaseRemoteObject(Object item)
        {
            if (item == null)
                return;

            int attempts = 0;
            bool released = false;
            while (!released)
            {
                try
                {
                    // The remaining reference count is ignored; a single successful release ends
                    // the loop.
                    var remaining = Marshal.ReleaseComObject(item);
                    released = true;
                }
                catch (Exception)
                {
                    OutlookAccessLogger.Instance.Info?.Invoke("Failed to release COM object");
                    attempts++;
                    // The loop gives up silently after six failed attempts, because attempts runs
                    // from 1 to 6 before exceeding 5.
                    if (attempts > 5)
                        break;
                }
            }
        }
    }
}
