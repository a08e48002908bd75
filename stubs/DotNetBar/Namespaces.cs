// Stand-in for DevComponents DotNetBar: the validator highlighter, and the namespaces the project names in `using` lines only.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Validator
{
    /// <summary>Highlights controls of its container.</summary>
    public class Highlighter : Component
    {
        public Highlighter() { }
        public Highlighter(IContainer container) { container?.Add(this); }
        public Control ContainerControl { get; set; }
        public string LicenseKey { get; set; } = "";
    }
}

// A namespace of a referenced library exists only through its types; these keep the `using` lines resolvable.
namespace DevComponents.DotNetBar.Keyboard { internal static class NamespaceDeclared { } }
namespace DevComponents.DotNetBar.Layout { internal static class NamespaceDeclared { } }
namespace DevComponents.DotNetBar.Metro { internal static class NamespaceDeclared { } }
namespace DevComponents.DotNetBar.Metro.ColorTables { internal static class NamespaceDeclared { } }
namespace DevComponents.DotNetBar.SuperGrid { internal static class NamespaceDeclared { } }
namespace DevComponents.Editors.DateTimeAdv { internal static class NamespaceDeclared { } }
namespace DevComponents.Editors.IntegerInput { internal static class NamespaceDeclared { } }
