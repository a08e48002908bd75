using System;
using System.Linq;

namespace Fensatix.Interact.UI
{
    public partial class BaseFramework
    {
        /// <summary>
        /// Reads the command line switches the framework starts with (InteractRestart passes them on a restart).
        /// </summary>
        /// <param name="args">The program's arguments</param>
        public static void ReadArguments(string[] args)
        {
            Func<string, bool> has = arg => args.Any(a => string.Equals(a, arg, StringComparison.OrdinalIgnoreCase));

            FreeLicenses = has(FreeLicensesArg);
            SkipLogin = has(SkipLoginArg);
            ForceLogin = has(ForceLoginArg);
            NoSplashForm = has(NoSplashArg);
            RunUpgradeUtility = !has(NoUpgradeUtilityArg);
        }
    }
}
