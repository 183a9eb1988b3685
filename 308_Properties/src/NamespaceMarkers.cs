// Files of this part import these namespaces, which no part holds, and call none of their types;
// each holds one empty class so that the using directives compile.

namespace Daldaren.Shared.CADTools
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Components.Panels.PanelOptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.DisplayCommands
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.LibraryItemPreferences
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.LibraryItems
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.Preferences
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DisplayProperties.Toolbox
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.ElementLibrary
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.GripEditing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Licensing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.LongBow.LocalizeDisplay
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.LongBow.Logging
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.MemberElements
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.PlateElements
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Services.GetSpanServices.FetchGetSpanItems
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Services.GetSpanServices.FetchServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Services.GetSpanServices.RequestServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Services.GetSpanServices.ResponseServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Services.Logging.ServiceLoggers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Services.OSGrip.Messages
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Services.OSGrip.OSGripViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Services.OSGrip.WebRequestFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Settings.Branding
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Utility
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.DisplayProperties.Strings
{
    internal static class NamespaceMarker
    {
    }
}
