// Files of this part import these namespaces, which no part holds, and call none of their types;
// each holds one empty class so that the using directives compile.

namespace Daldaren.Shared.Analysis.GridDesign
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Materials.Ar_LibraryService
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Arguments
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Categories
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.ServiceInterfaces.Design.Solids
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Design
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.DesignInterface
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.DesignInterface
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Utility.Dimension
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Display.DesignEngineDisplay.Interfaces
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Economics
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Engineering
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.EntityType.BusinessEntities
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Enums
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Framing
{
	internal static class NamespaceMarker
	{
	}
}

namespace Lormenix.Framing.Bim
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.ServiceInterfaces.GridDesign
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Init
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Materials
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Numerics
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Properties.OpenJoist
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Common.Requirements
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Server.ServiceInterface.Contracts
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Framing.Service.Interface.Enums
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Framing.Service.Collections
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.ServiceLayerManager
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.TrussEditorDataAccessFacade
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.ValueTypes
{
	internal static class NamespaceMarker
	{
	}
}

namespace DesignProperties
{
	internal static class NamespaceMarker
	{
	}
}

namespace FramingApplication.IReleaseable
{
	internal static class NamespaceMarker
	{
	}
}
