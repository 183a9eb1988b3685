/*
 * Holds the geometry of one end cut on a wood member: the face it is on, miter and bevel values
 * with their offsets, cross cuts and lengths, and an outline.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class CutDTO
    {
        public FaceType CutEnd { get; set; }
        public float Miter { get; set; }
        public float MiterOffset { get; set; }
        public float MiterCrossCut { get; set; }
        public float MiterLength { get; set; }
        public float Bevel { get; set; }
        public float BevelOffset { get; set; }
        public float BevelCrossCut { get; set; }
        public float BevelLength { get; set; }
        public float OffsetLocation { get; set; }
        /// <summary>
        /// Starts empty, so a cut with no outline has zero points rather than null.
        /// </summary>
        public List<PointF> Points { get; set; } = new List<PointF>();
    }
}
