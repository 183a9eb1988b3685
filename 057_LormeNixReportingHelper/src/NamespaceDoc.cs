// Namespaces that the reporting UI helper's files (part 057) import and of which they use no type;
// one empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Reporting.Helper.Services
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.Helper.Document
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.Helper.Filtering
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.Helper.ExpressionEvaluation
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.Helper.Helpers
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.Helper.Properties
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.Helper.SettingAndParameterValueHelpers
{
    public static class NamespaceDoc { }
}

// Held here, not in part 093: in part 093 the namespace would hide its own type CollationFlow from
// the output scheme beside it.
namespace LormeNix.Reporting.BusinessEntities.Output.CollationFlow
{
    public static class NamespaceDoc { }
}
