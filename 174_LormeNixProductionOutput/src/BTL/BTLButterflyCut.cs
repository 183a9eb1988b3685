/*
 * Turns a butterfly cut on a member into the parameters of a BTL butterfly-cut processing. The
 * constructor works out a start distance and two face inclinations from the member width, the
 * remaining depth and the cut width, and stores them with the depth and thickness. GetProcess
 * scales these stored values and writes them next to fixed parameter strings, so it can be called
 * more than once.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using System;

namespace LormeNix.Production.Output.BTL
{
    public class BTLButterflyCut
    {
        private double _distanceFromBeamStart;
        private double _inclinationBetweenFace1AndSide;
        private double _inclinationBetweenFace2AndSide;
        private double _depth;
        private double _thickness;

        public BTLButterflyCut(IOutputButterflyCut butterflyCut, IOutputMemberRecord memberRecord)
        {
            // Face 1 starts at 0 and face 2 at pi radians (180 degrees); the branch below tilts
            // only one of them.
            double degrees1 = 0.0;
            double degrees2 = Math.PI;
            double opposite = memberRecord.Width - butterflyCut.DepthRemaining;
            // This is the angle whose cosine is the cut width divided by the remaining span, and
            // that ratio must lie between -1 and 1 for Acos to return a number. For example, width
            // 3 over span 6 gives 60 degrees.
            double angle = Math.Acos(butterflyCut.Width / opposite);
            // A positive assembly angle tilts face 2 and moves the start back along the beam;
            // otherwise face 1 tilts and the start moves forward. With span 6 at 60 degrees the
            // shift is about 5.196, and face 2 becomes 150 degrees or face 1 becomes 30 degrees.
            if (NumericComparisonHelper.IsGreaterThan(memberRecord.AssemblyPositionAngle, 0.0, Tolerance.Angle))
            {
                degrees2 = (Math.PI / 2) + angle;
                _distanceFromBeamStart = butterflyCut.Location - (opposite * Math.Sin(angle));
            }
            else
            {
                degrees1 = ((Math.PI / 2) - angle);
                _distanceFromBeamStart = butterflyCut.Location + (opposite * Math.Sin(angle));
            }

            _inclinationBetweenFace1AndSide = RadianAngle.FromDouble(degrees1).InDegrees.Value;
            _inclinationBetweenFace2AndSide = RadianAngle.FromDouble(degrees2).InDegrees.Value;
            _depth = butterflyCut.Width;
            _thickness = memberRecord.Thickness;
        }

        /// <summary>
        /// Distances go through ScaleNumber and inclinations through ScaleAngle, with the same
        /// scale unit for both; the depth fills both P11 and P12.
        /// </summary>
        public BTLProcessing GetProcess(BTLHelpers helper, int scaleUnit)
        {
            var process = new BTLProcessing(3, BTLKey.ButterflyCut, BTLReferenceSide.RS1, "");
            process.AddDoubleProcessParameter("P01", _distanceFromBeamStart, helper.ScaleNumber(_distanceFromBeamStart, scaleUnit));
            process.AddProcessParameter("P02", "00000000");
            process.AddProcessParameter("P06", "00000900");
            process.AddDoubleProcessParameter("P07", _inclinationBetweenFace1AndSide, helper.ScaleAngle(_inclinationBetweenFace1AndSide, scaleUnit));
            process.AddDoubleProcessParameter("P08", _inclinationBetweenFace2AndSide, helper.ScaleAngle(_inclinationBetweenFace2AndSide, scaleUnit));
            process.AddProcessParameter("P09", "00000000");
            process.AddProcessParameter("P10", "00000000");
            process.AddDoubleProcessParameter("P11", _depth, helper.ScaleNumber(_depth, scaleUnit));
            process.AddDoubleProcessParameter("P12", _depth, helper.ScaleNumber(_depth, scaleUnit));
            process.AddDoubleProcessParameter("P13", _thickness, helper.ScaleNumber(_thickness, scaleUnit));
            process.AddProcessParameter("P14", "00000000");
            process.AddProcessParameter("P15", "00000000");
            return process;
        }
    }
}
