// The job information pane imports these namespaces, which no part holds, and calls none of their
// types; each holds one empty class so that the using directive compiles.

namespace Daldaren.Utilities.TalmeRaWebServiceInterface
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.WebAPIAccess.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}
