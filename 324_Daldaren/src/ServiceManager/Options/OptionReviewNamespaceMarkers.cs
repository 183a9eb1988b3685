// Namespaces that the option review grid command (Options/OptionReviewGridCommand.cs) imports,
// which no part that is built holds, and of which it uses no type; each holds one empty class so
// that the using directives compile.
namespace Daldaren.Engineering.v3
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace Daldaren.Globals
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.Helpers.IntegrationInterfaces.Analytics
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.Helpers.IntegrationInterfaces.Job
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.Helpers.IntegrationInterfaces.Material
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.Helpers.IntegrationInterfaces.Shared
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace Daldaren.Interfaces.Helpers.IntegrationInterfaces.Truss
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace Daldaren.Shared.DrawingPrimitives.Addendums
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace Daldaren.Shared.HandlerInterfaces
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace Daldaren.Shared.MessageUI
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Provider.Interface
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Provider.Interface.AccessSecurityHandling
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace LormeNix.EntityType.BusinessServices.Pooling
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace LormeNix.EntityType.BusinessServices.TruSys
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace LormeNix.Shared.BusinessEntities
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace ObserverNotifications
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}

namespace Shared.BusinessEntities
{
    internal static class OptionReviewNamespaceMarker
    {
    }
}
