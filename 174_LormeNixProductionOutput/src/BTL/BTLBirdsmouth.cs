/*
 * Converts a birdsmouth cut on a member into the values of a BTL birdsmouth processing. The
 * constructor takes the cut's depth, length and location and the member's assembly angle. From
 * these it derives the distance from the beam start, two face inclinations in degrees, a depth and
 * the thickness. GetProcess only reads those stored fields and writes them as parameters P01 to
 * P15, with fixed strings for the others.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;

using ExtensionHelper = LormeNix.ProductionShared.CommonUtilities.Extensions.NumericComparisonHelperExtension;
using LormeNix.ProductionShared.Geometry;
using HelperTolerance = LormeNix.ProductionShared.Geometry.Tolerance;

namespace LormeNix.Production.Output.BTL
{
    class BTLBirdsmouth
    {
        private double _distanceFromBeamStart;
        private double _inclinationBetweenFace1AndSide;
        private double _inclinationBetweenFace2AndSide;
        private double _depth;
        private double _thickness;

        public BTLBirdsmouth(IOutputBirdsmouth birdsmouth, IOutputMemberRecord memberRecord)
        {
            double cutDepth = birdsmouth.Depth;
            double cutLength = birdsmouth.Length;
            // Treats Length as the hypotenuse and Depth as one leg of a right triangle, so this is
            // the other leg. Example: Length 5 and Depth 3 give 4. A Depth greater than Length
            // makes it NaN.
            double distanceToHypotenuse = Math.Sqrt(Math.Pow(cutLength, 2) - Math.Pow(cutDepth, 2));
            // Height from the right angle to the hypotenuse: 4 * 3 / 5 = 2.4 in the example.
            double heightOfHypoFromVertex = (distanceToHypotenuse * cutDepth) / cutLength;
            // π/2 − acos(x) equals asin(x). Here asin(2.4 / 4) = asin(0.6) ≈ 0.644 rad, about
            // 36.9°.
            double angle1AndAngle2InDegreesHelp = Math.PI / 2 - Math.Acos(heightOfHypoFromVertex / (distanceToHypotenuse));

            double angle1InDegreesNotFixedProperly = angle1AndAngle2InDegreesHelp;
            // Face 2 is face 1 turned by a right angle: 0.644 + 1.571 ≈ 2.214 rad.
            double angle2InDegreesNotFixedProperly = Math.PI / 2 + angle1AndAngle2InDegreesHelp;

            // The shift is sqrt(4² − 2.4²) = 3.2 in the example. It is subtracted for a positive
            // assembly angle and added for a negative one. At exactly zero Math.Sign gives 0, so
            // the location is used unchanged.
            _distanceFromBeamStart = birdsmouth.Location - (Math.Sign(memberRecord.AssemblyPositionAngle) * Math.Sqrt(Math.Pow(distanceToHypotenuse, 2) - Math.Pow(heightOfHypoFromVertex, 2)));

            //right angle beam
            if (ExtensionHelper.IsGreaterThanZero(memberRecord.AssemblyPositionAngle, HelperTolerance.Angle))
            {
                // For a positive angle the faces are mirrored and swapped: face 1 becomes π −
                // 2.214 ≈ 0.927 and face 2 becomes π − 0.644 ≈ 2.498. Both help values are taken
                // before either variable is overwritten, so neither result uses an already changed
                // value.
                double angle1InDegreesNotFixedProperlyHelp = Math.PI - angle2InDegreesNotFixedProperly;
                double angle2InDegreesNotFixedProperlyHelp = Math.PI - angle1InDegreesNotFixedProperly;
                angle1InDegreesNotFixedProperly = angle1InDegreesNotFixedProperlyHelp;
                angle2InDegreesNotFixedProperly = angle2InDegreesNotFixedProperlyHelp;
            }

            // Both angles are stored in degrees, the unit GetProcess hands to ScaleAngle.
            _inclinationBetweenFace1AndSide = RadianAngle.FromDouble(angle1InDegreesNotFixedProperly).InDegrees.Value;
            _inclinationBetweenFace2AndSide = RadianAngle.FromDouble(angle2InDegreesNotFixedProperly).InDegrees.Value;
            _depth = heightOfHypoFromVertex;
            _thickness = memberRecord.Thickness;
        }

        /// <summary>
        /// P11 and P12 both receive the same depth. Each parameter is written with its raw value
        /// and its scaled form.
        /// </summary>
        public BTLProcessing GetProcess(BTLHelpers helper, int scaleUnit)
        {
            BTLProcessing aBTLProcess = new BTLProcessing(3, BTLKey.BirdsMouth, BTLReferenceSide.RS1, "");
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
