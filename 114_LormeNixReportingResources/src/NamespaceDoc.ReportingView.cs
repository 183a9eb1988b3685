// Namespaces that the report windows (part 100) import and of which they use no type; one empty
// holder each makes the namespace exist in this assembly.

namespace LormeNix.Reporting.Resources.Customization
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.Resources.IncludeCatalog
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.Resources.Language
{
    public static class NamespaceDoc { }
}
