/*
 * Builds the CSA modification factors for a product and, for horizontal members, the
 * vibration-controlled span limits. InitializeDesignValues picks service condition and size
 * factors by material category (glulam, dimensional lumber or engineered product) and then builds
 * the axial factors. The horizontal constructor also runs InitializeVCS, which needs the service
 * condition factors to be set, because Span184 reads ModulusOfElasticityFactor. The vibration
 * calculation compares the member's EI with a 38 x 184 mm reference stud and takes constants A and
 * B from the floor construction option, the spacing and the decking thickness. Repetitive member
 * factors are chosen from plies, payload direction and material type.
 */
using Lormenix.Design;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using LormeNix.Foundation.Units;
using System;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    [XmlRepresentable]
    internal class CsaProductProperties : ProductProperties
    {
        private enum FloorPerformanceOptions
        {
            WithStrapping = 0,
            WithBridging = 1,
            WithStrappingAndBridging = 2
        }

        private CsaServiceConditionFactors _serviceConditionFactors;
        private CsaSizeFactors _sizeFactors;
        private CsaAxialFactors _axialFactors;
        private double _vcsShort;
        private double _vcsLong;

        /// <summary>
        /// InitializeDesignValues must run before InitializeVCS, since the vibration spans use
        /// ModulusOfElasticityFactor and that reads ServiceConditionFactors.
        /// </summary>
        internal CsaProductProperties(IProduct product, IHorizontalMemberPayload payload) : base(product, payload)
        {
            InitializeDesignValues(product, payload);
            InitializeVCS(payload);
            StopProductPropertiesTrace(product);
        }

        /// <summary>
        /// Vertical members skip InitializeVCS, so both vibration-controlled spans keep their
        /// default of zero.
        /// </summary>
        internal CsaProductProperties(IProduct product, IVerticalMemberPayload payload, AxisOrientation axis) : base(product, payload, axis)
        {
            InitializeDesignValues(product, payload);
            StopProductPropertiesTrace(product);
        }

        private void InitializeDesignValues(IProduct product, IMemberPayload payload)
        {
            if (IsGlulam)
            {
                // table B2.10.1-7
                bool isDryUseFactored = false;
                // isDryUseFactored is always false here, so glulam always gets the same set of
                // service condition factors.
                ServiceConditionFactors = CsaServiceConditionFactors.GetGlulamFactors(isDryUseFactored);
                SizeFactors = CsaSizeFactors.GetGlulamFactors(Width, Depth, payload.Length(LengthMeasurementUnit.Inches));
            }
            else if (Product.MaterialDetails is IDimensionalLumberInfo)
            {
                // table A6.4.4.1
                var isWet = ((IDimensionalLumberInfo)Product.MaterialDetails).Treatment == "I";

                // table A6.4.2.1
                var hasThickness102mm = UnitsAPI.Convert<LengthMeasurementUnit, double>(SingleWidth, LengthMeasurementUnit.Inches, LengthMeasurementUnit.Millimeters) <= 89;

                // The payload's IsWet property and the local isWet, which is true when the
                // treatment code is "I", are passed as separate arguments.
                ServiceConditionFactors = CsaServiceConditionFactors.GetDimensionalFactors(IsWet, isWet, hasThickness102mm);
                SizeFactors = CsaSizeFactors.GetDimensionalFactors(Width, Depth, Product.IsRotated, payload.Length(LengthMeasurementUnit.Inches), AxisDesignValues, IsMachineRatedDimensionalLumber);
            }
            else
            {
                ServiceConditionFactors = CsaServiceConditionFactors.GetEwpFactors();
                SizeFactors = CsaSizeFactors.GetEwpFactors(Width, Depth, GetVolumeFactor());
            }

            AxialFactors = AxialFactorsBuilder.GetAxialFactors<CsaAxialFactors>(this);
        }

        protected override LormeNix.EngineeringInterfaces.DesignStandard DesignStandard
        {
            get { return LormeNix.EngineeringInterfaces.DesignStandard.Canada; }
        }

        internal CsaServiceConditionFactors ServiceConditionFactors
        {
            [XmlElement]
            get
            {
                return _serviceConditionFactors;
            }
            private set
            {
                _serviceConditionFactors = value;
            }
        }

        internal override double ModulusOfElasticityFactor
        {
            [XmlElement]
            get
            {
                // The stiffness factor is the product of the service condition factor Kse and the
                // treatment factor Kte.
                return ServiceConditionFactors.Kse * ServiceConditionFactors.Kte;
            }
        }

        internal CsaSizeFactors SizeFactors
        {
            [XmlElement]
            get
            {
                return _sizeFactors;
            }
            private set
            {
                _sizeFactors = value;
            }
        }

        internal CsaAxialFactors AxialFactors
        {
            [XmlElement]
            get
            {
                return _axialFactors;
            }
            private set
            {
                _axialFactors = value;
            }
        }

        internal override double VibrationControlledSpanShort
        {
            [XmlElement]
            get { return _vcsShort; }
        }

        internal override double VibrationControlledSpanLong
        {
            [XmlElement]
            get { return _vcsLong; }
        }

        /// <summary>
        /// Initialize the span limits for vibration control.
        /// </summary>
        private void InitializeVCS(IHorizontalMemberPayload payload)
        {
            // A and B both come from FloorPerformanceOption, so blocking, strapping and ceiling
            // choices move the span limit through both constants.
            double A = CalculateConstantA(payload);
            double B = CalculateConstantB(payload);

            // This is the cube root of (2 mm in inches · 48 · TotalEI / 1 kN in pounds). Span184
            // uses the same form for the reference stud, so the ratio DelLiveLong / DelCalc
            // reduces to the cube root of the member's EI over the reference EI.
            double DelLiveLong = Math.Pow(UnitsAPI.Convert<LengthMeasurementUnit, double>(2, LengthMeasurementUnit.Millimeters, LengthMeasurementUnit.Inches) * 48
                * TotalEI / UnitsAPI.Convert<ForceMeasurementUnit, double>(1, ForceMeasurementUnit.Kilonewtons, ForceMeasurementUnit.Pounds), 1.0 / 3.0);

            double DelCalc = Span184;

            // Glued decking adds e^0.15 ≈ 1.162 to the short span and e^0.1 ≈ 1.105 to the long
            // span, so the long span comes out about 5% shorter. Without glue, both exponents are
            // zero and the two spans are equal.
            double deflectionOfDecking = payload.Performance.DeckingAttachment == DeckingAttachmentType.Glued ? 0.15 : 0.0;
            double deflectionOfDeckingTG = payload.Performance.DeckingAttachment == DeckingAttachmentType.Glued ? 0.1 : 0.0;
            double VCSCalc = UnitsAPI.Convert<LengthMeasurementUnit, double>(3, LengthMeasurementUnit.Feet, LengthMeasurementUnit.Inches) / DelLiveLong;

            double factor;
            // When 36 inches / DelLiveLong is at least 1, factor·DelLiveLong is exactly 36 inches,
            // so both spans become 3 ft.
            if (VCSCalc >= 1.0)
            {
                factor = VCSCalc;
                _vcsShort = factor * DelLiveLong;
                _vcsLong = _vcsShort;
            }
            else
            {
                // exp(A − B·ln(r)) equals e^A · r^−B, with r = DelLiveLong / DelCalc, so a member
                // stiffer than the reference stud lowers this multiplier.
                double sqf = Math.Exp(A - B * Math.Log(DelLiveLong / DelCalc));
                double span = sqf * Math.Exp(deflectionOfDecking);
                _vcsShort = span * DelLiveLong;
                if (deflectionOfDeckingTG != deflectionOfDecking)
                {
                    double vsqf = sqf * Math.Exp(deflectionOfDeckingTG);
                    _vcsLong = vsqf * DelLiveLong;
                }
                else
                    _vcsLong = _vcsShort;
            }
        }

        /// <summary>
        /// Blocking is checked first, so a blocked floor maps to WithStrapping even when strapping
        /// or an unattached ceiling is also set.
        /// </summary>
        private FloorPerformanceOptions FloorPerformanceOption(IHorizontalMemberPayload payload)
        {
            if (payload.Performance.Blocking == BlockingPly.Blocked)
                return FloorPerformanceOptions.WithStrapping;

            if (payload.Performance.Strapping != StrappingType.None || payload.Performance.Ceiling == CeilingType.NotAttached)
                return FloorPerformanceOptions.WithStrappingAndBridging;

            return FloorPerformanceOptions.WithBridging;
        }

        /// <summary>
        /// Calculate variable "A" used in vibration control criteria.
        /// </summary>
        private double CalculateConstantA(IHorizontalMemberPayload payload)
        {
            // For given spacing option and type of strapping construction the constant 'A' values are...
            double _00A, _12A, _16A, _00B, _12B, _16B;
            // Each option supplies A values at three spacings (_00A, _12A, _16A) for thin decking
            // and B-set values (_00B, _12B, _16B) for thick decking. Despite the names, all six
            // feed constant A.
            var fpo = FloorPerformanceOption(payload);

            switch (fpo)
            {
                case FloorPerformanceOptions.WithStrapping:
                    _00A = 0.3;
                    _12A = 0.25;
                    _16A = 0.2;

                    _00B = 0.36;
                    _12B = 0.3;
                    _16B = 0.24;
                    break;
                case FloorPerformanceOptions.WithBridging:
                    _00A = 0.37;
                    _12A = 0.31;
                    _16A = 0.25;

                    _00B = 0.45;
                    _12B = 0.37;
                    _16B = 0.30;
                    break;
                case FloorPerformanceOptions.WithStrappingAndBridging:
                    _00A = 0.42;
                    _12A = 0.35;
                    _16A = 0.28;

                    _00B = 0.5;
                    _12B = 0.42;
                    _16B = 0.33;
                    break;
                default:
                    _00A = 0.3;
                    _12A = 0.25;
                    _16A = 0.2;

                    _00B = 0.36;
                    _12B = 0.3;
                    _16B = 0.24;
                    break;
            }

            // Spacing is converted to millimetres; the breakpoints below are 300, 400 and 600 mm.
            double floorStuds = UnitsAPI.Convert<LengthMeasurementUnit, float>(Spacing, LengthMeasurementUnit.Inches, LengthMeasurementUnit.Millimeters);

            // Get the constant "A" value for 0, 12, 16 inch floor stud spacing.
            double vHor1;
            double vHor2;
            // Spacings between breakpoints are interpolated linearly. Example: WithBridging at 500
            // mm gives vHor1 = 0.31 + (0.25 − 0.31)·100/200 = 0.28 and vHor2 = 0.37 + (0.30 −
            // 0.37)·100/200 = 0.335.
            if (floorStuds >= 600)
            {
                vHor1 = _16A;
                vHor2 = _16B;
            }
            else if (floorStuds > 400)
            {
                vHor1 = (_16A - _12A) / (600 - 400) * (floorStuds - 400) + _12A;
                vHor2 = (_16B - _12B) / (600 - 400) * (floorStuds - 400) + _12B;
            }
            else if (floorStuds > 300)
            {
                vHor1 = (_12A - _00A) / (400 - 300) * (floorStuds - 300) + _00A;
                vHor2 = (_12B - _00B) / (400 - 300) * (floorStuds - 300) + _00B;
            }
            else
            {
                vHor1 = _00A;
                vHor2 = _00B;
            }

            // Get the "A" constant factors that depend on the thickness of the sheathing/decking.
            double sheathing = payload.Performance.DeckingThickness(LengthMeasurementUnit.Millimeters);

            // Decking of 15.5 mm or less uses vHor1, 19 mm or more uses vHor2, and thicknesses in
            // between are interpolated over the 3.5 mm range. Continuing the example, 17.25 mm
            // gives 0.28 + 0.055·0.5 = 0.3075.
            if (sheathing <= 15.5)
                return vHor1;
            if (sheathing >= 19)
                return vHor2;

            return ((vHor2 - vHor1) * (sheathing - 15.5) / 3.5 + vHor1);
        }

        /// <summary>
        /// B depends only on the floor performance option, not on spacing or decking.
        /// </summary>
        private double CalculateConstantB(IHorizontalMemberPayload payload)
        {
            double _00Const = 0.33;
            double _12Const = 0.38;
            double _16Const = 0.41;

            switch (FloorPerformanceOption(payload))
            {
                case FloorPerformanceOptions.WithStrapping:
                    return _00Const;
                case FloorPerformanceOptions.WithBridging:
                    return _12Const;
                case FloorPerformanceOptions.WithStrappingAndBridging:
                    return _16Const;
                default:
                    return _00Const;
            }
        }

        private double Span184
        {
            get
            {
                double thickness_38mm = UnitsAPI.Convert<LengthMeasurementUnit, double>(38, LengthMeasurementUnit.Millimeters, LengthMeasurementUnit.Inches);
                double depth = UnitsAPI.Convert<LengthMeasurementUnit, double>(184, LengthMeasurementUnit.Millimeters, LengthMeasurementUnit.Inches);
                // Despite its name, weight_38mm holds the reference stud's stiffness: E times the
                // modulus factor times b·d³/12, with b = 38 mm and d = 184 mm in inches.
                double weight_38mm = E * ModulusOfElasticityFactor * thickness_38mm * depth * depth * depth / 12;

                // Since the floor stud used in the vibration calc is 38 x 184 mm, the "inferred optimum span (L <= 184 mm" is calculated here.
                return Math.Pow(UnitsAPI.Convert<LengthMeasurementUnit, double>(2, LengthMeasurementUnit.Millimeters, LengthMeasurementUnit.Inches) * 48 * weight_38mm
                        / UnitsAPI.Convert<ForceMeasurementUnit, float>(1, ForceMeasurementUnit.Kilonewtons, ForceMeasurementUnit.Pounds), 1.0 / 3.0);
            }
        }

        /// <summary>
        /// The checks run in order, so the first match wins. Multi-ply horizontal members take the
        /// multi-ply factors even when they are glulam or dimensional lumber, and glulam is matched
        /// before any payload-direction rule.
        /// </summary>
        protected override RepetitiveMemberFactors CalculateRepetitiveMemberFactors(IMemberPayload payload)
        {
            var isHorizontalPayload = payload is IHorizontalMemberPayload;
            var isVerticalPayload = payload is IVerticalMemberPayload;

            if (RepetitiveConditionsExist(payload))
            {
                if (isHorizontalPayload && (Plies > 1))
                    return RepetitiveMemberFactors.CsaSpanningMultiPlyFactors;

                if (IsGlulam)
                    return RepetitiveMemberFactors.CsaGlulamFactors;

                if (isVerticalPayload && Product.MaterialDetails is IRectangularEwpInfo)
                    return RepetitiveMemberFactors.CsaAxialRectangularEwpFactors;

                if (Product.MaterialDetails is IDimensionalLumberInfo)
                {
                    if (isHorizontalPayload)
                    {
                        if (IsMachineRatedDimensionalLumber)
                            return RepetitiveMemberFactors.CsaSpanningMachineRatedFactors;

                        return RepetitiveMemberFactors.CsaSpanningVisuallyGradedFactors;
                    }

                    if (isVerticalPayload)
                        return RepetitiveMemberFactors.CsaAxialDimensionalFactors;
                }
            }

            // This is returned when repetitive conditions are absent, and also for material and
            // payload pairs that match no rule above, such as a horizontal single-ply rectangular
            // engineered product.
            return RepetitiveMemberFactors.NullRepetitiveFactors;
        }
    }
}
