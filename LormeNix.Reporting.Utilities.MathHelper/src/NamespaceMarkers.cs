// The frame image renderer (part 090) imports these namespaces and calls none of their types; each holds one empty class so that the using directives compile.

namespace LormeNix.Reporting.Utilities.MathHelper.GeometryTools
{
    internal static class GeometryToolsNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.Utilities.MathHelper.ShapeHelper
{
    internal static class ShapeHelperNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.Utilities.CAM
{
    internal static class CAMNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.Utilities.CommonUtils
{
    internal static class CommonUtilsNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.Utilities.CommonUtils.SupportingClasses
{
    internal static class SupportingClassesNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.Utilities.CommonUtils.SupportingClasses.Logging
{
    internal static class LoggingNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.Utilities.ExtensionMethods.SystemExtensions
{
    internal static class SystemExtensionsNamespaceMarker
    {
    }
}

namespace LormeNix.Reporting.Utilities.SupportingClasses.Logging
{
    internal static class LoggingNamespaceMarker
    {
    }
}
