using System.Globalization;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Reads an image alignment from its name.
    /// </summary>
    public static class ImageAlignmentStyle
    {
        /// <summary>
        /// The alignment the text names (case ignored); an unknown one is logged, when a log is
        /// given, and the default is returned.
        /// </summary>
        internal static ImageAlignment GetImageAlignment(string value, ImageAlignment defaultValue, ReportLog reportLog)
        {
            ImageAlignment alignment = Style.ParseEnum(value?.Trim(), (ImageAlignment)(-1));
            if ((int)alignment != -1)
                return alignment;
            reportLog?.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ImageAlignment_UnknownElement"), value));
            return defaultValue;
        }
    }
}
