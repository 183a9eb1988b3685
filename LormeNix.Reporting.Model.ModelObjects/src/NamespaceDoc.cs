// The report windows (part 100) import these namespaces and call none of their types; each holds
// one empty class so that the using directives compile.

namespace LormeNix.Reporting.Model.ModelObjects
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ModelObjects.MemberTextStyle
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.ModelObjects.NamedColours
{
    public static class NamespaceDoc { }
}
