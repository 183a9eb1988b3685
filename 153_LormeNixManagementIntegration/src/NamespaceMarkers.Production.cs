// The production files of this part (ManagementImportJobAPI, ManagementProductionAPI) import these
// namespaces, which no part that is built holds, and use none of their types; each holds one empty
// class so that the using directives compile.
namespace LormeNix.Management.MaterialManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Materials.BusinessInterfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.TrackingPoints.Update
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Services.StaticHandlers.EntityInitializers
{
    internal static class NamespaceMarker
    {
    }
}
