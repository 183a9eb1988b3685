// Files of this part import these namespaces, which no part holds, and call none of their types;
// each holds one empty class so that the using directives compile.

namespace Daldaren.Base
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

namespace Daldaren.DataCommon
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Declarations
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.DisplayPropertiesExtension
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Frame.Geometry
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Geometry.StructuralPlates
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Impl
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Infill
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Interfaces.Settings
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Investor
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Materials.Catalogs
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

namespace Daldaren.MembershipSecurity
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

namespace Daldaren.Persistence.Truss
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Reports.BusinessEntities
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Sets.Rules
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Abstracts
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Abstracts.TrussProperties
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Data
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Displayproperties
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.DllUtilities
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Drawing
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Drawing.FormControls
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Drawing.FormControls.Containers
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Drawing.FormControls.Editors
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Exceptions
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.ExtensionMethods
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Fabrication.TrussDataExchanger
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Framework
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Interfaces
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Materials.Interfaces
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Settings
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Tolerances
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.TrussRuleHelpers
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Utilities
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Truss.BusinessEntities
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Truss.Engine.Details.RoofOrCeiling
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Utilities.Properties
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.VersionInfo
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.BuildingCode.Interfaces
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.BuildingCode.LoadTables
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.CadCommands
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.ComponentModel.Designers
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.DisplayProperties.Clipboard
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.DisplayProperties.Clipboard.Serialization
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.DisplayProperties.Clipboard.Serialization.SurrogateSelector
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.DisplayProperties.Editors.UITypeEditors
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Drawing
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.FabricLibraryExplorer.DisplayProperties
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Geometry.Math
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Geometry.Resources
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Geometry.Services
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.MI
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.MaterialManagement.BusinessEntities.Settings
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.MaterialManagement.BusinessInterfaces.Settings
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.MemberProbDefs
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.ModeledTruss.Behaviors
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.ModeledTruss.Details.Custom
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.ModeledTruss.Details.Utilities
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.ModeledTruss.Extensions
{
	/// <summary>
	/// A picker's chosen value as the enumeration the grid row reads it as.
	/// </summary>
	internal static class ObjectExtensions
	{
		public static T As<T>(this object value)
		{
			return (T)value;
		}
	}
}

namespace LormeNix.ModeledTruss.Interface.Details
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.ModeledTruss.Interface.Details.Custom
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.ModeledTruss.Interface.Vertical
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.ModeledTruss.JtwyVNotchingData
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.ModeledTruss.LocalizedStrings
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.ModeledTruss.ModelAccess
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Persistence.Members
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.ServiceInterfaces
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.ServiceManager
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Settings.Administration
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Settings.Interfaces
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Settings.Kernel
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Shared
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Structural
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Structural.Members
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Toolbox
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Toolbox.WinForm
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Truss.Definitions
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Truss.Facility.Interface
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Truss.Objects
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Truss.Persistence.Schemes
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Truss.Settings.MemberMaterialSettings
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.TrussDesigner
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Unit
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Utils.Serialization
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

namespace InternalWallLayout
{
	internal static class NamespaceMarker
	{
	}
}

namespace Masters.Common
{
	internal static class NamespaceMarker
	{
	}
}
