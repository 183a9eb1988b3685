// Namespaces that the reporting UI helper's files (part 057) import and of which they use no type;
// one empty holder each makes the namespace exist in this assembly.
namespace LormeNix.Reporting.BusinessEntities.Filtering
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.Serialization
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.Connection
{
    public static class NamespaceDoc { }
}

namespace LormeNix.Reporting.BusinessEntities.Enums
{
    public static class NamespaceDoc { }
}
