// Files of parts 034 and 095 import these namespaces, which no built part holds, and call none of
// their types; each holds one empty class so that the using directives compile.

namespace LormeNix.Infrastructure.DTO
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Infrastructure.DTO.Local
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussSnapshots.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.TrussLibrary.BLL.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helper
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Truss.Helpers
{
    internal static class NamespaceMarker
    {
    }
}
