using System;
using System.Linq;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The properties of a fill-gap run, which no part declares (written from the fill-gap entity of
    /// part 004): the side the run starts from and whether it is set back one full spacing. A copy
    /// has its own values.
    /// </summary>
    [Serializable]
    public partial class FillGapsProperties
    {
        /// <summary>
        /// The side of the gap the run starts from.
        /// </summary>
        public enum Direction
        {
            AboveRight,
            BelowLeft
        }

        /// <summary>
        /// The line of a gable or first truss its offset is measured to: the truss's build line, its
        /// fill line, or its centre.
        /// </summary>
        public enum OffsetLine
        {
            TrussCenterLine,
            TrussBuildLine,
            TrussFillLine
        }

        /// <summary>
        /// The edge of the gap a gable or first truss is placed from.
        /// </summary>
        public enum ReferenceEdge
        {
            OutsideEdge,
            InsideEdge,
            BrickEdge,
            GablePlane
        }

        /// <summary>
        /// Where the odd space of a run goes: at its end, at its centre, or split between start and end.
        /// </summary>
        public enum OddSpacingLocation
        {
            End,
            Center,
            StartAndEnd,
        }

        /// <summary>
        /// How a run is spaced: at the desired spacing, or evenly with the count rounded down or up.
        /// </summary>
        public enum SpacingMethod
        {
            FixedSpacing,
            EqualSpacingRoundDown,
            EqualSpacingRoundUp,
        }

        /// <summary>
        /// The kinds of member at a gap's sides; the side whose kind stands first in the priority list
        /// starts the run.
        /// </summary>
        public enum PriorityItem : short
        {
            Girder,
            Gable,
            Northlight,
            CommonTruss,
            NonTruss
        }

        public FillGapsProperties()
        {
            PriorityList = Enum.GetValues(typeof(PriorityItem)).Cast<short>().ToArray();
            DetailTrussGapData = new DetailTrussGapData();
        }

        public FillGapsProperties(FillGapsProperties source)
        {
            RunDirection = source.RunDirection;
            SetbackOneFullSpacing = source.SetbackOneFullSpacing;
            ActualTrussSpacing = source.ActualTrussSpacing;
            DesiredTrussSpacing = source.DesiredTrussSpacing;
            SpacingMethodType = source.SpacingMethodType;
            OddSpacingLocationType = source.OddSpacingLocationType;
            TopProfileMethod = source.TopProfileMethod;
            BottomProfileMethod = source.BottomProfileMethod;
            DesiredTrussShapeType = source.DesiredTrussShapeType;
            ShowShapeTrussType = source.ShowShapeTrussType;
            DetailTrussGapData = new DetailTrussGapData(source.DetailTrussGapData);
            SpecifyLocationForFirstTruss = source.SpecifyLocationForFirstTruss;
            FirstTrussOffset = source.FirstTrussOffset;
            FirstTrussOffsetLine = source.FirstTrussOffsetLine;
            FirstTrussPly = source.FirstTrussPly;
            FirstTrussReferenceEdge = source.FirstTrussReferenceEdge;
            PlaceGableTruss = source.PlaceGableTruss;
            StructuralGable = source.StructuralGable;
            IncludeEndOfRunGableTruss = source.IncludeEndOfRunGableTruss;
            GableOffsetLine = source.GableOffsetLine;
            GableTrussOffset = source.GableTrussOffset;
            GableTrussBottomChordOffset = source.GableTrussBottomChordOffset;
            GableTrussReferenceEdge = source.GableTrussReferenceEdge;
            MaintainConsistentGapProfile = source.MaintainConsistentGapProfile;
            UseAlternateProfile = source.UseAlternateProfile;
            UseReversedPlanes = source.UseReversedPlanes;
            PriorityList = (short[])source.PriorityList.Clone();
        }

        /// <summary>
        /// The spacing asked for, and the spacing the run was made at.
        /// </summary>
        public float DesiredTrussSpacing { get; set; }

        public float ActualTrussSpacing { get; set; }

        public SpacingMethod SpacingMethodType { get; set; }

        public OddSpacingLocation OddSpacingLocationType { get; set; }

        /// <summary>
        /// How the run's trusses take their top and bottom chord profiles.
        /// </summary>
        public TopChordAutoProfile TopProfileMethod { get; set; }

        public BottomChordAutoProfile BottomProfileMethod { get; set; }

        /// <summary>
        /// The shape the run's trusses are asked to take, and whether the grid offers it.
        /// </summary>
        public ShapeClass DesiredTrussShapeType { get; set; }

        public bool ShowShapeTrussType { get; set; }

        /// <summary>
        /// The detail truss settings of the run (flat roof detail trusses).
        /// </summary>
        public DetailTrussGapData DetailTrussGapData { get; set; }

        /// <summary>
        /// The first truss: whether it is placed at a location of its own, its offset from the edge and
        /// the line the offset is measured to, its plies and the edge it is placed from.
        /// </summary>
        public bool SpecifyLocationForFirstTruss { get; set; }

        public float FirstTrussOffset { get; set; }

        public OffsetLine FirstTrussOffsetLine { get; set; }

        public int FirstTrussPly { get; set; } = 1;

        public ReferenceEdge FirstTrussReferenceEdge { get; set; }

        /// <summary>
        /// The gable truss: whether one is placed (and at the end of the run too), whether it is
        /// structural, its offset and the line it is measured to, its bottom chord offset and its edge.
        /// </summary>
        public bool PlaceGableTruss { get; set; }

        public bool StructuralGable { get; set; }

        public bool IncludeEndOfRunGableTruss { get; set; }

        public OffsetLine GableOffsetLine { get; set; }

        public float GableTrussOffset { get; set; }

        public float GableTrussBottomChordOffset { get; set; }

        public ReferenceEdge GableTrussReferenceEdge { get; set; }

        /// <summary>
        /// Whether the run keeps one profile across the gap, takes the alternate profile, or the planes
        /// reversed.
        /// </summary>
        public bool MaintainConsistentGapProfile { get; set; }

        public bool UseAlternateProfile { get; set; }

        public bool UseReversedPlanes { get; set; }

        /// <summary>
        /// The kinds of member in their order of priority (values of <see cref="PriorityItem"/>).
        /// </summary>
        public short[] PriorityList { get; set; }

        public Direction RunDirection { get; set; }

        public bool SetbackOneFullSpacing { get; set; }
    }
}
