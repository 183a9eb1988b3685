// Namespaces that this part's files import and of which they use no type, held by no built part (or
// by none below this one); one empty class each makes the using directives compile.

namespace Daldaren.DesignIndicator.Dialogs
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

namespace Daldaren.ServiceManager.Reporting
{
    internal static class NamespaceMarker
    {
    }
}

namespace Daldaren.Shared.Dialogs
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

namespace Lormenix.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace Lormenix.Common.DBAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace Lormenix.Design.Connectivity
{
    internal static class NamespaceMarker
    {
    }
}

namespace Lormenix.Design.PerformanceModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Lormenix.Design.Testing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Lormenix.Geometry.TwoD
{
    internal static class NamespaceMarker
    {
    }
}

namespace LormeNix.Model
{
    internal static class NamespaceMarker
    {
    }
}
