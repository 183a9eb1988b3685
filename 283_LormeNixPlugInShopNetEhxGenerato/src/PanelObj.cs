using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
    /// <summary>
    /// An object for holding panel data. Used by ShopNetEHX_Exporter.
    /// </summary>
    public class PanelObj : IComparable<PanelObj>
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
        /// <summary>The panel sequence.</summary>
        public int WallSequence { get; set; }
        /// <summary>Whether or not panel is part of a raked wall set.</summary>
        public string IsRaked { get; set; }
        /// <summary>The bundle layer.</summary>
        public int BundleLayer { get; set; }
        /// <summary>The layer position.</summary>
        public int LayerPosition { get; set; }
        /// <summary>The panel height.</summary>
        public float Height { get; set; }
        /// <summary>The panel thickness.</summary>
        public float Thickness { get; set; }
        /// <summary>The stud spacing.</summary>
        public float StudSpacing { get; set; }
        /// <summary>The stud height.</summary>
        public float StudHeight { get; set; }
        /// <summary>The wall length.</summary>
        public float WallLength { get; set; }
        /// <summary>The start position along the bundle.</summary>
        public float Start { get; set; }
        /// <summary>The stop position along the bundle.</summary>
        public float Stop { get; set; }
        /// <summary>Load bearing? YES of NO.</summary>
        public string LoadBearing { get; set; }
        /// <summary>The first stud center line position.</summary>
        public float FirstStudCenterLine { get; set; }

        /// <summary>Panel categogy.</summary>
        public string Category { get; set; }
        /// <summary>The note.</summary>
        public string Note { get; set; }
        /// <summary>The board feet.</summary>
        public float BoardFeet { get; set; }
        /// <summary>The left edge hold back.</summary>
        public float LeftEdgeHoldBack { get; set; }
        /// <summary>The right edge hold back.</summary>
        public float RightEdgeHoldBack { get; set; }
        /// <summary>The top edge hold back.</summary>
        public float TopEdgeHoldBack { get; set; }
        /// <summary>The bot edge hold back.</summary>
        public float BotEdgeHoldBack { get; set; }
        /// <summary>The weight.</summary>
        public float Weight { get; set; }
        /// <summary>The junctions.</summary>
        public List<BoardObj> Junctions { get; set; }
        /// <summary>The sub assemblies.</summary>
        public List<SubAssemblyObj> SubAssemblies { get; set; }
        /// <summary>The bracings.</summary>
        public List<BoardObj> Bracings { get; set; }
        /// <summary>The boards.</summary>
        public List<BoardObj> Boards { get; set; }
        /// <summary>The sheets.</summary>
        public List<BoardObj> Sheets { get; set; }
        /// <summary>Details for any members supported by this panel.</summary>
        public List<SupportedMemberDetailObj> SupportedMemberDetails { get; set; }
        /// <summary>The loose members (a.k.a. unassociated materials).</summary>
        public List<BoardObj> LooseMembers { get; set; }
        /// <summary>The minimum bound for support mark assignment</summary>
        public float SupportMarkMinBound { get; set; }
        /// <summary>The maximum bound for support mark assignment</summary>
        public float SupportMarkMaxBound { get; set; }
        /// <summary>The stud layout direction (Forwards, Backwards, or Alternating)</summary>
        public string StudLayoutDirection { get; set; }
        /// <summary>Defines the lifting point locations for the panel</summary>
        public List<LiftingPointObj> LiftingPoints { get; set; }
        /// <summary>Defines the list of obstruction prisms for the panel</summary>
        public List<ObstructionPrismsObj> ObstructionPrisms { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PanelObj"/> class.
        /// </summary>
        public PanelObj()
        {
            // Text flags default to "NO" and free-text fields to empty, so the XML carries
            // explicit values for panels that never set them.
            Category = string.Empty;
            IsRaked = "NO";
            LoadBearing = "NO";
            Note = string.Empty;
            // Every collection is created here. ToXml sorts and iterates each list without a null
            // check, so replacing one with null makes it throw.
            Junctions = new List<BoardObj>();
            SubAssemblies = new List<SubAssemblyObj>();
            Bracings = new List<BoardObj>();
            Boards = new List<BoardObj>();
            Sheets = new List<BoardObj>();
            SupportedMemberDetails = new List<SupportedMemberDetailObj>();
            LooseMembers = new List<BoardObj>();
            // The bounds start inverted (min = MaxValue, max = MinValue) so the first real
            // position narrows both. Until something updates them, min is greater than max.
            SupportMarkMinBound = float.MaxValue;
            SupportMarkMaxBound = float.MinValue;
            StudLayoutDirection = string.Empty;
            LiftingPoints = new List<LiftingPointObj>();
            ObstructionPrisms = new List<ObstructionPrismsObj>();
        }

        /// <summary>
        /// Convert panel data to XML format.
        /// </summary>
        /// <param name="precision">Number of digits after the decimal.</param>
        /// <param name="truncate">Indicates whether or not trailing zeroes will be kept after the decimal.</param>
        /// <returns>EHX XML</returns>
        public XElement ToXml(bool compactXml, string precision, int truncate)
        {
            XElement panelXMLobj = new XElement("Panel");
            // Compact output leaves out the job, level and bundle context, and each panel starts
            // at PanelGuid. The same flag is passed down to every child element.
            if (!compactXml)
            {
                panelXMLobj.Add(new XElement("JobID", JobId));
                panelXMLobj.Add(new XElement("LevelGuid", LevelId));
                panelXMLobj.Add(new XElement("LevelNo", LevelNo));
                panelXMLobj.Add(new XElement("BundleGuid", BundleId));
                panelXMLobj.Add(new XElement("BundleName", BundleName));
            }
            panelXMLobj.Add(new XElement("PanelGuid", PanelId));
            // WallName is written under the element name "Label".
            panelXMLobj.Add(new XElement("Label", WallName));
            panelXMLobj.Add(new XElement("WallSequence", WallSequence));
            panelXMLobj.Add(new XElement("IsRaked", IsRaked));
            panelXMLobj.Add(new XElement("BundleLayer", BundleLayer));
            panelXMLobj.Add(new XElement("LayerPosition", LayerPosition));
            panelXMLobj.Add(new XElement("Height", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Height, precision, truncate)));
            panelXMLobj.Add(new XElement("Thickness", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Thickness, precision, truncate)));
            panelXMLobj.Add(new XElement("StudSpacing", Daldaren.Utilities.OutputFormat.RoundAndTruncate(StudSpacing, precision, truncate)));
            panelXMLobj.Add(new XElement("StudHeight", Daldaren.Utilities.OutputFormat.RoundAndTruncate(StudHeight, precision, truncate)));
            panelXMLobj.Add(new XElement("WallLength", Daldaren.Utilities.OutputFormat.RoundAndTruncate(this.WallLength, precision, truncate)));
            panelXMLobj.Add(new XElement("Start", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Start, precision, truncate)));
            panelXMLobj.Add(new XElement("Stop", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Stop, precision, truncate)));
            panelXMLobj.Add(new XElement("LoadBearing", LoadBearing));
            panelXMLobj.Add(new XElement("FirstStudCenterLine", Daldaren.Utilities.OutputFormat.RoundAndTruncate(FirstStudCenterLine, precision, truncate)));
            panelXMLobj.Add(new XElement("Category", Category));
            // Note is written under the element name "OnScreenInstruction".
            panelXMLobj.Add(new XElement("OnScreenInstruction", Note));
            panelXMLobj.Add(new XElement("BoardFeet", Daldaren.Utilities.OutputFormat.RoundAndTruncate(BoardFeet, precision, truncate)));
            panelXMLobj.Add(new XElement("LeftEdgeHoldBack", Daldaren.Utilities.OutputFormat.RoundAndTruncate(LeftEdgeHoldBack, precision, truncate)));
            panelXMLobj.Add(new XElement("RightEdgeHoldBack", Daldaren.Utilities.OutputFormat.RoundAndTruncate(RightEdgeHoldBack, precision, truncate)));
            panelXMLobj.Add(new XElement("TopEdgeHoldBack", Daldaren.Utilities.OutputFormat.RoundAndTruncate(TopEdgeHoldBack, precision, truncate)));
            panelXMLobj.Add(new XElement("BotEdgeHoldBack", Daldaren.Utilities.OutputFormat.RoundAndTruncate(BotEdgeHoldBack, precision, truncate)));
            panelXMLobj.Add(new XElement("Weight", Daldaren.Utilities.OutputFormat.RoundAndTruncate(Weight)));
            // The element is written only when the direction differs from the empty default. A
            // null value is not equal to string.Empty, so it still produces an empty element.
            if (StudLayoutDirection != string.Empty)
            {
                panelXMLobj.Add(new XElement("StudLayoutDirection", StudLayoutDirection));
            }

            // Add all the junctions
            Junctions.Sort();
            // Empty lists add nothing, so a panel with no junctions simply has no Junction
            // elements.
            foreach (BoardObj currJunction in Junctions)
            {
                panelXMLobj.Add(currJunction.ToXml(compactXml, "Junction", precision, truncate));
            }

            // Add all the bracings
            Bracings.Sort();
            foreach (BoardObj currBracing in Bracings)
            {
                panelXMLobj.Add(currBracing.ToXml(compactXml, "Bracing", precision, truncate));
            }

            // Add all the boards
            Boards.Sort();
            foreach (BoardObj currBoard in Boards)
            {
                panelXMLobj.Add(currBoard.ToXml(compactXml, "Board", precision, truncate));
            }

            // Add all the sheets
            Sheets.Sort();
            foreach (BoardObj currSheet in Sheets)
            {
                panelXMLobj.Add(currSheet.ToXml(compactXml, "Sheet", precision, truncate));
            }

            // Add all the subassemblies
            SubAssemblies.Sort();
            // Subassemblies are ordered by Start only. Equal starts keep no guaranteed order,
            // because List.Sort is not stable.
            foreach (SubAssemblyObj currSubAssembly in SubAssemblies)
            {
                panelXMLobj.Add(currSubAssembly.ToXml(compactXml, precision, truncate));
            }

            // Add all the supported member details
            SupportedMemberDetails.Sort();
            // Supported members sort by StartX, then StartY. Details whose start was never set
            // keep the MaxValue sentinel and sort last.
            foreach (SupportedMemberDetailObj currSupportedMemberDetail in SupportedMemberDetails)
            {
                panelXMLobj.Add(currSupportedMemberDetail.ToXml(precision, truncate));
            }

            // Add all the loose members
            if (LooseMembers.Count > 0)
            {
                LooseMembers.Sort();
                XElement currLooseMembers = new XElement("LooseMembers");
                foreach (BoardObj currLooseMember in LooseMembers)
                {
                    currLooseMembers.Add(currLooseMember.ToXml(compactXml, "LooseMember", precision, truncate));
                }
                panelXMLobj.Add(currLooseMembers);
            }


            return panelXMLobj;
        }

        /// <summary>
        /// Compares the two panel objects.
        /// </summary>
        /// <param name="compareObj">Panel object to compare with.</param>
        /// <returns>Comparison result number.</returns>
        public int CompareTo(PanelObj compareObj)
        {
            // A null argument compares as smaller, so null entries in a sorted list come first.
            if (compareObj == null)
            {
                return 1;
            }

            // Panels order by bundle layer, then by start along the bundle. For example, layer 1
            // at Start 48 comes before layer 2 at Start 0.
            int result = BundleLayer.CompareTo(compareObj.BundleLayer);
            if (result == 0)
            {
                result = Start.CompareTo(compareObj.Start);
            }

            return result;
        }
    }
}
