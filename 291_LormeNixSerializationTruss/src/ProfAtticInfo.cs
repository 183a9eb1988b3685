/*
 * Describes an attic within a profile: a bounding Rect2D, per-segment ProfSegmentInfo entries,
 * per-segment point lists in ProfAtticSegPoints, placement enums, and nullable measurements for
 * floor depth, material thickness and room size. The lists and the rectangle are held by reference
 * and every other member is nullable, so an instance made by the parameterless constructor has all
 * fourteen members null.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class ProfAtticInfo
    {
        /// <summary>
        /// When built with arguments, a Rect2D takes its values in top, bottom, left, right order.
        /// </summary>
        public Rect2D AtticRECT { get; set; }
        public List<ProfSegmentInfo> AtticProfSegments { get; set; }
        /// <summary>
        /// Kept apart from AtticProfSegments, and nothing here keeps the two lists the same length
        /// or in step; each ProfAtticSegPoints carries its own ISegment value.
        /// </summary>
        public List<ProfAtticSegPoints> AtticProfSegPoints { get; set; }
        public FromDirectionEnum? FromDirection { get; set; }
        public AtticMeasureToEnum? MeasureTo { get; set; }
        public float? FLocation { get; set; }
        public float? CollarTieButtCut { get; set; }
        public AtticFloorTypeEnum? FloorType { get; set; }
        public float? FFloorTrussDepth { get; set; }
        public float? FDiffMaterialThickness { get; set; }
        public Guid? MaterialID { get; set; }
        public float? FRoomHeight { get; set; }
        public float? FRoomWidth { get; set; }
        public string Scheme { get; set; }
        public ProfAtticInfo()
        {
        }

        /// <summary>
        /// Fourteen positional parameters in property order. The float? run from fFloorTrussDepth
        /// to fRoomWidth, broken only by materialID, can be transposed without a compile error, and
        /// so can fLocation and collarTieButtCut.
        /// </summary>
        public ProfAtticInfo(Rect2D atticRECT, List<ProfSegmentInfo> atticProfSegments, List<ProfAtticSegPoints> atticProfSegPoints, FromDirectionEnum? fromDirection, AtticMeasureToEnum? measureTo, float? fLocation, float? collarTieButtCut, AtticFloorTypeEnum? floorType, float? fFloorTrussDepth, float? fDiffMaterialThickness, Guid? materialID, float? fRoomHeight, float? fRoomWidth, string scheme)
        {
            this.AtticRECT = atticRECT;
            this.AtticProfSegments = atticProfSegments;
            this.AtticProfSegPoints = atticProfSegPoints;
            this.FromDirection = fromDirection;
            this.MeasureTo = measureTo;
            this.FLocation = fLocation;
            this.CollarTieButtCut = collarTieButtCut;
            this.FloorType = floorType;
            this.FFloorTrussDepth = fFloorTrussDepth;
            this.FDiffMaterialThickness = fDiffMaterialThickness;
            this.MaterialID = materialID;
            this.FRoomHeight = fRoomHeight;
            this.FRoomWidth = fRoomWidth;
            this.Scheme = scheme;
        }
    }
}
