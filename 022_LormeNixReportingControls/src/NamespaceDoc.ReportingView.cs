// Namespaces that the report windows (part 100) import and of which they use no type; one empty
// holder each makes the namespace exist in this assembly.

namespace LormeNix.Reporting.Controls.Helper
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.Controls.WPF.Control
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.Controls.WPF.Control.Ribbon
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.Controls.WPF.Control.ViewModels
{
    public static class NamespaceDoc { }
}
