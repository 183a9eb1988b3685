// Files of this part (LormeNix.Management.Projects.UI.dll) import these namespaces, which no part that is
// built holds, and use none of their types; each holds one empty class so that the using
// directives compile (as 182's src/NamespaceMarkers.cs).
namespace LormeNix.Administration.BusinessEntities.Management
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration.CompanyProfileConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ApplicationFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Utilities.ExtensionMethods
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.IntegrationMessaging.Messages.SortEngine
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.ApplicationFramework.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Projects.EntityFramework.Models.Imports
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ManagementApp.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ClaimsDataManagers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProductionLines
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.ProjectManagementConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.PropertiesSorting
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Schedule
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Structures
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.UI.Resources.Strings
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Services.Dialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shared.Ribbons
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.SortEngine.Config.Entities.Enumerations
{
    internal static class NamespaceMarker
    {
    }
}

