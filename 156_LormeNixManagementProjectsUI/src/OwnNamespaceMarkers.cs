namespace LormeNix.Management.Projects.UI.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Projects.UI.Filter
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Management.Projects.UI.Services.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

