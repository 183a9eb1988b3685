using LormeNix.PlugIn.PanelUtils;
using Daldaren.Member;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LormeNix.PlugIn.PanelObjects
{
    [Serializable]
    [XmlInclude(typeof(MultiWallPanelObj))]
    public class PanelObj
    {
        public string BundleName { get; set; }
        public string Category { get; set; }
        public string IsRaked { get; set; }
        public string LevelID { get; set; }
        public string LoadBearing { get; set; }
        public string PanelID { get; set; }
        public string PanelLabel { get; set; }
        public string ProductionNote { get; set; }

        /// <summary>
        /// Wall base start y coordinate
        /// </summary>
        public float BaseYStart { get; set; }

        /// <summary>
        /// Wall base stop y coordinate
        /// </summary>
        public float BaseYStop { get; set; }

        /// <summary>
        /// Sum of the components' board feet
        /// </summary>
        public float BoardFeet { get; set; }

        /// <summary>
        /// Bottom boundary offset
        /// </summary>
        public float BotEdgeHoldBack { get; set; }

        public float CoordXStart { get; set; }
        public float CoordXStop { get; set; }
        public float CoordYStart { get; set; }
        public float CoordYStop { get; set; }
        public float CoordZStart { get; set; }
        public float CoordZStop { get; set; }

        /// <summary>
        /// Used to define start of the sheathing on the end of a raked panel
        /// </summary>
        public float FirstStudCenterLine { get; set; }

        /// <summary>
        /// Used to define start of the sheathing on the end of a raked panel
        /// </summary>
        public float FirstStudFace { get; set; }

        /// <summary>
        /// Left boundary offset
        /// </summary>
        public float LeftEdgeHoldBack { get; set; }

        /// <summary>
        /// Left bottom vertical-member start; if bearing panel
        /// </summary>
        public float LeftVerticalStart { get; set; }

        public float PanelHeight { get; set; }
        public float PanelLength { get; set; }
        public float PanelThickness { get; set; }

        /// <summary>
        /// Right boundary offset
        /// </summary>
        public float RightEdgeHoldBack { get; set; }

        /// <summary>
        /// Right top vertical-member end; if bearing panel
        /// </summary>
        public float RightVerticalEnd { get; set; }

        /// <summary>
        /// Vertical stud length
        /// </summary>
        public float StudHeight { get; set; }

        /// <summary>
        /// Vertical stud OC spacing
        /// </summary>
        public float StudSpacing { get; set; }

        /// <summary>
        /// Top boundary offset
        /// </summary>
        public float TopEdgeHoldBack { get; set; }

        public int BundleRow { get; set; }

        public List<BoardObj> AllVerticalMembers { get; set; }

        /// <summary>
        /// List of boards
        /// </summary>
        public List<BoardObj> Boards { get; set; }

        public List<BoardObj> Bracings { get; set; }

        public List<BoardObj> DoorHeaders { get; set; }

        public List<BoardObj> Junctions { get; set; }

        public List<BoardObj> RoughOpenings { get; set; }

        /// <summary>
        /// List of Crippel locations.
        /// </summary>
        public List<float> CrippleLocations { get; set; }

        public List<float> JackLocations { get; set; }

        /// <summary>
        /// Gets or sets the king studs locations.
        /// </summary>
        /// <value>
        /// The king studs locations.
        /// </value>
        public List<float> kingStudsLocations { get; set; }

        /// <summary>
        /// Gets or sets the filler cripple locations.
        /// </summary>
        /// <value>
        /// The filler cripple locations.
        /// </value>
        public List<float> fillerCrippleLocations { get; set; }

        /// <summary>
        /// Gets or sets the cripple locations header.
        /// </summary>
        /// <value>
        /// The cripple locations header.
        /// </value>
        public List<float> headerCrippleLocations { get; set; }

        /// <summary>
        /// List of board edges.
        /// </summary>
        public List<float> LeftRoughOpeningEdges { get; set; }

        public List<float> onSpacing { get; set; }

        /// <summary>
        /// List of board edges.
        /// </summary>
        public List<float> RightRoughOpeningEdges { get; set; }

        public List<SheetZoneObj> SheetZones { get; set; }
        public List<SubAssemblyObj> SubAssemblies { get; set; }

        /// <summary>
        /// Not serialised to XML. A SortedDictionary cannot be handled by XmlSerializer, so this
        /// data is lost on an XML round trip.
        /// </summary>
        [XmlIgnore]
        public SortedDictionary<string, IEnumerable<float>> MaterialStockLengths { get; set; }

        public List<LiftingPointObj> LiftingPoints { get; set; }

        [XmlIgnore]
        public List<INailLine> StructureNailLines { get; set; }

        public List<ObstructionPrismsObj> ObstructionPrisms { get; set; }

        [XmlIgnore]
        public IEnumerable<IAssemblyGroup> AssemblyGroups { get; set; }

        public float TemporarySheathingNailerSpacing { get; set; }

        public List<float> TopBlockXEnd { get; set; }
        public List<float> bottomBlockXEnd { get; set; }
        public List<float> TopBlockXStart { get; set; }
        public List<float> TopBlockYStart { get; set; }
        public List<float> bottomBlockXStart { get; set; }
        public List<float> bottomBlockYStart { get; set; }
        public List<float> TopBlockLength { get; set; }
        public List<float> bottomBlockLength { get; set; }
        public float offset { get; set; }
        public float tempLeftEdgeHoldBack { get; set; }
        public float tempRightEdgeHoldBack { get; set; }
        public float OverallPanelLength { get; set; }
        public float LeftPlateOverhang { get; set; }
        public float RightPlateOverhang { get; set; }
        public PanelObj()
        {
            Category = "";
            IsRaked = "NO";
            LoadBearing = "NO";
            ProductionNote = "";

            BundleName = string.Empty;
            BundleRow = 0;

            Boards = new List<BoardObj>();
            onSpacing = new List<float>();
            Bracings = new List<BoardObj>();
            Junctions = new List<BoardObj>();
            JackLocations = new List<float>();
            DoorHeaders = new List<BoardObj>();
            CrippleLocations = new List<float>();
            RoughOpenings = new List<BoardObj>();
            SheetZones = new List<SheetZoneObj>();
            AllVerticalMembers = new List<BoardObj>();
            LeftRoughOpeningEdges = new List<float>();
            RightRoughOpeningEdges = new List<float>();
            SubAssemblies = new List<SubAssemblyObj>();

            MaterialStockLengths = new SortedDictionary<string, IEnumerable<float>>();
            LiftingPoints = new List<LiftingPointObj>();

            // Left null on purpose, unlike the other lists. Any code that reads StructureNailLines
            // must handle null.
            StructureNailLines = null;
            ObstructionPrisms = new List<ObstructionPrismsObj>();

            // Exposed as IEnumerable but backed by a List; not serialised to XML.
            AssemblyGroups = new List<IAssemblyGroup>();

            TopBlockXEnd = new List<float>();
            bottomBlockXEnd = new List<float>();
            TopBlockXStart = new List<float>();
            bottomBlockXStart = new List<float>();
            TopBlockLength = new List<float>();
            bottomBlockLength = new List<float>();
            TopBlockYStart = new List<float>();
            bottomBlockYStart = new List<float>();
            headerCrippleLocations = new List<float>();
            fillerCrippleLocations = new List<float>();
            kingStudsLocations = new List<float>();
        }

        /// <summary>
        /// Determines whether the panel has a board of the given type
        /// </summary>
        /// <param name="type">The typeof() board</param>
        public bool BoardOfTypeExistsInPanel(MemberType type)
        {
            // Returns false when Boards is null, so none of the lookups below can throw on a panel
            // that has no board list.
            if (this is null || Boards is null)
            {
                return false;
            }
            bool found = Boards.Any(board => board.IsOfType(type));
            return found;
        }

        /// <summary>
        /// Gets the first board of the given type.
        /// </summary>
        /// <param name="type">The type</param>
        public BoardObj GetBoardOfType(MemberType type)
        {
            // Never returns null. When no board matches, the result is a new default BoardObj that
            // is not part of Boards, so changes to it are not kept.
            if (BoardOfTypeExistsInPanel(type))
            {
                return Boards.Find(bd => bd.IsOfType(type));
            }
            return new BoardObj();
        }

        /// <summary>
        /// Gets the first board of the given type.
        /// </summary>
        /// <param name="type">The type</param>
        /// <param name="pieceExists">if set to <c>true</c> [has piece].</param>
        public BoardObj GetBoardOfType(MemberType type, out bool pieceExists)
        {
            // Scans Boards twice: once here for the flag and once more inside GetBoardOfType.
            pieceExists = BoardOfTypeExistsInPanel(type);
            return GetBoardOfType(type);
        }

        /// <summary>
        /// Gets all of the boards of the given type.
        /// </summary>
        /// <param name="type">The type</param>
        public IEnumerable<BoardObj> GetAllBoardsofType(MemberType type)
        {
            // When nothing matches, the result is a new empty list that is not tied to Boards.
            if (BoardOfTypeExistsInPanel(type))
            {
                return Boards.FindAll(bd => bd.IsOfType(type));
            }
            return new List<BoardObj>();
        }

        /// <summary>
        /// Gets all of the boards of the given type.
        /// </summary>
        /// <param name="type">The type</param>
        /// <param name="piecesExist">The pieces exist</param>
        public IEnumerable<BoardObj> GetAllBoardsofType(MemberType type, out bool piecesExist)
        {
            piecesExist = BoardOfTypeExistsInPanel(type);
            return GetAllBoardsofType(type);
        }


        /// <summary>
        /// Gathers the non-null primary sheets of every sheathing zone in zone order. Secondary
        /// sheets are not included, and the result is empty when there are no zones.
        /// </summary>
        public IEnumerable<BoardObj> GetAllPrimarySheathing()
        {
            List<BoardObj> result = new List<BoardObj>();

            if (SheetZones != null && SheetZones.Count > 0)
            {
                foreach (SheetZoneObj zone in SheetZones)
                {
                    result.AddRange(zone.GetPrimarySheets());
                }
            }

            return result;
        }

    }
}
