/*
 * Converts a taper cut on a member into a BTL taper-cut processing. The constructor works out
 * where the cut starts along the beam and the two face inclinations. It uses the member width, the
 * remaining depth, the taper width and the sign of the assembly angle. Only one face is inclined
 * for each cut; the other keeps its default of 0 or π. GetProcess then writes the stored values,
 * along with depth and thickness, as parameters P01 to P15.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.Production.Output.BTL;

using HelperTolerance = LormeNix.ProductionShared.Geometry.Tolerance;
using System;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output.d2mBTL
{
    public class BTLTaperCut
    {
        private double _distanceFromBeamStart;
        private double _inclinationBetweenFace1AndSide;
        private double _inclinationBetweenFace2AndSide;
        private double _depth;
        private double _thickness;

        public BTLTaperCut(IOutputTaperCut taperCut, IOutputMemberRecord memberRecord)
        {
            double angleBetweenFace1AndSide = 0;
            double angleBetweenFace2AndSide = Math.PI;

            // Amount removed across the member. Example: width 200 and DepthRemaining 120 give 80.
            double taperRemaining = memberRecord.Width - taperCut.DepthRemaining;
            // Width / taperRemaining must lie within [−1, 1] for Acos to give a number. With Width
            // 40, 40 / 80 = 0.5, so alpha = π/3 ≈ 1.047.
            double alpha = Math.Acos(taperCut.Width / taperRemaining);

            // A positive angle tilts face 2 to π/2 + alpha (150° in the example) and moves the
            // start back by 80 · sin(π/3) ≈ 69.3. A zero or negative angle tilts face 1 to π/2 −
            // alpha (30°) and moves the start forward by the same amount.
            if (NumericComparisonHelper.IsGreaterThan(memberRecord.AssemblyPositionAngle, 0, (double)HelperTolerance.Angle))
            {
                angleBetweenFace2AndSide = Math.PI / 2 + alpha;
                _distanceFromBeamStart = taperCut.Location - (taperRemaining * Math.Sin(alpha));
            }
            else
            {
                angleBetweenFace1AndSide = Math.PI / 2 - alpha;
                _distanceFromBeamStart = taperCut.Location + (taperRemaining * Math.Sin(alpha));
            }

            _inclinationBetweenFace1AndSide = RadianAngle.FromDouble(angleBetweenFace1AndSide).InDegrees.Value;
            _inclinationBetweenFace2AndSide = RadianAngle.FromDouble(angleBetweenFace2AndSide).InDegrees.Value;
            // Stores the taper Width as the depth, not the removed amount computed above.
            _depth = taperCut.Width;
            _thickness = memberRecord.Thickness;
        }

        /// <summary>
        /// Uses the same parameter layout as the birdsmouth processing, under the TaperCut key, and
        /// P11 and P12 again repeat the depth.
        /// </summary>
        public BTLProcessing GetProcess(BTLHelpers helper, int scaleUnit)
        {
            BTLProcessing aBTLProcess = new BTLProcessing(3, BTLKey.TaperCut, BTLReferenceSide.RS1, "");
            aBTLProcess.AddDoubleProcessParameter("P01", _distanceFromBeamStart, helper.ScaleNumber(_distanceFromBeamStart, scaleUnit));
            aBTLProcess.AddProcessParameter("P02", "00000000");
            aBTLProcess.AddProcessParameter("P06", "00000900");
            aBTLProcess.AddDoubleProcessParameter("P07", _inclinationBetweenFace1AndSide, helper.ScaleAngle(_inclinationBetweenFace1AndSide, scaleUnit));
            aBTLProcess.AddDoubleProcessParameter("P08", _inclinationBetweenFace2AndSide, helper.ScaleAngle(_inclinationBetweenFace2AndSide, scaleUnit));
            aBTLProcess.AddProcessParameter("P09", "00000000");
            aBTLProcess.AddProcessParameter("P10", "00000000");
            aBTLProcess.AddDoubleProcessParameter("P11", _depth, helper.ScaleNumber(_depth, scaleUnit));
            aBTLProcess.AddDoubleProcessParameter("P12", _depth, helper.ScaleNumber(_depth, scaleUnit));
            aBTLProcess.AddDoubleProcessParameter("P13", _thickness, helper.ScaleNumber(_thickness, scaleUnit));
            aBTLProcess.AddProcessParameter("P14", "00000000");
            aBTLProcess.AddProcessParameter("P15", "00000000");
            return aBTLProcess;
        }
    }
}
