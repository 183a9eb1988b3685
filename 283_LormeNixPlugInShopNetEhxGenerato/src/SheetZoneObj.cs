using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
    /// <summary>
    /// An object for holding SheetZone data. Used by SheetZone_Exporter.
    /// </summary>
    public class SheetZoneObj
    {
        /// <summary>The job unique identifier.</summary>
        public string JobId { get; set; }
        /// <summary>The level unique identifier.</summary>
        public string LevelId { get; set; }
        /// <summary>The level number.</summary>
        public int LevelNo { get; set; }
        /// <summary>The bundle unique identifier.</summary>
        public string BundleId { get; set; }
        /// <summary>The name of the bundle.</summary>
        public string BundleName { get; set; }
        /// <summary>The panel unique identifier.</summary>
        public string PanelId { get; set; }
        /// <summary>The wall name.</summary>
        public string WallName { get; set; }
        /// <summary>The sub assembly unique identifier.</summary>
        public string SubAssemblyId { get; set; }
        /// <summary>The sub assembly index.</summary>
        public int SubAssemblyIndex { get; set; }
        /// <summary>The name of the sub assembly.</summary>
        public string SubAssemblyName { get; set; }
        /// <summary>The family member.</summary>
        public int FamilyMember { get; set; }
        /// <summary>The name of the family member.</summary>
        public string FamilyMemberName { get; set; }
        /// <summary>The part count.</summary>
        public int PartCount { get; set; }
        /// <summary>The start position along the bundle.</summary>
        public float Start { get; set; }
        /// <summary>The stop position along the bundle.</summary>
        public float Stop { get; set; }
        /// <summary>The description.</summary>
        public string Description { get; set; }
        /// <summary>The alignment code.</summary>
        public string AlignmentCode { get; set; }
        /// <summary>The on screen instruction.</summary>
        public string OnScreenInstruction { get; set; }
        /// <summary>The sheets.</summary>
        public List<BoardObj> Sheets { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="SheetZoneObj"/> class.
        /// </summary>
        public SheetZoneObj()
        {
            // Only Sheets is initialized here. Every string field stays null until it is assigned.
            Sheets = new List<BoardObj>();
        }

        /// <summary>
        /// Convert sheet zone data to XML format.
        /// </summary>
        /// <param name="precision">Number of digits after the decimal.</param>
        /// <param name="truncate">Indicates whether or not trailing zeroes will be kept after the decimal.</param>
        /// <returns>EHX XML</returns>
        public XElement ToXml(bool compactXml, string precision, int truncate)
        {
            // A sheet zone is written under the same "SubAssembly" element name and field layout
            // as SubAssemblyObj, minus the WallName, size and cripple fields.
            XElement sheetZoneXMLobj = new XElement("SubAssembly");
            // Compact output leaves out the job, level, bundle and panel context. The same flag is
            // passed to each sheet.
            if (!compactXml)
            {
                sheetZoneXMLobj.Add(new XElement("JobID", JobId));
                sheetZoneXMLobj.Add(new XElement("LevelGuid", LevelId));
                sheetZoneXMLobj.Add(new XElement("LevelNo", LevelNo));
                sheetZoneXMLobj.Add(new XElement("BundleGuid", BundleId));
                sheetZoneXMLobj.Add(new XElement("BundleName", BundleName));
                sheetZoneXMLobj.Add(new XElement("PanelGuid", PanelId));
                // WallName is written under the element name "PanelID".
                sheetZoneXMLobj.Add(new XElement("PanelID", WallName));
            }
            sheetZoneXMLobj.Add(new XElement("SubAssemblyGuid", SubAssemblyId));
            sheetZoneXMLobj.Add(new XElement("SubAssemblyID", SubAssemblyIndex));
            sheetZoneXMLobj.Add(new XElement("SubAssemblyName", SubAssemblyName));
            sheetZoneXMLobj.Add(new XElement("FamilyMember", FamilyMember));
            sheetZoneXMLobj.Add(new XElement("FamilyMemberName", FamilyMemberName));
            sheetZoneXMLobj.Add(new XElement("PartCount", PartCount));
            sheetZoneXMLobj.Add(new XElement("Start", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Start, precision, truncate)));
            sheetZoneXMLobj.Add(new XElement("Stop", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Stop, precision, truncate)));
            sheetZoneXMLobj.Add(new XElement("Description", Description));
            sheetZoneXMLobj.Add(new XElement("AlignmentCode", AlignmentCode));

            // Cycle through and add the sheets
            foreach (BoardObj currSheet in Sheets)
            {
                sheetZoneXMLobj.Add(currSheet.ToXml(compactXml, "Sheet", precision, truncate));
            }
            foreach (BoardObj currSheet in Sheets)
            {
                sheetZoneXMLobj.Add(currSheet.ToXml(compactXml, "Board", precision, truncate));
            }
            return sheetZoneXMLobj;
        }
    }
}
