// Namespaces that the administration DACs (part 083) import (one through an alias) and of which
// they use no type. These holders only make the namespaces exist so the usings compile.
namespace LormeNix.Foundation.Core.EntityLibHelper
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.Foundation.Core.Cache.ObjectCaching
{
    public static class NamespaceDoc
    {
    }
}
