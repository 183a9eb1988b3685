// Namespaces of the entity types (parts 239, 240) that their files import and of which they call
// no type; these holders only let the namespaces exist.
namespace LormeNix.EntityTypes.Model
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.EntityTypes.UI.Interfaces
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.EntityTypes.UI.Interfaces.Comparer
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.EntityTypes.UI.Presenters
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.EntityTypes.BusinessEntities
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.EntityTypes.BusinessEntities.ConnectorIds
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.EntityTypes.BusinessObjects
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.EntityTypes.Configuration
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.EntityTypes.Structures
{
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.EntityTypes.Utility.Lumber
{
    public static class NamespaceDoc
    {
    }
}
