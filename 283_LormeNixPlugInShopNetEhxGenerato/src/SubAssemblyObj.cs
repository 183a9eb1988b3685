using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
    /// <summary>
    /// An object for holding SubAssembly data. Used by ShopNetEHX_Exporter.
    /// </summary>
    public class SubAssemblyObj : IComparable<SubAssemblyObj>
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
        /// <summary>The rough openings.</summary>
        public List<BoardObj> RoughOpenings { get; set; }
        /// <summary>The boards.</summary>
        public List<BoardObj> Boards { get; set; }
        /// <summary>The board feet.</summary>
        public float BoardFeet { get; set; }
        /// <summary>The width.</summary>
        public float Width { get; set; }
        /// <summary>The height.</summary>
        public float Height { get; set; }
        /// <summary>If built-in sill cripples, its start location.</summary>
        public float SillCrippleStart { get; set; }
        /// <summary>If built-in header cripples, its start location.</summary>
        public float HeaderCrippleStart { get; set; }
        /// <summary>The on screen instruction.</summary>
        public string OnScreenInstruction { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubAssemblyObj"/> class.
        /// </summary>
        public SubAssemblyObj()
        {
            // Both lists are created here because ToXml sorts and iterates them without a null
            // check.
            RoughOpenings = new List<BoardObj>();
            Boards = new List<BoardObj>();
            BoardFeet = 0;
            // OnScreenInstruction starts empty so its element always carries a value. The other
            // strings stay null until assigned.
            OnScreenInstruction = string.Empty;
        }

        /// <summary>
        /// Convert SubAssembly data to XML format.
        /// </summary>
        /// <param name="precision">Number of digits after the decimal.</param>
        /// <param name="truncate">Indicates whether or not trailing zeroes will be kept after the decimal.</param>
        /// <returns>EHX XML</returns>
        public XElement ToXml(bool compactXml, string precision, int truncate)
        {
            XElement subAssemblyXMLobj = new XElement("SubAssembly");
            // Non-compact output repeats the parent context so the element can stand alone.
            // WallName appears twice, under PanelID and under WallName.
            if (!compactXml)
            {
                subAssemblyXMLobj.Add(new XElement("JobID", JobId));
                subAssemblyXMLobj.Add(new XElement("LevelGuid", LevelId));
                subAssemblyXMLobj.Add(new XElement("LevelNo", LevelNo));
                subAssemblyXMLobj.Add(new XElement("BundleGuid", BundleId));
                subAssemblyXMLobj.Add(new XElement("BundleName", BundleName));
                subAssemblyXMLobj.Add(new XElement("PanelGuid", PanelId));
                subAssemblyXMLobj.Add(new XElement("PanelID", WallName));
                subAssemblyXMLobj.Add(new XElement("WallName", WallName));
            }
            // SubAssemblyGuid holds the unique identifier, while SubAssemblyID holds the integer
            // index.
            subAssemblyXMLobj.Add(new XElement("SubAssemblyGuid", SubAssemblyId));
            subAssemblyXMLobj.Add(new XElement("SubAssemblyID", SubAssemblyIndex));
            subAssemblyXMLobj.Add(new XElement("SubAssemblyName", SubAssemblyName));
            subAssemblyXMLobj.Add(new XElement("FamilyMember", FamilyMember));
            subAssemblyXMLobj.Add(new XElement("FamilyMemberName", FamilyMemberName));
            subAssemblyXMLobj.Add(new XElement("PartCount", PartCount));
            subAssemblyXMLobj.Add(new XElement("Start", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Start, precision, truncate)));
            subAssemblyXMLobj.Add(new XElement("Stop", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Stop, precision, truncate)));
            subAssemblyXMLobj.Add(new XElement("Description", Description));
            subAssemblyXMLobj.Add(new XElement("AlignmentCode", AlignmentCode));

            // Cycle through and add the rough openings
            RoughOpenings.Sort();
            // Rough openings always come before boards.
            foreach (BoardObj currRoughOpenings in RoughOpenings)
            {
                subAssemblyXMLobj.Add(currRoughOpenings.ToXml(compactXml, "RoughOpening", precision, truncate));
            }

            // Cycle through and add the boards
            Boards.Sort();
            foreach (BoardObj currBoard in Boards)
            {
                subAssemblyXMLobj.Add(currBoard.ToXml(compactXml, "Board", precision, truncate));
            }
            // The summary measurements follow the child boards in the output, so their position in
            // the element depends on how many children were written.
            subAssemblyXMLobj.Add(new XElement("BoardFeet", Daldaren.Utilities.OutputFormat.RoundAndTruncate(BoardFeet, precision, truncate)));
            subAssemblyXMLobj.Add(new XElement("Width", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Width, precision, truncate)));
            subAssemblyXMLobj.Add(new XElement("Height", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Height, precision, truncate)));
            subAssemblyXMLobj.Add(new XElement("SillCrippleStart", Daldaren.Utilities.OutputFormat.RoundAndTruncate(SillCrippleStart, precision, truncate)));
            subAssemblyXMLobj.Add(new XElement("HeaderCrippleStart", Daldaren.Utilities.OutputFormat.RoundAndTruncate(HeaderCrippleStart, precision, truncate)));

            subAssemblyXMLobj.Add(new XElement("OnScreenInstruction", OnScreenInstruction));

            return subAssemblyXMLobj;
        }

        /// <summary>
        /// Compares the two subassembly objects.
        /// </summary>
        /// <param name="compareObj">Sub Assembly object to compare with.</param>
        /// <returns>Comparison result number.</returns>
        public int CompareTo(SubAssemblyObj compareObj)
        {
            // A null subassembly compares as smaller, so it sorts first.
            if (compareObj == null)
            {
                return 1;
            }

            // Subassemblies order by start position alone. Equal starts compare equal, and their
            // relative order after a sort is not fixed.
            return Start.CompareTo(compareObj.Start);
        }
    }
}
