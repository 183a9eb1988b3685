// Namespaces that the report windows (part 100) import and of which they use no type; one empty
// holder each makes the namespace exist in this assembly.

namespace LormeNix.Reporting.BusinessManagers.Designer
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessManagers.Facade
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessManagers.Interface
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessManagers.Pages
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessManagers.ProjectLibrary
{
    public static class NamespaceDoc { }
}
