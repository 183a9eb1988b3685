// Stand-in for the namespaces of ActiproSoftware.Editors.Wpf's editors, which the materials inventory
// screen (part 067) imports and of which it calls no type; each holder only makes the namespace exist.
// The editors' XAML namespace names the edit boxes in the report windows (part 100).
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/editors", "ActiproSoftware.Windows.Controls.Editors")]

namespace ActiproSoftware.Windows.Controls.Editors { public static class NamespaceDoc { } }
namespace ActiproSoftware.Windows.Controls.Editors.Primitives { public static class NamespaceDoc { } }
