// Namespaces that the project management business controllers (part 180) import and of which they
// use no type. These holders only make the namespaces exist so the usings compile.
namespace LormeNix.ProjectManagement.BusinessEntities.BC
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Equipment
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Ftp
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.GroupingConfigurations
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.InputFileImport
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.PackingSlips
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Production
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductionScheduling
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Purging
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Resources
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Settings
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.StructureDesign.Conversion
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.TestInstruments
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.TransactionSearching
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.WorkStations
{
    public static class NamespaceDoc
    {
    }
}
