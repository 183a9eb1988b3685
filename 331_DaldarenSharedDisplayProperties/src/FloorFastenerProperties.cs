using System;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;
using static Daldaren.Shared.Units;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a floor's decking is fastened to its members (a floor container's settings, read by its
    /// floor panels and their exports, parts 021, 058, 170, 171 and 185): whether the fasteners are
    /// worked out at all, the fastener, the spacing along the members in the field, at the edges
    /// and in the end zones, how far the nails keep from the decking's edges and the members' ends,
    /// and how the nails are laid out. Distances are in internal units.
    /// </summary>
    [Serializable]
    public class FloorFastenerProperties : PropertiesBase
    {
        public FloorFastenerProperties()
        {
            InitializeDefaultValues();
        }

        public FloorFastenerProperties(FloorFastenerProperties source)
        {
            if (source == null)
            {
                InitializeDefaultValues();
                return;
            }
            EnableFastenerCalculation = source.EnableFastenerCalculation;
            Material = source.Material;
            FieldSpacing = source.FieldSpacing;
            EdgeSpacing = source.EdgeSpacing;
            DistanceFromTGEdge = source.DistanceFromTGEdge;
            DistanceFromSquareEdge = source.DistanceFromSquareEdge;
            DistanceFromMemberEnd = source.DistanceFromMemberEnd;
            DistanceFromMemberEndInEndZone = source.DistanceFromMemberEndInEndZone;
            EndZoneFastenerSpacing = source.EndZoneFastenerSpacing;
            ProvideNailingForBlocking = source.ProvideNailingForBlocking;
            CombineDecking = source.CombineDecking;
        }

        /// <summary>Whether the panels' fasteners (nail lines, counts) are worked out.</summary>
        public bool EnableFastenerCalculation { get; set; }

        /// <summary>The fastener (its material selection); none until one is chosen.</summary>
        public MaterialSelectionBase Material { get; set; }

        /// <summary>The spacing of the nails along a member in the decking's field.</summary>
        public float FieldSpacing { get; set; }

        /// <summary>The spacing of the nails along a member under a decking sheet's edge.</summary>
        public float EdgeSpacing { get; set; }

        /// <summary>How far the nails keep from a tongue-and-groove edge of a sheet.</summary>
        public float DistanceFromTGEdge { get; set; }

        /// <summary>How far the nails keep from a square edge of a sheet.</summary>
        public float DistanceFromSquareEdge { get; set; }

        /// <summary>How far the first nail keeps from a member's end.</summary>
        public float DistanceFromMemberEnd { get; set; }

        /// <summary>How far the first nail keeps from a member's end within an end zone.</summary>
        public float DistanceFromMemberEndInEndZone { get; set; }

        /// <summary>The spacing of the nails along a member within an end zone.</summary>
        public float EndZoneFastenerSpacing { get; set; }

        /// <summary>Whether the blocking between the members is nailed too.</summary>
        public bool ProvideNailingForBlocking { get; set; }

        /// <summary>
        /// How the nails are laid out: sheet by sheet, or with the decking combined into one piece
        /// over the panel's extent.
        /// </summary>
        public NailPlacementMethod CombineDecking { get; set; }

        /// <summary>
        /// Fasteners worked out, 6 in apart in the field and at the edges and end zones, kept 3/8 in
        /// from the sheets' edges and 2 in from the members' ends, sheet by sheet, blocking not nailed.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            var units = UnitsFactory.DefaultInstance;
            EnableFastenerCalculation = true;
            Material = null;
            FieldSpacing = units.DistanceToInternal(6f, LengthUnits.Inches);
            EdgeSpacing = units.DistanceToInternal(6f, LengthUnits.Inches);
            DistanceFromTGEdge = units.DistanceToInternal(0.375f, LengthUnits.Inches);
            DistanceFromSquareEdge = units.DistanceToInternal(0.375f, LengthUnits.Inches);
            DistanceFromMemberEnd = units.DistanceToInternal(2f, LengthUnits.Inches);
            DistanceFromMemberEndInEndZone = units.DistanceToInternal(2f, LengthUnits.Inches);
            EndZoneFastenerSpacing = units.DistanceToInternal(6f, LengthUnits.Inches);
            ProvideNailingForBlocking = false;
            CombineDecking = NailPlacementMethod.DeckToDeck;
        }
    }
}
