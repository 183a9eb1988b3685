// Files of this part (EntityAutoFrame.dll) import these namespaces, which no part holds, and use
// none of their types; each holds one empty class so that the using directives compile.

namespace Daldaren.Collections
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.MemberProblem
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Infrastructure.Entity
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BusinessEntities.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.UndoManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.TrussOutliner
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Tree
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.TemplateTruss
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.StudDesignDetail
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Stud
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.SettingsMessages
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.Loads
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Trusses
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Plane
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.MemberParts
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Loads
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ServiceInterfaces.Communications
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Rendering
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Rendering.Factory
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.RectToolkit
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Projects
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ObjectManagers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ModeledTruss.Interface
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.MaterialList
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Layers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.LayerServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.FrameType.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.FabricatedItems
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ExceptionHandling
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityType.BusinessManagers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityType.BusinessInterfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityTruss
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityProblems
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EntityFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Pdf
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EngineeringDatabase
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.DataNames
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.CustomKeepIn
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Containers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ConstructionType
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Connectors
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.CommonData
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BusinessInterfaces.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BusinessEntities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Geometry
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity.Properties
{
    internal static class NamespaceMarker
    {
    }
}
