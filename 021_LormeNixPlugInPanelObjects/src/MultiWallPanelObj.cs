/*
 * Extends the panel type with a set of contained panels keyed by string and a list of internal
 * panels. The parameterless constructor gives an empty panel. The other constructor builds a
 * multi-wall panel from an existing PanelObj by taking over most of its values. When the object is
 * serialised to XML, only InternalPanels is written; ContainedPanels is skipped.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.PlugIn.PanelObjects
{
    /// <summary>
    ///  An extention of the PanelObj type specifically meant for
    ///  multi wall panels.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(MultiWallPanelObj))]
    public class MultiWallPanelObj : PanelObj
    {
        /// <summary>
        /// This is left out of XML serialisation, so after deserialisation it holds only the empty
        /// dictionary the constructor makes, and any contents must be rebuilt by the caller.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, PanelObj> ContainedPanels { get; set; }

        public List<PanelObj> InternalPanels { get; set; }

        /// <summary>
        /// The base PanelObj constructor runs first, so all inherited lists are also empty here.
        /// </summary>
        public MultiWallPanelObj()
        {
            ContainedPanels = new Dictionary<string, PanelObj>();
            InternalPanels = new List<PanelObj>();
        }

        /// <summary>
        /// The panel argument must not be null. Lists, the stock-length dictionary and the nail
        /// lines are assigned by reference, so the new object and the source share them: adding a
        /// board to one panel's Boards also shows in the other's. LiftingPoints, ObstructionPrisms,
        /// AssemblyGroups, TemporarySheathingNailerSpacing, offset and the two temp hold-backs are
        /// not taken from the source; they keep the defaults the base constructor gives them.
        /// </summary>
        public MultiWallPanelObj(PanelObj panel)
        {
            AllVerticalMembers = panel.AllVerticalMembers;
            BaseYStart = panel.BaseYStart;
            BaseYStop = panel.BaseYStop;
            BoardFeet = panel.BoardFeet;
            Boards = panel.Boards;
            BotEdgeHoldBack = panel.BotEdgeHoldBack;
            Bracings = panel.Bracings;
            BundleName = panel.BundleName;
            BundleRow = panel.BundleRow;
            Category = panel.Category;
            CoordXStart = panel.CoordXStart;
            CoordXStop = panel.CoordXStop;
            CoordYStart = panel.CoordYStart;
            CoordYStop = panel.CoordYStop;
            CoordZStart = panel.CoordZStart;
            CoordZStop = panel.CoordZStop;
            CrippleLocations = panel.CrippleLocations;
            DoorHeaders = panel.DoorHeaders;
            FirstStudCenterLine = panel.FirstStudCenterLine;
            FirstStudFace = panel.FirstStudFace;
            IsRaked = panel.IsRaked;
            JackLocations = panel.JackLocations;
            Junctions = panel.Junctions;
            LeftEdgeHoldBack = panel.LeftEdgeHoldBack;
            LeftRoughOpeningEdges = panel.LeftRoughOpeningEdges;
            LeftVerticalStart = panel.LeftVerticalStart;
            LevelID = panel.LevelID;
            LoadBearing = panel.LoadBearing;
            MaterialStockLengths = panel.MaterialStockLengths;
            onSpacing = panel.onSpacing;
            PanelHeight = panel.PanelHeight;
            PanelID = panel.PanelID;
            PanelLabel = panel.PanelLabel;
            PanelLength = panel.PanelLength;
            PanelThickness = panel.PanelThickness;
            ProductionNote = panel.ProductionNote;
            RightEdgeHoldBack = panel.RightEdgeHoldBack;
            RightRoughOpeningEdges = panel.RightRoughOpeningEdges;
            RightVerticalEnd = panel.RightVerticalEnd;
            RoughOpenings = panel.RoughOpenings;
            SheetZones = panel.SheetZones;
            StudHeight = panel.StudHeight;
            StudSpacing = panel.StudSpacing;
            SubAssemblies = panel.SubAssemblies;
            TopEdgeHoldBack = panel.TopEdgeHoldBack;
            StructureNailLines = panel.StructureNailLines;
            // The source panel has no such containers, so fresh empty ones are made here rather
            // than copied.
            ContainedPanels = new Dictionary<string, PanelObj>();
            InternalPanels = new List<PanelObj>();
            OverallPanelLength = panel.OverallPanelLength;
            LeftPlateOverhang = panel.LeftPlateOverhang;
            RightPlateOverhang = panel.RightPlateOverhang;
            TopBlockXEnd = panel.TopBlockXEnd;
            bottomBlockXEnd = panel.bottomBlockXEnd;
            TopBlockXStart = panel.TopBlockXStart;
            bottomBlockXStart = panel.bottomBlockXStart;
            TopBlockLength = panel.TopBlockLength;
            bottomBlockLength = panel.bottomBlockLength;
            bottomBlockYStart = panel.bottomBlockYStart;
            TopBlockYStart = panel.TopBlockYStart;
            headerCrippleLocations = panel.headerCrippleLocations;
            fillerCrippleLocations = panel.fillerCrippleLocations;
            kingStudsLocations = panel.kingStudsLocations;
        }
    }

}
