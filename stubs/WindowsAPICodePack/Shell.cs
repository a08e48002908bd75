// Stand-in for the Windows API Code Pack shell namespaces (Microsoft.WindowsAPICodePack.Shell and
// .Shell.PropertySystem): the code imports them but calls nothing from them, so each holds only an internal marker
// that makes the namespace exist.
namespace Microsoft.WindowsAPICodePack.Shell
{
    internal static class ShellNamespace
    {
    }
}

namespace Microsoft.WindowsAPICodePack.Shell.PropertySystem
{
    internal static class PropertySystemNamespace
    {
    }
}
