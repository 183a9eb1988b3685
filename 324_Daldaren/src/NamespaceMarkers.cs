// Files of this part (ServiceManager.dll) import these namespaces, which no part that is built
// holds, and use none of their types; each holds one empty class so that the using directives
// compile.
namespace Daldaren.LicenseSecurityManager
{
    internal static class NamespaceMarker
    {
    }
}

// The repair ghost geometry helper (TrussDesignEngine/Commands/CommandHelpers) imports these too.
namespace Daldaren.Entity.Truss
{
    internal static class NamespaceMarker
    {
    }
}
namespace Daldaren.Utilities.Signals
{
    internal static class NamespaceMarker
    {
    }
}
namespace LormeNix.Engine
{
    internal static class NamespaceMarker
    {
    }
}
namespace LormeNix.ModeledTruss.FabricatedItems.Unity
{
    internal static class NamespaceMarker
    {
    }
}
namespace StructureInterfaces
{
    internal static class NamespaceMarker
    {
    }
}
