// Namespaces that this part's files import and of which they use no type, held by no built part (or
// by none below this one); one empty class each makes the using directives compile.

namespace BlackboxLogger.Shared
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Angles
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Assistant.Shared
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.DaldarenTiming
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.EntityManager.Helper
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.EntityManager.LinearInput
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Filler.Generic
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Foundation
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Foundation.UndoRedoSemantics
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.InputService
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.ItemRepository
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Licensing.API
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Messages
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Prompt
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.ServiceInterfaces.DependencyTracking
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.ServiceInterfaces.Detail
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.ServiceInterfaces.EditDependency
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.ServiceInterfaces.GridExtendPoints
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.ServiceInterfaces.ImportExport
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.ServiceInterfaces.Share
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.ServiceInterfaces.Share.WindowsEvents.Args.Tools
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.CADsupport
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Display
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Display.IdentityBase
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.DrawingUtilities
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.ExceptionSupport
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.GraphicsAbstraction
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.ILogicProvider
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Icons
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.ImportMode
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Input
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.JobHandling.Wrappers
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.LanguageHelper
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Shared.Resources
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

namespace Daldaren.Shared.Truss
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Statistics
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.ToolManager
{
	internal static class NamespaceMarker
	{
	}
}

namespace Daldaren.Utilities.Conventions
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.DisplayProperties.EntryDialogs
{
	internal static class NamespaceMarker
	{
	}
}

namespace LormeNix.Win32
{
	internal static class NamespaceMarker
	{
	}
}

namespace Utilities.Collections
{
	internal static class NamespaceMarker
	{
	}
}

namespace Wintellect.PowerCollections
{
	internal static class NamespaceMarker
	{
	}
}
