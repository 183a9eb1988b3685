// Files of this part import these namespaces, which no part holds, and call none of their types;
// each holds one empty class so that the using directive compiles.

namespace Daldaren.Entity.DatastoreInterfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DataSource
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.TypeFactories
{
    internal static class NamespaceMarker
    {
    }
}
