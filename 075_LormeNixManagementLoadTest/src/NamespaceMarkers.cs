// Files of this part (LormeNix.Management.LoadTest.dll) import these namespaces, which no part that
// is built holds, and use none of their types; each holds one empty class so that the using
// directives compile (as 182's src/NamespaceMarkers.cs does).
namespace LormeNix.Administration.BusinessEntities.AspNetIntegration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.Reporting
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.LogonComponent.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Common.UI.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.SystemConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.SystemConfiguration
{
    internal static class NamespaceMarker
    {
    }
}
