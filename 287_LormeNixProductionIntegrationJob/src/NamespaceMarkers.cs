// Holders of namespaces that this part's files import and of which they use no type; no part
// holds them (see README, Missing assemblies).
namespace LormeNix.Truss
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussAPI
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.CommonData.Production
{
    internal static class NamespaceMarker
    {
    }
}

namespace CommonData.Enums.FabricatedItems
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProductionExtensions.Interfaces.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.ProductionIntegration.Common
{
    internal static class NamespaceMarker
    {
    }
}
