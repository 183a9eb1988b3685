/*
 * Describes an obstruction feature on an assembly: its type, shape and sizes, an optional outline
 * polygon, courtesy cut settings, and where it sits relative to an intersecting member, a layer
 * and a center point. Clone hands off to the copy constructor, which copies scalar and string
 * values directly and rebuilds the two geometry properties so the copy shares no point objects
 * with the source.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [System.Serializable]
    public class OutputAssemblyObstructionRecord : IOutputAssemblyObstructionRecord
    {
        #region Construction
        /// <summary>
        /// Leaves Polygon, CenterPoint and Label null and all numeric values at their default of
        /// zero.
        /// </summary>
        public OutputAssemblyObstructionRecord() { }
        public OutputAssemblyObstructionRecord(OutputAssemblyObstructionRecord assemblyObstructionRecord)
        {
            ObstructionType = assemblyObstructionRecord.ObstructionType;
            Shape = assemblyObstructionRecord.Shape;
            Label = assemblyObstructionRecord.Label;
            // Each point is rebuilt with new Point2 and the result is stored as a List, so the
            // source sequence is enumerated once, here, whatever collection type it was; a null
            // polygon stays null and an empty one gives an empty list.
            Polygon = assemblyObstructionRecord.Polygon?.Select(p => new Point2(p)).ToList();
            IsLiftingPoint = assemblyObstructionRecord.IsLiftingPoint;
            Function = assemblyObstructionRecord.Function;
            ShapeWidth = assemblyObstructionRecord.ShapeWidth;
            ShapeHeight = assemblyObstructionRecord.ShapeHeight;
            ShapeThickness = assemblyObstructionRecord.ShapeThickness;
            CourtesyCutType = assemblyObstructionRecord.CourtesyCutType;
            CourtesyCutOffset = assemblyObstructionRecord.CourtesyCutOffset;
            Id = assemblyObstructionRecord.Id;
            MatchingId = assemblyObstructionRecord.MatchingId;
            IntersectingMemberRecordId = assemblyObstructionRecord.IntersectingMemberRecordId;
            IntersectingMemberInternalName = assemblyObstructionRecord.IntersectingMemberInternalName;
            Radius = assemblyObstructionRecord.Radius;
            // Builds a fresh Point3 when a center point is present; null is kept as null.
            CenterPoint = assemblyObstructionRecord.CenterPoint == null ? null : new Point3(assemblyObstructionRecord.CenterPoint);
            AssemblyLayerIndex = assemblyObstructionRecord.AssemblyLayerIndex;
            IsEnclosed = assemblyObstructionRecord.IsEnclosed;
            AssemblyPositionAngle = assemblyObstructionRecord.AssemblyPositionAngle;
        }
        #endregion

        #region IOutputAssemblyObstructionRecord Driver Implementation

        public ObstructionType ObstructionType { get; set; }

        public ObstructionShape Shape { get; set; }

        public string Label { get; set; }

        public IEnumerable<Point2> Polygon { get; set; }

        public bool IsLiftingPoint { get; set; }

        public ObstructionFunction Function { get; set; }

        public float ShapeWidth { get; set; }

        public float ShapeHeight { get; set; }

        public float ShapeThickness { get; set; }

        public int CourtesyCutType { get; set; }

        public float CourtesyCutOffset { get; set; }

        #endregion
        #region IOutputAssemblyFeature Driver Implementation

        public long Id { get; set; }

        public int MatchingId { get; set; }

        public long IntersectingMemberRecordId { get; set; }

        public string IntersectingMemberInternalName { get; set; }

        public float Radius { get; set; }

        public Point3 CenterPoint { get; set; }

        public bool IsEnclosed { get; set; }

        public int AssemblyLayerIndex { get; set; }

        public float AssemblyPositionAngle { get; set; }

        /// <summary>
        /// Returns the copy as an IOutputAssemblyFeature, which is the element type the assembly
        /// record clones in its feature list.
        /// </summary>
        public IOutputAssemblyFeature Clone()
        {
            return new OutputAssemblyObstructionRecord( this );
        }
               
    }

    #endregion

}
