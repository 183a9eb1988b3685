using System;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    // What part 088's auto-frame asks of the trusses' utilities: the job's truss material selection
    // and the lines of a truss's two faces.
    public static partial class TrussUtilities
    {
        /// <summary>
        /// The job's truss material selection (the settings its display properties hold); null when the
        /// job gives none.
        /// </summary>
        public static TrussMaterialSelectionProperties GetTrussMaterialSelectionProperties(IJob job)
        {
            DisplayTrussMaterialSelectionProperties display = job == null ? null : job.CreatePropertiesType<DisplayTrussMaterialSelectionProperties>();
            return display == null ? null : display.ContainedProperties;
        }

        /// <summary>
        /// The lines of a truss's two faces and its centre line, from its reference line, the side of it
        /// the truss is justified to (the faces as part 088's fill-gap takes them: right justified, the
        /// other face the width away on the line's right; left justified, on its left; else the two
        /// faces half the width either side) and its width. belowLeft is the face below the other (left
        /// of it when the truss runs upright), aboveRight the other.
        /// </summary>
        public static void GetTrussLines(LineEq referenceLine, TrussEdge justification, float width, out LineEq belowLeft, out LineEq aboveRight, out LineEq centerLine)
        {
            LineEq side1;
            LineEq side2;
            switch (justification)
            {
                case TrussEdge.Right:
                    side1 = referenceLine.ParallelDis(-width);
                    side2 = new LineEq(referenceLine);
                    centerLine = referenceLine.ParallelDis(-width / 2f);
                    break;
                case TrussEdge.Left:
                    side1 = referenceLine.ParallelDis(width);
                    side2 = new LineEq(referenceLine);
                    centerLine = referenceLine.ParallelDis(width / 2f);
                    break;
                default:
                    side1 = referenceLine.ParallelDis(width / 2f);
                    side2 = referenceLine.ParallelDis(-width / 2f);
                    centerLine = new LineEq(referenceLine);
                    break;
            }
            if (Height(side1) <= Height(side2))
            {
                belowLeft = side1;
                aboveRight = side2;
            }
            else
            {
                belowLeft = side2;
                aboveRight = side1;
            }
        }

        /// <summary>
        /// Where a line stands among lines parallel to it: its height at x = 0, or, when it runs nearer
        /// upright than level, how far right it is at y = 0.
        /// </summary>
        private static float Height(LineEq line)
        {
            if (Math.Abs(line.B) >= Math.Abs(line.A))
                return -line.C / line.B;
            return -line.C / line.A;
        }
    }
}
