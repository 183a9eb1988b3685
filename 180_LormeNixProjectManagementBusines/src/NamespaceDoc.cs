// Namespaces that the project management business controllers (part 180) import and of which they
// use no type. These holders only make the namespaces exist so the usings compile.
namespace LormeNix.ProjectManagement.BusinessLogic.Equipment
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.Ftp
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.GroupingConfigurations
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.InputFileImport
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.Interface
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.LotsMasterSchedule
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.PackingSlips
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.Planning
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.Plants
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures.Interface
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.ProductionScheduling
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.Purging
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.Settings
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.StructureDesign
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.TestInstruments
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.TransactionSearching
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessLogic.Workflow
{
    public static class NamespaceDoc
    {
    }
}
