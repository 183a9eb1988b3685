using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{
    /// <summary>
    /// Implementations are disposable, so holders must dispose of them once they are done with the
    /// item.
    /// </summary>
    public interface ICustomReportItem : IDisposable
    {
        /// <summary>
        /// True if data region
        /// </summary>
        /// <returns></returns>
        bool IsDataRegion();

        /// <summary>
        /// Method that draws the CustomReportItem into a Bitmap image.
        /// Must be declared to use the Bitmap class in order to
        /// avoid type-cast and linking issues.
        /// </summary>
        void DrawImage(Bitmap image);
        /// <summary>
        /// Draws into the supplied bitmap for the designer view rather than for report output.
        /// </summary>
        void DrawDesignerImage(Bitmap image);

        /// <summary>
        /// Method used by the RDL to set the properties declared
        /// in the CustomProperties XmlNode in the CRI RDL definition.
        /// </summary>
        /// <param name="parameters"></param>
        void SetProperties(IDictionary<string,object> parameters);

        /// <summary>
        /// Returns the properties instance to use for designer instantiation.
        /// </summary>
        /// <param name="node"></param>
        object GetPropertiesInstance(XmlNode node);

        /// <summary>
        /// Expect the given inst to be valid, or nothing much to happen
        /// </summary>
        /// <param name="node"></param>
        /// <param name="inst"></param>
        void SetPropertiesInstance(XmlNode node, object inst);

        /// <summary>
        /// Returns the item's definition as an XML string.
        /// </summary>
        string GetCustomReportItemXml();
    }
}
