// Files of this part (LormeNix.Fusion.Gadgets.dll) import these namespaces, which no part that is
// built holds, and use none of their types (as 182 does); each holds one empty class so that the
// using directives compile.

namespace LormeNix.Common.UI.Attachments
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.Attachments
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.BusinessEntities.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.Common.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessEntities.Formulas
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.ManagementHandlers
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Administration.BusinessManagers.ManagementLicense
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Notifications
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Notifications.PostToMap.ManagementMap
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Notifications.PostToMap.ManagerMap
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Orders
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.IntegrationMessaging.Messages.ProductionAlignment
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessEntities.QueryResults
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProjectManagement.BusinessManagers.QueryResults
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.Requests
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Common.UI.SalesIntegration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.AuditTracking.BusinessManagers.SystemConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Projects.UI.Shell.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.Maps.MapControl.WPF.Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fusion.Gadgets.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fusion.Resources.Grid
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Fusion.Resources.Grid.Settings
{
    internal static class NamespaceMarker
    {
    }
}
