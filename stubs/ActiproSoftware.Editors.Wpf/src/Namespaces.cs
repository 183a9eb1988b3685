// Stand-in for the namespaces of ActiproSoftware.Editors.Wpf's editors, which the materials inventory
// screen (part 067) imports and of which it calls no type; each holder only makes the namespace exist.
namespace ActiproSoftware.Windows.Controls.Editors { public static class NamespaceDoc { } }
namespace ActiproSoftware.Windows.Controls.Editors.Primitives { public static class NamespaceDoc { } }
