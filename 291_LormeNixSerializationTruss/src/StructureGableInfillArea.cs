/*
 * Specifies how a gable infill area is filled. It holds a boundary as points and switches for
 * studs, let-in members and diagonals. It also covers stud spacing methods, orientation, start
 * heights and offsets, minimum stud length, infill method, partial gable style, let-in member
 * material, attic room handling and a cladding weight. All twenty-eight properties are nullable
 * and only stored; the full constructor assigns them in declared order, and nothing here checks
 * the boundary's shape or that spacings are positive.
 */
#nullable enable
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class StructureGableInfillArea
    {
        public List<Point2D>? Boundary { get; set; }
        public bool? IncludeStuds { get; set; }
        public bool? IncludeLetInMembers { get; set; }
        public bool? IncludeDiagonals { get; set; }
        /// <summary>
        /// DiagonalSpacing is an int?, unlike the float stud spacings, so it cannot hold a
        /// fractional value.
        /// </summary>
        public int? DiagonalSpacing { get; set; }
        public bool? MaintainWebbing { get; set; }
        public SpacingMethod? SpacingMethod { get; set; }
        public HorizontalStudSpacingMethod? HorizontalStudSpacingMethod { get; set; }
        public InfillStudOrientation? StudOrientation { get; set; }
        /// <summary>
        /// The horizontal stud start and end heights are stored apart, with no check that the start
        /// lies below the end.
        /// </summary>
        public float? HorizontalStudStartHeight { get; set; }
        public float? HorizontalStudEndHeight { get; set; }
        public float? LeftStudStart { get; set; }
        public float? RightStudStart { get; set; }
        /// <summary>
        /// SpecifiedStart and MeasureSpecifiedStartFromLeft are separate values, so a start may be
        /// present while the side flag is null.
        /// </summary>
        public float? SpecifiedStart { get; set; }
        public bool? MeasureSpecifiedStartFromLeft { get; set; }
        public bool? ContinuousKingStud { get; set; }
        public float? VerticalStudSpacing { get; set; }
        public float? HorizontalStudSpacing { get; set; }
        public bool? StructuralVerticals { get; set; }
        public bool? StructuralHorizontals { get; set; }
        public float? MinimumStudLength { get; set; }
        /// <summary>
        /// InfillMethed is used as spelled, both here and in the constructor parameter
        /// infillMethed.
        /// </summary>
        public InfillMethod? InfillMethed { get; set; }
        public InfillPartialGableStyle? PartialGableStyle { get; set; }
        public float? LetInMemberOffset { get; set; }
        /// <summary>
        /// DefineMemberMaterial and LetInMemberMaterial are independent, so a material may be
        /// stored while the flag is false or null.
        /// </summary>
        public bool? DefineMemberMaterial { get; set; }
        public Material? LetInMemberMaterial { get; set; }
        public bool? RespectAtticRoom { get; set; }
        public float? CladdingWeight { get; set; }

        public StructureGableInfillArea()
        {
        }

        /// <summary>
        /// Twenty-eight positional parameters with long runs of bool? and float? mean swapped
        /// arguments compile unnoticed; the boundary list is stored by reference.
        /// </summary>
        public StructureGableInfillArea(
            List<Point2D>? boundary,
            bool? includeStuds,
            bool? includeLetInMembers,
            bool? includeDiagonals,
            int? diagonalSpacing,
            bool? maintainWebbing,
            SpacingMethod? spacingMethod,
            HorizontalStudSpacingMethod? horizontalStudSpacingMethod,
            InfillStudOrientation? studOrientation,
            float? horizontalStudStartHeight,
            float? horizontalStudEndHeight,
            float? leftStudStart,
            float? rightStudStart,
            float? specifiedStart,
            bool? measureSpecifiedStartFromLeft,
            bool? continuousKingStud,
            float? verticalStudSpacing,
            float? horizontalStudSpacing,
            bool? structuralVerticals,
            bool? structuralHorizontals,
            float? minimumStudLength,
            InfillMethod? infillMethed,
            InfillPartialGableStyle? partialGableStyle,
            float? letInMemberOffset,
            bool? defineMemberMaterial,
            Material? letInMemberMaterial,
            bool? respectAtticRoom,
            float? claddingWeight)
        {
            Boundary = boundary;
            IncludeStuds = includeStuds;
            IncludeLetInMembers = includeLetInMembers;
            IncludeDiagonals = includeDiagonals;
            DiagonalSpacing = diagonalSpacing;
            MaintainWebbing = maintainWebbing;
            SpacingMethod = spacingMethod;
            HorizontalStudSpacingMethod = horizontalStudSpacingMethod;
            StudOrientation = studOrientation;
            HorizontalStudStartHeight = horizontalStudStartHeight;
            HorizontalStudEndHeight = horizontalStudEndHeight;
            LeftStudStart = leftStudStart;
            RightStudStart = rightStudStart;
            SpecifiedStart = specifiedStart;
            MeasureSpecifiedStartFromLeft = measureSpecifiedStartFromLeft;
            ContinuousKingStud = continuousKingStud;
            VerticalStudSpacing = verticalStudSpacing;
            HorizontalStudSpacing = horizontalStudSpacing;
            StructuralVerticals = structuralVerticals;
            StructuralHorizontals = structuralHorizontals;
            MinimumStudLength = minimumStudLength;
            InfillMethed = infillMethed;
            PartialGableStyle = partialGableStyle;
            LetInMemberOffset = letInMemberOffset;
            DefineMemberMaterial = defineMemberMaterial;
            LetInMemberMaterial = letInMemberMaterial;
            RespectAtticRoom = respectAtticRoom;
            CladdingWeight = claddingWeight;
        }
    }
}
