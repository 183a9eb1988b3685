using System;
using System.Reflection;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A zone's layout details read by part 204's sheet zones: courtesy and safety cuts, the gap
    /// between its sheets, the smallest sheet it keeps and the nailing a sheet needs, whether it
    /// is rebated into the framing, staggering of its second layer, its fasteners and its bracing
    /// assembly. A new zone keeps whole sheets (no smallest size or nailing length set), lays its
    /// sheets edge to edge and cuts 2 in. round (2 x 4 in. rectangular) courtesy cuts when a
    /// courtesy cut is chosen.
    /// </summary>
    public partial class SheetZoneProperties
    {
        /// <summary>The diameter of a round courtesy cut.</summary>
        public float CourtesyCutDiameter { get; private set; } = 2f * Units.TolInchToInternal;

        /// <summary>The width (along the wall) of a rectangular or safety courtesy cut.</summary>
        public float CourtesyCutWidthSize { get; private set; } = 2f * Units.TolInchToInternal;

        /// <summary>The length (up the wall) of a rectangular or safety courtesy cut.</summary>
        public float CourtesyCutLengthSize { get; private set; } = 4f * Units.TolInchToInternal;

        /// <summary>How far a courtesy cut's corner points are pulled in from the opening's corners.</summary>
        public float CourtesyCutOffset { get; private set; }

        /// <summary>The height above the opening's bottom up to which a safety cut is left in the sheet.</summary>
        public float SafetyCutBottomHeight { get; private set; }

        /// <summary>The gap left between two sheets of the zone.</summary>
        public float GapBetweenSheets { get; private set; }

        /// <summary>A sheet narrower than this is merged with its neighbour.</summary>
        public float MinSheetDimension { get; private set; }

        /// <summary>The least length of framing a sheet must be nailed to.</summary>
        public float MinNailedSheetLength { get; private set; }

        /// <summary>The least share of a sheet's size its longest support must run.</summary>
        public float MinNailedLengthRatio { get; private set; }

        /// <summary>True when the zone's sheets sit in a rebate of the framing, so they add no thickness to the wall's face.</summary>
        public bool IsZoneRebated { get; private set; }

        /// <summary>True when the seams of the secondary layer are staggered from the primary layer's.</summary>
        public bool StaggerLayers { get; private set; }

        /// <summary>True when the zone's fasteners ship loose rather than driven in the shop.</summary>
        public bool LooseFasteners { get; private set; }

        /// <summary>The fastener of the primary layer (when SpecifyFasteners is set).</summary>
        public NonDesignMaterialSelection FastenerPrimary { get; private set; }

        /// <summary>The bracing assembly a bracing zone is built to (null for other zones).</summary>
        public SheetBracingAssemblyProperties SheetBracingAssemblyProps { get; private set; }

        private void CopyLayoutFrom(SheetZoneProperties source)
        {
            CourtesyCutDiameter = source.CourtesyCutDiameter;
            CourtesyCutWidthSize = source.CourtesyCutWidthSize;
            CourtesyCutLengthSize = source.CourtesyCutLengthSize;
            CourtesyCutOffset = source.CourtesyCutOffset;
            SafetyCutBottomHeight = source.SafetyCutBottomHeight;
            GapBetweenSheets = source.GapBetweenSheets;
            MinSheetDimension = source.MinSheetDimension;
            MinNailedSheetLength = source.MinNailedSheetLength;
            MinNailedLengthRatio = source.MinNailedLengthRatio;
            IsZoneRebated = source.IsZoneRebated;
            StaggerLayers = source.StaggerLayers;
            LooseFasteners = source.LooseFasteners;
            FastenerPrimary = source.FastenerPrimary;
            SheetBracingAssemblyProps = source.SheetBracingAssemblyProps;
        }

        /// <summary>
        /// True when two zones are laid alike (so two drawn zones side by side can be joined):
        /// every setting the same but whether the wall laid the zone, the user changed it or it
        /// is deleted.
        /// </summary>
        public bool SameContents(SheetZoneProperties other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            foreach (PropertyInfo property in typeof(SheetZoneProperties).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.Name == nameof(SystemGenerated) || property.Name == nameof(UserModified) || property.Name == nameof(IsDeleted)
                    || property.GetIndexParameters().Length > 0)
                    continue;
                if (!Equals(property.GetValue(this), property.GetValue(other)))
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The bracing assembly a bracing sheet zone is built to: its name, sheathing, bracing
    /// capacity per length against wind, the shortest panel that counts, and how its plates are
    /// fastened (as the bracing check report lists them).
    /// </summary>
    [Serializable]
    public class SheetBracingAssemblyProperties
    {
        public string AssemblyName { get; set; }

        public NonDesignMaterialSelection Primary_SheathingMaterial { get; set; }

        /// <summary>The bracing resistance a unit length of full-height panel gives against wind.</summary>
        public float BracingCapacity_Wind { get; set; }

        /// <summary>A zone whose panels total less than this length gives no resistance.</summary>
        public float MinimumPanelLength { get; set; }

        public string BottomPlate_FoundationWall { get; set; }

        public string BottomPlate_ConnectionToNonParallelMembers { get; set; }

        public string BottomPlate_ConnectionToParallelMembers { get; set; }

        public string TopPlate_ConnectionToNonParallelMembers { get; set; }

        public string TopPlate_ConnectionToParallelMembers { get; set; }
    }

    public sealed partial class AutoSheetZoneProperties
    {
        /// <summary>True once the user has typed the wall's sheathing thickness (CommonWallProperties.SheathingThickness).</summary>
        public bool SheathingThicknessUserDefined { get; private set; }

        /// <summary>
        /// Whether the wall's face is measured with the sheathing thickness of its settings: when
        /// the user typed it, or when the wall lays no sheets itself and holds none the user drew,
        /// so no zone gives a thickness.
        /// </summary>
        public bool HasUserDefinedSheathingThickness(bool containsUserDefinedSheetZones)
        {
            return SheathingThicknessUserDefined || (!AutoSheathingActive && !containsUserDefinedSheetZones);
        }
    }
}
