// Files of this part import these Daldaren namespaces, which no part holds, and call none of their
// types; each holds one empty class so that the using directives compile.

namespace Daldaren.BusinessLayerAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BusinessLayerAccess.Materials
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.BusinessLayerAccess.ModelImport
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Conversion
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Converters
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.DataStructures
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.EngineeringInterface
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Entity
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Enumerations
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ExpressionParsing.Serializable
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.FacilityItem
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Framework.API
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Helper
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Infrastructure
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Localization
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Manufacturing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Manufacturing.Json
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.MasterModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Materials.DAL.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.MembersAndConnections
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.MembersETE
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Objects.AttributeObjects
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Persistence
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.ProductsETE
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Publishers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Records
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Serialization.Surrogates
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.SuiteAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.SuiteHelpers.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.USQLServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Utility
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Versions
{
    internal static class NamespaceMarker
    {
    }
}

// The same for these namespaces of other products' parts, which no part holds and files of this part
// import without calling a type of them.

namespace LibMaterials
{
    internal static class NamespaceMarker
    {
    }
}

namespace LogonComponent
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.API.Materials
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Engineering.Properties
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Foundation.Utility
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Framing.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Globalization.Units.Conversions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.IDesignModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Plugin.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Integration.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Integration.Utilities.DataTransferObject
{
    internal static class NamespaceMarker
    {
    }
}
