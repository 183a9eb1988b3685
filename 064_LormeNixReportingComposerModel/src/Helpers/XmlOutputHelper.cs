using System.Xml;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// Writing of sizes into RDL.
    /// </summary>
    internal static class XmlOutputHelper
    {
        /// <summary>
        /// Writes a size in WPF units as an RDL size in points.
        /// </summary>
        public static void WriteSize(XmlWriter writer, string elementName, double wpfUnits)
        {
            writer.WriteElementString(elementName, RSize.Format(wpfUnits, RSizeUnit.WpfUnits, RSizeUnit.Points));
        }

        /// <summary>
        /// Writes a composer size as it was given, in its own units.
        /// </summary>
        public static void WriteSize(XmlWriter writer, string elementName, ComposerSize size)
        {
            writer.WriteElementString(elementName, size.NeutralSize);
        }
    }
}
