/*
 * Computes five size multipliers for a member from its dimensions, with one internal factory per
 * material kind. All three factories share CalcKZcp for the width-to-depth factor. They then pass
 * their results positionally to the private constructor. KZt is 1.0 from every factory. The other
 * four factors are either fixed at 1.0 or derived from the width, depth, length, orientation or a
 * caller-supplied value, depending on the material.
 */
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using System;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    [XmlRepresentable]
    public class CsaSizeFactors
    {
        private double kzb;
        private double kzv;
        private double bu;
        private double kZt;
        private double kZc;

        internal double Kzb
        {
            [XmlElement]
            get { return kzb; }
        }

        internal double Kzv
        {
            [XmlElement]
            get { return kzv; }
        }

        /// <summary>
        /// Unlike the other properties, this one is backed by the field bu and has a private
        /// setter, which the constructor uses.
        /// </summary>
        internal double KZcp
        {
            [XmlElement]
            get { return bu; }
            private set { bu = value; }
        }

        internal double KZt
        {
            [XmlElement]
            get { return kZt; }
        }

        internal double KZc
        {
            [XmlElement]
            get { return kZc; }
        }

        /// <summary>
        /// The parameter order (Kzv, Kzb, KZcp, KZc, KZt) differs from the order the properties are
        /// declared in. Factories pass values positionally, so check each position against this
        /// signature when editing a call.
        /// </summary>
        private CsaSizeFactors(double Kzv, double Kzb, double KZcp, double KZc, double KZt)
        {
            this.kzv = Kzv;
            this.kzb = Kzb;
            this.KZcp = KZcp;
            this.kZc = KZc;
            this.kZt = KZt;
        }

        /// <summary>
        /// Kzv, KZc and KZt are fixed at 1. Kzb is passed through from the caller unchanged. Only
        /// KZcp depends on the dimensions.
        /// </summary>
        internal static CsaSizeFactors GetEwpFactors(double width, double depth, double kzb)
        {
            // 7.3.3b and 7.3.3c
            double kzcp = CalcKZcp(width, depth);
            return new CsaSizeFactors(1, kzb, kzcp, 1, 1);
        }

        internal static CsaSizeFactors GetGlulamFactors(double width, double depth, double length)
        {
            // 7.3.2.2
            // Width and depth come in feet and length in inches; the volume is taken in cubic
            // metres. Capped at 1.0, so the factor only ever reduces; for example 0.1 cubic metres
            // gives 0.68 × 0.1^-0.13 ≈ 0.917.
            double kzv = LormeNix.Foundation.Units.UnitsAPI.Convert(width * depth * length / 12, VolumeMeasurementUnit.CubicFeet, VolumeMeasurementUnit.MeterCube);
            double KZc = Math.Min(0.68 * Math.Pow(kzv, -0.13), 1.0);

            // 7.3.3.5
            var kzcp = CalcKZcp(width, depth);
            // The local kzv holds the volume. The capped value computed from it goes into the KZc
            // position, while both Kzv and Kzb stay at 1.
            return new CsaSizeFactors(1, 1, kzcp, KZc, 1);
        }

        /// <summary>
        /// Width and depth are in millimetres in the conversions within the kzb block. The length
        /// feeds only the KZc calculation.
        /// </summary>
        internal static CsaSizeFactors GetDimensionalFactors(double width, double depth, bool isRotated, double length, AxisOrientation axialAxis, bool isMachineRatedDimensionalLumber)
        {
            // 7.3.1.1
            double kzb = 1.0;
            if (isMachineRatedDimensionalLumber == false)
            {
                double matWidthIn = UnitsAPI.Convert(width, LengthMeasurementUnit.Millimeter, LengthMeasurementUnit.Inch);
                double matDepthIn = UnitsAPI.Convert(depth, LengthMeasurementUnit.Millimeter, LengthMeasurementUnit.Inch);
                kzb = 1.0;
            }

            // 7.3.3b and 7.3.3c
            double kzcp = CalcKZcp(width, depth);

            // 7.3.4.2
            double KZc = 1.0;
            // With an Undefined orientation, KZc stays 1.0. Otherwise the depth is used when
            // compression runs along the material depth, and a rotated member flips that choice.
            // For example, AlongMaterialDepth with isRotated true measures the width.
            if (axialAxis != AxisOrientation.Undefined)
            {
                bool isCompalongDepth = axialAxis == AxisOrientation.AlongMaterialDepth;
                if (isRotated) isCompalongDepth = !isCompalongDepth;
                KZc = CalcDimensionalKZc(isCompalongDepth ? depth : width, length);
            }
            // The same kzb value fills both the Kzv and the Kzb positions.
            return new CsaSizeFactors(kzb, kzb, kzcp, KZc, 1.0);
        }

        /// <summary>
        /// Linear ramp on width/depth: 1.0 at a ratio of 1 or less, 1.15 at 2 or more, and in
        /// between 1 + (ratio − 1) × 0.15. For example, 150/100 = 1.5 gives 1.075. A zero depth
        /// with a positive width gives an infinite ratio and so 1.15. When both are zero the ratio
        /// is NaN, which fails both comparisons, so NaN is returned.
        /// </summary>
        private static double CalcKZcp(double memberWidth, double memberDepth)
        {
            double ratio = memberWidth / memberDepth;
            if (ratio <= 1.0) return 1.0;
            if (ratio >= 2.0) return 1.15;
            return 1.0 + (ratio - 1.0) * 0.15;
        }

        /// <summary>
        /// The caller passes whichever dimension it selected for the compression direction as
        /// memberWidth. The result falls as that area grows, until the 1.3 cap stops it rising for
        /// small areas.
        /// </summary>
        private static double CalcDimensionalKZc(double memberWidth, double memberLength)
        {
            // The width comes in feet and the length in inches; the area is taken in square
            // millimetres and the result capped at 1.3.
            double kZc_PointFour = Math.Min(6.3 * Math.Pow(UnitsAPI.Convert(memberWidth * memberLength * 12, AreaMeasurementUnit.SquareInch, AreaMeasurementUnit.SquareMillimeter), -0.13), 1.3);
            return kZc_PointFour;
        }

        private static double CalculateVisuallyGradedShearAndBendingSizeFactor(double depthMM, double widthMM)
        {
            double smallerWidthMM = Math.Min(widthMM, depthMM);
            double largerWidthMM = Math.Max(widthMM, depthMM);
            const double tolerance = 0.1;

            if (largerWidthMM < (89.0 + tolerance)) return 1.7;
            if (largerWidthMM < (114.0 + tolerance))
            {
                if (smallerWidthMM < (89.0 - tolerance)) return 1.5;
                if (smallerWidthMM < (102.0 + tolerance)) return 1.6;
                return 1.3;
            }
            if (largerWidthMM < (140.0 + tolerance))
            {
                if (smallerWidthMM < (89.0 - tolerance)) return 1.4;
                if (smallerWidthMM < (102.0 + tolerance)) return 1.5;
                return 1.3;
            }
            if (largerWidthMM < (191.0 + tolerance))
            {
                if (smallerWidthMM < (89.0 - tolerance)) return 1.2;
                return 1.3;
            }
            if (largerWidthMM < (241.0 + tolerance))
            {
                if (smallerWidthMM < (89.0 - tolerance)) return 1.1;
                return 1.2;
            }
            if (largerWidthMM < (292.0 + tolerance))
            {
                if (smallerWidthMM < (89.0 - tolerance)) return 1.0;
                return 1.1;
            }
            if (largerWidthMM < (343.0 + tolerance))
            {
                if (smallerWidthMM < (89.0 - tolerance)) return 0.9;
                return 1.0;
            }
            else
            {
                if (smallerWidthMM < (89.0 - tolerance)) return 0.8;
                return 0.9;
            }
        }
    }
}
