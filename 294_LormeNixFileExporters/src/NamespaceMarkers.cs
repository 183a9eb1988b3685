// The file of this part imports these Daldaren namespaces, which no part holds, and calls none of
// their types; each holds one empty class so that the using directives compile.

namespace Daldaren.FileExporters
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceManager.Tract
{
    internal static class NamespaceMarker
    {
    }
}
