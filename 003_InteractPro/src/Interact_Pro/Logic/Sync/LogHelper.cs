using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Fensatix.Interact.Logic.Sync
{
    /// <summary>
    /// Names the method that writes a log line.
    /// </summary>
    internal static class LogHelper
    {
        /// <summary>"Type.Method" of the method calling this one</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Caller()
        {
            var method = new StackFrame(1, false).GetMethod();
            if (method == null)
                return string.Empty;
            return method.DeclaringType == null ? method.Name : method.DeclaringType.Name + "." + method.Name;
        }
    }
}
