/*
 * Computes limit-states timber design checks for a single member: shear, bending with lateral
 * stability, bearing at supports (including a Q'r check for a concentrated load over a support),
 * axial compression and tension, a vibration-controlled span ratio for joists, and ply-to-ply
 * fastener spacing. A constructor reads the member payload once and caches geometry, bracing,
 * support spans, the span stiffness coefficient and floor assembly choices in fields that later
 * checks read. Most capacity methods branch on the material (I-joist, glulam, dimensional lumber,
 * or any other engineered product) and multiply a base strength by the load duration factor,
 * service and treatment factors and a resistance factor. Only the horizontal-member constructor
 * fills the span, bracing and floor fields; after the vertical one they keep their default zero or
 * false values.
 */
namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    using LormeNix.Analysis;
    using LormeNix.EngineeringInterfaces;
    using LormeNix.Foundation.Units;
    using LormeNix.Foundation.Utilities.Xml;
    using LormeNix.Infrastructure.Resources.Strings;
    using LormeNix.LoadingDefinitions;
    using LormeNix.Structure.SingleMemberDesign;
    using LormeNix.Support;
    using LormeNix.Utilities;
    using Lormenix.Design;
    using Lormenix.Design.Resources;
    using Lormenix.Design.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class CsaDesignStandard : DesignStandard
    {
        /// <summary>
        /// Resistance factor of 0.9 used by the shear, bending, concentrated-load bearing and
        /// tension capacities. Bearing length, Qr at supports, Q'r and axial compression use their
        /// own local factor of 0.8 instead.
        /// </summary>
        private const double Phi = 0.9;

        /// <summary>
        /// Two cubic metres expressed in cubic inches, so it can be compared directly with the
        /// glulam volume that GetShearCapacityForGlulam builds in cubic inches. Beams below it skip
        /// the volume-based shear formula.
        /// </summary>
        private static double smallGlulamMaxVolume = UnitsAPI.Convert<VolumeMeasurementUnit, double>(2.0, VolumeMeasurementUnit.Metre3, VolumeMeasurementUnit.Inch3);

        /// <summary>
        /// Member length in feet. For horizontal members it is the plan length divided by
        /// FragmentUtility.CosSlope of the slope, so LongestSpan and the glulam volume both work
        /// with the length along the slope.
        /// </summary>
        private float memberLength;

        /// <summary>
        /// Set only by the horizontal constructor. It gates the glulam volume-based shear path, so
        /// members built through the vertical constructor always take the simple formula.
        /// </summary>
        private bool usedAsBeam;

        /// <summary>
        /// Slope in degrees, captured from the payload by the horizontal constructor.
        /// </summary>
        private float slope;

        /// <summary>
        /// Unbraced lengths in feet. CalculateNonJoistLateralStabilityFactor uses the bottom one
        /// when the top is in tension and the top one otherwise, so it always picks the edge in
        /// compression.
        /// </summary>
        private float unbracedLengthAtBottom;

        private float unbracedLengthAtTop;

        private DesignEngineMemberType memberType;

        /// <summary>
        /// Longest clear span or overhang in inches, found by LongestSpan. CvcRatioCalculation uses
        /// it both as the first trial span and as the numerator of the returned ratio.
        /// </summary>
        private float longestSpanInch;

        /// <summary>
        /// Minimum bearing lengths written as a side effect of LongestSpan, for the pair of
        /// supports that bounds the longest interior span. They stay zero when an overhang is
        /// longest or designPass is false. CvcRatioCalculation averages them and multiplies by 12
        /// before subtracting them from a span in inches.
        /// </summary>
        private float minBearingLengthLeft;

        private float minBearingLengthRight;

        /// <summary>
        /// The span stiffness coefficient, Kspan, needed by the vibration control design condition.
        /// </summary>
        internal float Kspan;

        /// <summary>
        /// Decking thickness in inches. SubflooringMaterialsTable clamps or interpolates its
        /// stiffness values from this thickness.
        /// </summary>
        private float deckingThicknessInch;

        /// <summary>
        /// Chooses which subfloor stiffness table set SubflooringMaterialsTable reads.
        /// </summary>
        private DeckingType deckingType;

        /// <summary>
        /// Chooses the subfloor slip coefficients in DetermineSlipCoefficients. Only Nail and Screw
        /// give nonzero values.
        /// </summary>
        private DeckingAttachmentType deckingAttachmentType;

        private StrappingType strappingType;

        /// <summary>
        /// Number of strapping rows. It sets the connector spacing Lv/(rows+1) and the number of
        /// strapping stiffness terms summed in CalculateVibrationControlledSpan.
        /// </summary>
        private int rowsStrapping;

        private CeilingType ceilingType;

        /// <summary>
        /// Ceiling thickness in inches. GypsumCeilingProperties only tells 0.625 apart from every
        /// other value.
        /// </summary>
        private float ceilingThicknessInch;

        private BlockingPly blockingBridging;

        /// <summary>
        /// Number of blocking rows, each adding a weighted shear stiffness term in
        /// CalculateVibrationControlledSpan.
        /// </summary>
        private int rowsBlocking;

        /// <summary>
        /// When true, lateral stability uses the full multi-ply width. Otherwise the width is
        /// divided by the ply count, which raises the depth-to-width ratio and makes a KL reduction
        /// more likely.
        /// </summary>
        private bool considerMultiplyWidthForBeamStabilityFactor;

        /// <summary>
        /// Read by GetLoadDurationFactorsBuilder, so it must be set before that call for the
        /// spanning load duration factors to see it.
        /// </summary>
        private bool useBareJoistLoadCombinations;

        /// <summary>
        /// Order matters here. Init must set memberType before IsUsedAsABeam reads it, and
        /// memberLength must be set before LongestSpan, which compares support ends with it. The
        /// payload needs at least one support, because sortedSupports is indexed at 0 and at Count
        /// − 1.
        /// </summary>
        internal CsaDesignStandard(IHorizontalMemberPayload payload)
        {
            this.Init(payload);
            this.slope = payload.Slope(AngleMeasurementUnit.Degree);
            this.memberLength = payload.Length(LengthMeasurementUnit.Foot) / FragmentUtility.CosSlope(payload.Slope(AngleMeasurementUnit.Radian));
            this.usedAsBeam = IsUsedAsABeam(this.memberType, payload.Performance.IsJoistActingAsASupporter);
            this.unbracedLengthAtBottom = payload.Bracing.UnbracedLengthAtBottom(LengthMeasurementUnit.Foot);
            this.unbracedLengthAtTop = payload.Bracing.UnbracedLengthAtTop(LengthMeasurementUnit.Foot);
            // Sorted by start so index 0 is the leftmost support and the last index the rightmost.
            // OrderBy is stable, so supports with equal starts keep their payload order.
            List<ISupport> sortedSupports = payload.Supports.OrderBy((ISupport support) => support.Start(LengthMeasurementUnit.Foot)).ToList();
            // Overall supported length, from the first support's start to the last support's end;
            // it becomes the Ltot of SpanStiffnessCoefficient. Example: supports at 0–3.5 in and
            // 236.5–240 in give 240 in.
            float spanLengthInch = sortedSupports[sortedSupports.Count - 1].End(LengthMeasurementUnit.Inch) - sortedSupports[0].Start(LengthMeasurementUnit.Inch);
            ProductProperties productProperties = ProductProperties.NewInstance(payload.DefaultProduct, payload);
            // Bearing lengths are recorded in LongestSpan only for joists that are not clear-span.
            bool designPass = !payload.IsClearSpan && payload.MemberType == DesignEngineMemberType.Joist;
            this.longestSpanInch = this.LongestSpan(sortedSupports, productProperties, designPass, payload.Length(LengthMeasurementUnit.Inch));
            // Computed after LongestSpan because Kspan compares the longest span with the overall
            // length.
            this.Kspan = SpanStiffnessCoefficient(spanLengthInch, payload.ContinuousSpanCVC, this.longestSpanInch, payload.IsCSA086_14);
            this.deckingThicknessInch = payload.Performance.DeckingThickness(LengthMeasurementUnit.Inch);
            this.deckingType = payload.Performance.Decking;
            this.deckingAttachmentType = payload.Performance.DeckingAttachment;
            this.strappingType = payload.Performance.Strapping;
            this.rowsStrapping = payload.Performance.RowsOfStrapping;
            this.ceilingType = payload.Performance.Ceiling;
            this.ceilingThicknessInch = payload.Performance.CeilingThickness(LengthMeasurementUnit.Inch);
            this.blockingBridging = payload.Performance.Blocking;
            this.rowsBlocking = payload.Performance.RowsOfBlocking;
            this.considerMultiplyWidthForBeamStabilityFactor = payload.ConsiderMultiplyWidthForBeamStabilityFactor;
        }

        /// <summary>
        /// Vertical members only need their type and straight length. Every span, bracing and floor
        /// field keeps its default, so Kspan and longestSpanInch are zero and usedAsBeam is false.
        /// </summary>
        internal CsaDesignStandard(IVerticalMemberPayload payload)
        {
            this.Init(payload);
            this.memberLength = payload.Length(LengthMeasurementUnit.Foot);
        }

        internal bool UseBareJoistLoadCombinations
        {
            get
            {
                return this.useBareJoistLoadCombinations;
            }

            set
            {
                this.useBareJoistLoadCombinations = value;
            }
        }

        private void Init(IMemberPayload payload)
        {
            this.memberType = payload.MemberType;
        }

        /// <summary>
        /// Columns, posts and studs never count as beams. Joists and rafters count only when the
        /// payload flags them as supporting other members, and every other member type counts.
        /// </summary>
        private static bool IsUsedAsABeam(DesignEngineMemberType memberType, bool isJoistActingAsASupporter)
        {
            switch (memberType)
            {
                case DesignEngineMemberType.Column:
                case DesignEngineMemberType.Post:
                case DesignEngineMemberType.Stud:
                    return false;
                case DesignEngineMemberType.Joist:
                case DesignEngineMemberType.Rafter:
                    return isJoistActingAsASupporter;
                default:
                    return true;
            }
        }

        /// <summary>
        /// No-hole overload; it passes a null hole so the full section is used.
        /// </summary>
        internal override double GetShearCapacity(ProductProperties properties, float ldf, AnalysisSolution combination)
        {
            return this.GetShearCapacity(properties, ldf, combination, null);
        }

        /// <summary>
        /// Dispatches by material in a fixed order: I-joist first, then glulam, then dimensional
        /// lumber, with any other product falling through to the engineered-product formula. The
        /// properties are cast to CsaProductProperties for every helper, so the helpers expect that
        /// type.
        /// </summary>
        internal override double GetShearCapacity(ProductProperties properties, float ldf, AnalysisSolution combination, IHole hole)
        {
            if (properties.Product.MaterialDetails as IJoistEwpInfo != null) 
            {
                // For I-joists a hole scales the tabulated shear by the fraction of depth that
                // remains. An effective diameter of a quarter of the depth gives 0.75, and no hole
                // gives 1.
                double shearHoleModifier = hole != null ? (properties.Depth - HoleDesignUtility.EffectiveHoleDiameter_MaxPercentOfLongSide(hole)) / properties.Depth : 1.0;
                // The result is floored at 1.0, so even a hole as deep as the joist leaves a
                // positive capacity.
                return Math.Max(this.GetShearCapacityForIJoist(properties as CsaProductProperties, ldf) * shearHoleModifier, 1.0);
            }

            // For the other materials the hole height in feet is removed from the depth. Example:
            // width 0.125 ft, depth 1 ft and a 0.25 ft hole give a net area of 0.09375 square
            // feet.
            double holeHeight = (hole == null) ? 0 : hole.Height(LengthMeasurementUnit.Foot);
            double netArea = properties.Width * (properties.Depth - holeHeight);
            if (properties.IsGlulam)
            {
                return this.GetShearCapacityForGlulam(
                    properties as CsaProductProperties, 
                    ldf,             
                    netArea,
                    combination);
            }
            else if (properties.Product.MaterialDetails as IDimensionalLumberInfo != null)
            {
                return this.GetShearCapacityForDimensional(
                    properties as CsaProductProperties, 
                    ldf, 
                    netArea);
            }

            return this.GetShearCapacityForOtherEwp(
                properties as CsaProductProperties, 
                ldf, 
                netArea);
        }

        /// <summary>
        /// Glulam shear. Members not used as beams, and beams under two cubic metres, use the
        /// simple two-thirds-area formula. Larger beams use a volume-based formula in metric units
        /// and compare the result with the total applied load.
        /// </summary>
        private double GetShearCapacityForGlulam(CsaProductProperties properties, float ldf, double netArea, AnalysisSolution combination)
        {
            // Base shear strength times the load duration factor, the repetitive member shear
            // factor, and the service condition and treatment factors.
            double multipliedFv = properties.Fv * ldf * properties.RepetitiveMemberFactors.LongitudinalShearFactor * properties.ServiceConditionFactors.Ksv * properties.ServiceConditionFactors.Kto;
            // A is in square feet and memberLength in feet, so the three factors of 12 turn cubic
            // feet into cubic inches to match smallGlulamMaxVolume.
            double glulamVolume = properties.A * this.memberLength * 12 * 12 * 12;
            if (!this.usedAsBeam || glulamVolume < CsaDesignStandard.smallGlulamMaxVolume)
            {
                // Phi × factored Fv × two-thirds of the net area.
                return Phi * multipliedFv * 2 * netArea * 1 / 3;
            }
            
            // Total normal load in pounds from the node solutions, converted to newtons because
            // this formula works in N, MPa and mm².
            double totalNormalLoad = DesignStandard.CalculateTotalNormalLoad(combination.NodeSolutions);
            double WfN = UnitsAPI.Convert<ForceMeasurementUnit, double>(totalNormalLoad, ForceMeasurementUnit.PoundForce, ForceMeasurementUnit.Newton);
            double Cfv = this.CalculateShearLoadCoefficient(combination, WfN);
            // Volume factor: volume in cubic metres raised to −0.18. Two cubic metres give about
            // 0.883 and four give about 0.779. The value passes through a float cast.
            double e = (float)Math.Pow(UnitsAPI.Convert<VolumeMeasurementUnit, double>(glulamVolume, VolumeMeasurementUnit.Inch3, VolumeMeasurementUnit.Metre3), -0.18);
            double multipliedFvInMpa = UnitsAPI.Convert<PressureMeasurementUnit, double>(multipliedFv, PressureMeasurementUnit.PoundForcePerSquareInch, PressureMeasurementUnit.Mpa);
            double netAreaMm2 = UnitsAPI.Convert<AreaMeasurementUnit, double>(netArea, AreaMeasurementUnit.Inch2, AreaMeasurementUnit.Millimetre2);
            double Cx = Phi * multipliedFvInMpa * 0.48 * netAreaMm2 * 1.0 * Cfv * e;
            // When Cx exceeds the applied load it is converted back to pounds-force. Otherwise the
            // total normal load in pounds is returned in its place.
            return Cx > WfN ? UnitsAPI.Convert<ForceMeasurementUnit, double>(Cx, ForceMeasurementUnit.Newton, ForceMeasurementUnit.PoundForce) : totalNormalLoad;
        }

        private double CalculateShearLoadCoefficient(AnalysisSolution combination, double WfN)
        {
            // Current implementation assumes that none of the loads are close to the supports and the shear coefficent will always be a value of 1
            return 1.0;
        }

        /// <summary>
        /// Dimensional lumber shear applies the same factored Fv as glulam to two-thirds of the net
        /// area, scaled by the size factor Kzv.
        /// </summary>
        private double GetShearCapacityForDimensional(CsaProductProperties properties, float ldf, double netArea)
        {
            double multipliedFv = properties.Fv * ldf * properties.RepetitiveMemberFactors.LongitudinalShearFactor * properties.ServiceConditionFactors.Ksv * properties.ServiceConditionFactors.Kto;
            return Phi * multipliedFv * 2 * netArea * properties.SizeFactors.Kzv / 3;
        }

        /// <summary>
        /// I-joist shear uses the product's tabulated shear resistance directly, so no area term
        /// appears. Only Phi, the load duration factor, and the service and treatment factors
        /// apply.
        /// </summary>
        private double GetShearCapacityForIJoist(CsaProductProperties properties, float ldf)
        {
            return Phi * properties.ShearResistanceIJoist * ldf * properties.ServiceConditionFactors.Ksv * properties.ServiceConditionFactors.Kto;
        }

        /// <summary>
        /// Other engineered products use the dimensional formula without the repetitive member
        /// shear factor.
        /// </summary>
        private double GetShearCapacityForOtherEwp(CsaProductProperties properties, float ldf, double netArea)
        {
            double multipliedFv = properties.Fv * ldf * properties.ServiceConditionFactors.Ksv * properties.ServiceConditionFactors.Kto;
            return Phi * multipliedFv * 2 * netArea * properties.SizeFactors.Kzv / 3;
        }

        /// <summary>
        /// No-hole overload; the lateral stability factor comes back through factor.
        /// </summary>
        internal override double GetMomentCapacity(
                               ProductProperties properties,
                               bool inTensionAtTop,
                               float ldf,
                               AnalysisSolution combination,
                               out bool slendernessExceeded,
                               out double factor)
        {
            return this.GetMomentCapacity(properties, inTensionAtTop, ldf, combination, null, out slendernessExceeded, out factor);
        }

        /// <summary>
        /// Computes the lateral stability factor KL first for every material and traces it, then
        /// dispatches. I-joists multiply their tabulated moment resistance by KL. Glulam takes the
        /// smaller of KL and its size factor. Dimensional and other products multiply by KL.
        /// slendernessExceeded comes from the stability calculation.
        /// </summary>
        internal override double GetMomentCapacity(
                                        ProductProperties properties,
                                        bool inTensionAtTop,
                                        float ldf,
                                        AnalysisSolution combination,
                                        IHole hole,
                                        out bool slendernessExceeded,
                                        out double kl)
        {
            kl = this.CalculateLateralStabilityFactor(properties as CsaProductProperties, this.memberType, ldf, inTensionAtTop, out slendernessExceeded);

            if (DesignTraceBuilder.IsTracingActive)
            {
                DesignTraceBuilder.AddTraceElement("LateralStabilityFactor_KL", kl);
            }

            if ((properties.Product.MaterialDetails as IJoistEwpInfo) != null)
            {
                return this.GetMomentCapacityOfIJoist(
                    properties as CsaProductProperties,
                    ldf,
                    kl);
            }

            // The section modulus accounts for the hole and for which face is in tension. I-joists
            // never reach this line because they use tabulated moment resistance.
            double multipliedSx = properties.CalculateSectionModulus(hole, inTensionAtTop);
            if (properties.IsGlulam)
            {
                return this.GetMomentCapacityOfGlulam(
                    properties as CsaProductProperties,
                    ldf,
                    kl,
                    combination,
                    multipliedSx,
                    inTensionAtTop);
            }

            if (properties.Product.MaterialDetails as IDimensionalLumberInfo != null)
            {
                return this.GetMomentCapacityOfDimensional(
                    properties as CsaProductProperties,
                    ldf,
                    kl,
                    multipliedSx);
            }

            return this.GetMomentCapacityOfStructuralCompositeLumber(
                properties as CsaProductProperties,
                ldf,
                kl,
                multipliedSx);
        }

        /// <summary>
        /// Lateral stability factor for members other than joists. The depth-to-width ratio and the
        /// unbraced length of the compression edge decide whether the full KL calculation is
        /// needed; smaller ratios return 1.0.
        /// </summary>
        protected override double CalculateNonJoistLateralStabilityFactor(ProductProperties properties, double ldf, bool inTensionAtTop, out bool slendernessExceeded)
        {
            slendernessExceeded = false;

            // Per-ply width unless the payload asks for the full width. Example: a 3-ply member
            // 0.375 ft wide gives 0.125 ft.
            double width = this.considerMultiplyWidthForBeamStabilityFactor ? properties.Width : properties.Width / properties.Plies;

            double d_b = (properties.Depth - FragmentUtility.ToleranceDistance_Feet) / width;
            float l_b = inTensionAtTop ? this.unbracedLengthAtBottom : this.unbracedLengthAtTop;
            double kl = 1.0;
            // Multi-ply members compute KL only above a ratio of 2.5; at or below it KL stays 1.0.
            if (properties.Plies > 1)
            {
                if (d_b > 2.5)
                {
                    kl = CalculateKL(properties, l_b, ldf, out slendernessExceeded);
                }
            }
            else
            {
                // Single-ply members return 1.0 below a ratio of 4.0. They also return 1.0 below
                // 6.5 when the compression edge is braced closer than 610 mm, and below 7.5 when
                // braced closer than the smaller of 610 mm and eight depths. Everything else goes
                // to CalculateKL.
                if (d_b < 4.0)
                {
                    return 1.0;
                }
                if (d_b < 6.5 && l_b < UnitsAPI.Convert<LengthMeasurementUnit, float>(610, LengthMeasurementUnit.Millimetre, LengthMeasurementUnit.Foot))
                {
                    return 1.0;
                }
                // Example: a ratio of 7.0 with 1.5 ft between braces fails the 6.5 test. It passes
                // this one, because 610 mm is about 2.0 ft and eight depths are longer, so KL is
                // 1.0.
                if (d_b < 7.5 && l_b < Math.Min(UnitsAPI.Convert<LengthMeasurementUnit, float>(610, LengthMeasurementUnit.Millimetre, LengthMeasurementUnit.Foot), 8 * properties.Depth))
                {
                    return 1.0;
                }
                kl = CalculateKL(properties, l_b, ldf, out slendernessExceeded);
            }

            return kl;
        }

        /// <summary>
        /// Uses an effective length of 1.92 times the unbraced length and a slenderness RB =
        /// sqrt(Le·d/b²). RB ≤ 10 returns 1.0. RB up to Ck uses 1 − (RB/Ck)⁴/3. Beyond Ck it uses
        /// the elastic form 0.65·E·factor/(RB²·Fb) and flags slenderness when RB exceeds 50.
        /// </summary>
        private double CalculateKL(ProductProperties properties, float unbracedLengthInCompression, double ldf, out bool slendernessExceeded)
        {
            slendernessExceeded = false;
            double unbracedLengthInFt = 1.92 * unbracedLengthInCompression; // Eq 8.5.3
            double width = properties.Width;

            if (!this.considerMultiplyWidthForBeamStabilityFactor)
            {
                width = properties.Width / properties.Plies;
            }

            // Example: 8 ft unbraced, depth 0.9375 ft, ply width 0.125 ft. Le = 15.36 ft, so RB =
            // sqrt(15.36 × 0.9375 / 0.015625) ≈ 30.4, which is past the 10 cutoff.
            double RB = Math.Sqrt(unbracedLengthInFt * properties.Depth / (width * width));

            if (RB <= 10.0)
            {
                return 1.0;
            }

            CsaProductProperties csaProps = properties as CsaProductProperties;
            double Fb = this.FactoredBendingStrength(csaProps, ldf);
            // Ck separates the intermediate range from the elastic buckling range. It uses the
            // same factored bending strength as the elastic formula.
            double Ck = this.CalculateCk(csaProps, Fb);

            // The very small slenderness ratio bypasses actual calculations, so there is a small jump that occurs here.
            if (RB <= Ck)
            {
                // At RB = Ck this gives 2/3; at RB = 0.5·Ck it gives about 0.979.
                return 1.0 - Math.Pow(RB / Ck, 4) / 3;
            }

            if (RB > 50)
            {
                // Only flags the condition; KL from the elastic formula is still returned.
                slendernessExceeded = true;
            }

            return 0.65 * properties.E * properties.ModulusOfElasticityFactor / (RB * RB * Fb);
        }

        /// <summary>
        /// Ck = sqrt(0.97·E·Kse·Kte / factored Fb). A larger factored Fb lowers Ck, so stronger
        /// members reach the elastic range at a smaller slenderness.
        /// </summary>
        private double CalculateCk(CsaProductProperties properties, double factoredFb)
        {
            return Math.Sqrt(0.97 * properties.E * properties.ServiceConditionFactors.Kse * properties.ServiceConditionFactors.Kte / factoredFb);
        }

        /// <summary>
        /// Non-glulam products always use FbNegative. Glulam uses FbNegative when the top is in
        /// tension and FbPositive otherwise, so with the default false CalculateKL sees FbPositive
        /// for glulam. The chosen value is multiplied by the load duration, repetitive bending,
        /// service and treatment factors.
        /// </summary>
        private double FactoredBendingStrength(CsaProductProperties properties, double ldf, bool inTensionAtTop = false)
        {
            double Fb;
            if ((properties.IsGlulam && inTensionAtTop) || !properties.IsGlulam)
            {
                Fb = properties.FbNegative;
            }
            else
            {
                Fb = properties.FbPositive; 
            }

            return Fb * ldf * properties.RepetitiveMemberFactors.BendingFactor *
                properties.ServiceConditionFactors.Ksb * properties.ServiceConditionFactors.Kto;
        }

        /// <summary>
        /// Dimensional moment capacity: Phi × factored Fb × S × Kzb × KL.
        /// </summary>
        private double GetMomentCapacityOfDimensional(CsaProductProperties properties, float ldf, double kl, double s)
        {
            double Fb = this.FactoredBendingStrength(properties, ldf);
            return Phi * Fb * s * properties.SizeFactors.Kzb * kl;
        }

        /// <summary>
        /// Glulam applies the smaller of its size factor and KL, not their product.
        /// </summary>
        private double GetMomentCapacityOfGlulam(CsaProductProperties properties, float ldf, double kl, AnalysisSolution combination, double s, bool inTensionAtTop)
        {
            double Fb = this.FactoredBendingStrength(properties, ldf, inTensionAtTop);
            double kzbg = CalculateKzbg(properties.Width, combination.Moment);
            return Phi * Fb * s * Math.Min(kzbg, kl);
        }

        /// <summary>
        /// Size factor from the product width and the longest transition of the moment diagram,
        /// both converted to metres: 1.03·(b·L)^−0.18, capped at 1.0. Example: b = 0.2 m and L = 10
        /// m give 1.03 × 2^−0.18 ≈ 0.909. Any b·L below about 1.18 m² hits the cap.
        /// </summary>
        private double CalculateKzbg(double productWidth, Diagram<Polynomial> momentDiagram)
        {
            double x_Meters = UnitsAPI.Convert<LengthMeasurementUnit, double>(productWidth, LengthMeasurementUnit.Foot, LengthMeasurementUnit.Metre);
            double LAtMax_Meters = UnitsAPI.Convert<LengthMeasurementUnit, double>(AnalysisResultInspection.CalculateLongestDiagramTransition(momentDiagram), LengthMeasurementUnit.Foot, LengthMeasurementUnit.Metre);
            return Math.Min(1.0, 1.03 * Math.Pow(x_Meters * LAtMax_Meters, -0.18));
        }

        /// <summary>
        /// I-joist moment capacity: tabulated moment resistance with the same modifiers as sawn Fb,
        /// times KL.
        /// </summary>
        private double GetMomentCapacityOfIJoist(CsaProductProperties properties, float ldf, double kl)
        {
            return Phi * properties.MomentResistanceIJoist * ldf * properties.RepetitiveMemberFactors.BendingFactor *
                properties.ServiceConditionFactors.Ksb * properties.ServiceConditionFactors.Kto * kl;
        }

        /// <summary>
        /// Structural composite lumber uses the same formula as dimensional lumber.
        /// </summary>
        private double GetMomentCapacityOfStructuralCompositeLumber(CsaProductProperties properties, float ldf, double kl, double s)
        {
            double Fb = this.FactoredBendingStrength(properties, ldf);
            return Phi * Fb * s * properties.SizeFactors.Kzb * kl;
        }

        /// <summary>
        /// Bearing capacity. The area is depth × width scaled by min(plies, 2)/plies, so one or two
        /// plies use the full width and three plies use two thirds of it. The result is Phi × Fcp ×
        /// area × KZcp × 2/3, with no load duration factor.
        /// </summary>
        protected override double GetDimensionalAndGlulamConcentratedLoadCapacity(ProductProperties properties)
        {
            CsaProductProperties csaProps = properties as CsaProductProperties;
            double bearingArea = properties.Depth * properties.Width * Math.Min(properties.Plies, 2) / properties.Plies;
            return Phi * csaProps.Fcp * bearingArea * csaProps.SizeFactors.KZcp * 2.0 / 3.0;
        }

        /// <summary>
        /// Distributed loads reuse the concentrated-load capacity unchanged.
        /// </summary>
        protected override double GetDimensionalAndGlulamDistributedLoadCapacity(ProductProperties properties)
        {
            return this.GetDimensionalAndGlulamConcentratedLoadCapacity(properties);
        }

        /// <summary>
        /// The spanning builder receives useBareJoistLoadCombinations, so
        /// UseBareJoistLoadCombinations must be set before this call.
        /// </summary>
        internal override LoadDurationFactorsBuilder GetLoadDurationFactorsBuilder(IEnumerable<LoadingResult<LoadFragmentIdentifier, AnalysisSolution>> analysisSolutionFragments, float slope, bool roofBeamMovingLoadCA)
        {
            return new CsaSpanningLoadDurationFactorsBuilder(analysisSolutionFragments, slope, this.useBareJoistLoadCombinations, roofBeamMovingLoadCA);
        }

        internal override LoadDurationFactorsBuilder GetAxialLoadDurationFactorsBuilder(IEnumerable<LoadingResult<LoadFragmentIdentifier, List<AxialLoad>>> axialLoadFragments)
        {
            return new CsaAxialLoadDurationFactorsBuilder(axialLoadFragments);
        }

        /// <summary>
        /// Permanent deflection is checked and elastic deflection is not.
        /// </summary>
        internal override bool ConsiderPermanentDeflection
        {
            get
            {
                return true;
            }
        }

        internal override bool ConsiderElasticDeflection
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Only joists get the vibration-controlled span check.
        /// </summary>
        internal override bool ConsiderCvcCheck
        {
            get
            {
                return this.memberType == DesignEngineMemberType.Joist;
            }
        }

        /// <summary>
        /// Fixed-point search for the vibration-controlled span. Each pass feeds the previous span
        /// back into CalculateVibrationControlledSpan, until two successive spans differ by no more
        /// than 0.05 in or 100 passes have run. controlledSpan reports the longest span in feet,
        /// not the computed span.
        /// </summary>
        internal override float CvcRatioCalculation(ProductProperties properties, bool isCSA086_14, out float controlledSpan)
        {
            controlledSpan = this.longestSpanInch / 12.0f;

            float lv_last, lv;
            lv = lv_last = this.longestSpanInch;

            int count = 0;
            do
            {
                count++;
                lv_last = lv;
                lv = CalculateVibrationControlledSpan(
                    properties,
                    lv_last,
                    this.deckingThicknessInch,
                    this.deckingType,
                    this.ceilingType,
                    this.ceilingThicknessInch,
                    this.deckingAttachmentType,
                    this.rowsStrapping,
                    this.strappingType,
                    this.Kspan,
                    this.rowsBlocking,
                    this.blockingBridging,
                    isCSA086_14);
            }
            while (Math.Abs(lv_last - lv) > 0.05f && count < 100);
            // Reaching the pass limit returns a fixed ratio of 10 instead of using an unconverged
            // span.
            if (count == 100)
            {
                return 10.0f; 
            }

            // The average of the two recorded minimum bearing lengths, taken as feet, is converted
            // to inches and removed from the allowed span.
            lv -= ((this.minBearingLengthRight + this.minBearingLengthLeft) / 2.0f) * 12.0f; // Convert from ft to inch

            // Example: a longest span of 192 in, a converged span of 200 in and no recorded
            // bearing lengths give 0.96. The ratio exceeds 1 whenever the longest span is longer
            // than the reduced vibration span.
            return this.longestSpanInch / lv;
        }

        /// <summary>
        /// Longest unsupported length in inches. It starts from the left and right overhangs, then
        /// checks each clear distance between neighbouring sorted supports from right to left. A
        /// span replaces the current longest only when strictly greater, so overhangs win ties, and
        /// among equal interior spans the rightmost is kept.
        /// </summary>
        private float LongestSpan(List<ISupport> sortedSupports, ProductProperties productProperties, bool designPass, float lengthInch)
        {
            float longestSpan = float.MinValue;

            // Find the first and last supports on the member
            longestSpan = Math.Max(sortedSupports[0].Start(LengthMeasurementUnit.Inch), longestSpan);
            // Right overhang: member length minus the last support's end. A support that ends at
            // the member end gives 0.
            longestSpan = Math.Max(lengthInch - sortedSupports[sortedSupports.Count - 1].End(LengthMeasurementUnit.Inch), longestSpan);

            // Iterate through the remaining supports
            float minimumEndSupportLength = (float)productProperties.MinimumEndSupportLength;
            // Pairs support i with support i − 1, so a single support produces no interior span.
            for (int i = sortedSupports.Count - 1; i > 0; i--)
            {
                float bearingLengthLeft = 0.0f, bearingLengthRight = 0.0f, span;

                // Calculation of span used in MDFixed does not use the visible end of support
                // Removing the visible end of supports in here to match existing behavior as much as possible.
                // The calculated CVC value in MDFixed appears to be incorrect
                // In the case of a center support for a multi-span joist, this curently overestimates the CVC value
                span = sortedSupports[i].Start(LengthMeasurementUnit.Inch) - sortedSupports[i - 1].End(LengthMeasurementUnit.Inch);
                // With designPass, a pair whose left support starts at the member origin records
                // the minimum end support length as bearingLengthRight. A pair whose right support
                // ends at memberLength records it as bearingLengthLeft. Example: supports at 0–3.5
                // in and 236.5–240 in on a flat 20 ft member give a 233 in span, with both lengths
                // recorded.
                if (designPass)
                {
                    if (Math.Abs(sortedSupports[i - 1].Start(LengthMeasurementUnit.Foot)) < FragmentUtility.ToleranceDistance_Feet)
                    {
                        bearingLengthRight = minimumEndSupportLength;
                    }
                    if (Math.Abs(sortedSupports[i].End(LengthMeasurementUnit.Foot) - this.memberLength) < FragmentUtility.ToleranceDistance_Feet)
                    {
                        bearingLengthLeft = minimumEndSupportLength;
                    }
                }

                // All supports need to pass
                if (span > longestSpan)
                {
                    longestSpan = span;
                    // The bearing fields change only together with the longest span, so they
                    // always describe the governing interior pair.
                    this.minBearingLengthLeft = bearingLengthLeft;
                    this.minBearingLengthRight = bearingLengthRight;
                }
            }

            return longestSpan;
        }

        /// <summary>
        /// This is the equation for beam shear deflection derived from the Timoshenko beam theory.
        /// </summary>
        private static float ShearDeflectionConstant(ProductProperties properties, out float shearArea, out float G1)
        {
            if (properties.Product.MaterialDetails as IJoistEwpInfo != null)
            {
                IJoistEwpInfo joistProps = properties.Product.MaterialDetails as IJoistEwpInfo;
                // Depth is stored in feet, so multiplying by 12 gives inches before the two flange
                // depths are removed.
                shearArea = joistProps.EffectiveWebThickness(LengthMeasurementUnit.Inch) * ((float)properties.Depth * 12.0f - joistProps.FlangeDepth(LengthMeasurementUnit.Inch) * 2.0f); // Depth must be in inches
                if (joistProps.EffectiveWebThickness(LengthMeasurementUnit.Inch) > 0.40625f)
                {
                    G1 = 191000;
                }
                else
                {
                    G1 = 174000;
                }
            }
            else
            {
                shearArea = (float)(properties.Depth * 12.0 * properties.Width * 12.0); // In^2
                G1 = (float)properties.E / 144.0f / 16.0f;
            }

            float A3 = 5.0f / 6.0f * shearArea;
            return 8.0f * G1 * A3;
        }

        /// <summary>
        /// The span stiffness coefficient, Kspan
        /// </summary>
        private static float SpanStiffnessCoefficient(float Ltot, float continuousSpanCVC, float L, bool isCSA086_14)
        {
            if ((L / Ltot) <= continuousSpanCVC)
            {
                return isCSA086_14 ? 1.4f : 1.2f;
            }
            else
            {
                return 1.0f;
            }
        }

        /// <summary>
        /// Computes one trial vibration-controlled span in inches for trial span Lv. It builds the
        /// joist stiffness including shear, adds partly composite subfloor and gypsum ceiling
        /// action into a system stiffness Cv, and combines Cv with transverse stiffness from
        /// subfloor, ceiling, strapping and blocking into two empirical ratios. It returns the
        /// largest of three span formulas. CvcRatioCalculation calls it repeatedly because the
        /// result depends on Lv.
        /// </summary>
        private static float CalculateVibrationControlledSpan(ProductProperties properties, float Lv, float deckingThickness, DeckingType deckingType, CeilingType ceilingT, float thicknessCeiling, DeckingAttachmentType deckingAttachmentType, int rowsStrapping, StrappingType strappingType, float Kspan, int rowsBlocking, BlockingPly blockingBridging, bool isCSA086_14)
        {
            // Area and bending stiffness are converted from foot-based to inch-based units; every
            // later term works in pounds and inches.
            float AJoist = (float)properties.A * 12 * 12; // in^2
            float EIJoist = (float)properties.ProductEI * 12 * 12; // lb-in^2
            float ShearStiffnessCoeffK = 0.0f;
            IIShapeEWPProperties ewpProps = null;
            if (properties.Product.MaterialDetails as IJoistEwpInfo != null)
            {
                // I-shape properties are requested for the Canadian standard when the properties
                // are CsaProductProperties, and for the United States otherwise. A null result or
                // a zero coefficient falls back to ShearDeflectionConstant.
                LormeNix.EngineeringInterfaces.DesignStandard design = LormeNix.EngineeringInterfaces.DesignStandard.UnitedStates;
                if (properties as CsaProductProperties != null)
                {
                    design = LormeNix.EngineeringInterfaces.DesignStandard.Canada;
                }

                ewpProps = (properties.Product.MaterialDetails as IJoistEwpInfo).GetIShapeEWPProperties(design);
                if (ewpProps != null)
                {
                    ShearStiffnessCoeffK = ewpProps.ShearStiffnessCoeffK;
                }
            }

            if (ShearStiffnessCoeffK == 0.0f)
            {
                float shearArea;
                float G1;
                ShearStiffnessCoeffK = ShearDeflectionConstant(properties, out shearArea, out G1); // lb/in
            }

            // Effective bending stiffness with shear included: Lv²/(Lv²/EI + 96/K). Example: Lv =
            // 192 in, EI = 2.3e8 lb·in² and K = 9.25e6 give about 2.16e8, roughly 6% below EI.
            float EJeff = (Lv * Lv) / ((Lv * Lv / EIJoist) + 96.0f / ShearStiffnessCoeffK);

            float EIsf, EIsfp, EAsf, EAsfp;
            // Subfloor stiffnesses, clamped to the first or last table row outside the table's
            // thickness range.
            SubflooringMaterialsTable(deckingThickness, deckingType, isCSA086_14, out EIsf, out EIsfp, out EAsf, out EAsfp);

            float EIgy, EIgyp, EAsyp, tG;
            // A non-gypsum ceiling returns zeros, which removes every ceiling term below.
            GypsumCeilingProperties(ceilingT, thicknessCeiling, out tG, out EIgy, out EIgyp, out EAsyp);

            float strThickness, E05st, Ix;
            strThickness = E05st = Ix = 0.0f;
            // NoStrapping returns zero thickness and modulus, so strapping adds nothing.
            StrappingProperties(strappingType, out strThickness, out E05st, out Ix);

            float Hd = 0.0f; // not used currently
            float Hl = 0.0f; // not used currently
            float ts = 0.0f; // not used currently
            float hJoist = (float)properties.Depth * 12;
            float EAJoist = 0.0f;
            if (ewpProps != null)
            {
                EAJoist = ewpProps.AxialStiffnessOfJoist;
            }

            // Falls back to E converted from per square foot to psi, times the area in square
            // inches. Example: 1.6 million psi × 13.875 in² ≈ 2.22e7 lb.
            if (EAJoist == 0.0f)
            {
                EAJoist = (float)properties.E / 12.0f / 12.0f * AJoist;
            }

            // Joist spacing in inches; it is the spacing used in every per-width term below.
            float Ss = properties.Spacing * 12;

            float EIss = EIsfp + Hd;
            float EIsm = EIgyp;
            // Composite bending stiffness per joist: the joist's effective EI plus the spacing
            // times the subfloor and ceiling stiffness per unit width.
            float Ce = EJeff + Ss * (EIss + EIsm);
            float EAss = EAsfp + Hl;
            float EAsm = EAsyp;

            // Subfloor
            float Scs = Lv / (rowsStrapping + 1); // Subfloor andceiling connections to members Spacing
            float SProp1, SProp2, Lsp1, Lsp2;
            DetermineSlipCoefficients(Lv, Scs, deckingAttachmentType, ceilingT, out SProp1, out SProp2, out Lsp1, out Lsp2);
            // Partly composite axial stiffness of the subfloor: the full stiffness Ss·EA reduced
            // through 1 + 10·Ss·EA/(S·L²). An attachment other than nail or screw leaves S and L
            // at zero, and float division then drives this term to zero.
            float AalphaSpc = Ss * EAss / (1.0f + 10.0f * (Ss * EAss / (SProp1 * Lsp1 * Lsp1)));
            float AalphaSpcSub;
            // A missing gypsum ceiling leaves S2 and L2 at zero, so the ceiling term is set to
            // zero explicitly.
            if (SProp2 == 0 || Lsp2 == 0)
            {
                AalphaSpcSub = 0.0f;
            }
            else
            {
                AalphaSpcSub = Ss * EAsm / (1.0f + 10.0f * (Ss * EAsm / (SProp2 * Lsp2 * Lsp2)));
            }

            // With Hl zero this reduces to half the joist depth plus half the decking thickness. A
            // 9.25 in joist with 0.75 in decking gives 5.0 in.
            float Ys = hJoist / 2.0f + (EAsfp * deckingThickness / 2.0f + Hl * (deckingThickness + ts / 2.0f)) / (EAsfp + Hl); // depth of slip unit center of gravity from beam centroid
            // Distance of the ceiling centroid below the joist centroid: half the joist depth,
            // half the gypsum thickness and the strapping thickness. 9.25, 0.5 and 0.75 in give
            // 5.625 in.
            float Yc = 0.5f * hJoist + 0.5f * tG + strThickness;
            float Ave = EAJoist + AalphaSpc + AalphaSpcSub;
            // Shift of the composite neutral axis, with the subfloor above counted positive and
            // the ceiling below negative.
            float Yc2 = (Ys * AalphaSpc - Yc * AalphaSpcSub) / Ave;
            // Parallel-axis composite stiffness, scaled by Kspan for continuous spans.
            float Cv = Kspan * (Ce + AalphaSpc * Ys * Ys + AalphaSpcSub * Yc * Yc - Ave * Yc2 * Yc2); // lb/in^2
            float Gesw = Cv / (Lv * Lv * Lv); // lb/in^2-in

            // Subfloor
            float alpha_sg = 0.585f * EIsf * Lv / (float)Math.Pow(Ss, 3);
            float alpha_pg = 0.585f * EIgy * Lv / (float)Math.Pow(Ss, 3);
            float alpha_strap = 0.0f;

            float Ksp = 0.0f;
            float Sprn = MomentOfInertiaOfStappingMaterial(strappingType);
            // Each strapping row adds E·I·(2x/Lv)^1.71/Ss³, with x the distance to the nearer
            // support from DistanceFromShearElementToNearestSupport. A row at midspan has weight
            // 1, and rows nearer the ends weigh less.
            for (int i = 0; i < rowsStrapping; i++)
            {
                float xsp = DistanceFromShearElementToNearestSupport(Lv, rowsStrapping, i + 1);
                Ksp += E05st * Sprn * (float)Math.Pow(2.0f * xsp / Lv, 1.71) / (float)Math.Pow(Ss, 3);
            }

            float alphaAll = alpha_sg + alpha_pg + alpha_strap + Ksp;

            // Share of longitudinal stiffness in the total, between 0 and 1 when all stiffnesses
            // are positive.
            float Rionew = Gesw / (Gesw + alphaAll);

            // Re-established C1 - Added from Nov/10/2010 spreadsheet
            float ratio1 = 0.0294f + 0.536f * (float)Math.Pow(Rionew, 0.25) + 0.516f * (float)Math.Pow(Rionew, 0.5) - 0.31f * (float)Math.Pow(Rionew, 0.75);

            float b = AJoist;
            // Double-ply blocking doubles the area used for its stiffness.
            if (blockingBridging == BlockingPly.DoublePly)
            {
                b = AJoist * 2;
            }

            // The modulus depends on the blocking type, and is lower only when there is neither
            // strapping nor gypsum.
            float Gblk = ElementShearModulus(blockingBridging, strappingType, tG);
            float Kblk = 0.0f;
            for (int i = 0; i < rowsBlocking; i++)
            {
                float xbf = DistanceFromShearElementToNearestSupport(Lv, rowsBlocking, i + 1);
                // Each blocking row adds Gblk·b/Ss, weighted by (2x/Lv)^1.71 like strapping.
                Kblk += Gblk * b / Ss * (float)Math.Pow(2.0f * xbf / Lv, 1.71);
            }
            float alpha_blk = Kblk / alphaAll;
            float ratio2;
            // NoBlocking sets ratio2 to zero. Otherwise ratio2 is subtracted from ratio1, changing
            // Cv/ratio and so the span.
            if (blockingBridging == BlockingPly.NoBlocking)
            {
                ratio2 = 0.0f;
            }
            else
            {
                ratio2 = -0.00253f - 0.0854f * (float)Math.Pow(Rionew, 0.25) + 0.0797f * (float)Math.Pow(alpha_blk, 0.50) - 0.00327f * alpha_blk;
            }

            // Re-established C2 - Added from Nov/25/2010 spreadsheet
            float ratio = ratio1 - ratio2;
            // Three candidate spans come from Cv/ratio with different exponents, and the largest
            // is used. Example: Cv/ratio = 1e10 gives 342.8, 370.6 and 373.0 in, so 373.0 in.
            float lvc1 = 1.62f * (float)Math.Pow(Cv / ratio, 1.0f / 4.3f);
            float lvcs = 0.172f * (float)Math.Pow(Cv / ratio, 1.0f / 3.0f);
            float lvc2 = 0.656f * (float)Math.Pow(Cv / ratio, 1.0f / 3.63f);
            float lvc3 = Math.Max(lvc1, Math.Max(lvcs, lvc2));

            // Traces only when the trial span is within 1 in of the result, which limits output to
            // passes near convergence.
            if (DesignTraceBuilder.IsTracingActive && Math.Abs(Lv - lvc3) <= 1)
            {
                List<string> traceData = new List<string>();
                traceData.Add("Lv(Last trial span) = " + Lv.ToString() + " inch");
                traceData.Add("Ajoist = " + AJoist.ToString() + " inch2");
                traceData.Add("Spacing = " + Ss.ToString() + " inch");
                traceData.Add("EIjoist = " + EIJoist.ToString() + " lbs/ in * in");
                traceData.Add("EAjoist = " + EAJoist.ToString() + " lbs");
                traceData.Add("Kspan = " + Kspan.ToString());
                traceData.Add("Subfloor = " + deckingType.ToString());
                traceData.Add("Subfloor Thickness = " + deckingThickness.ToString() + " inch");
                traceData.Add("Subfloor Connection = " + deckingAttachmentType.ToString());
                traceData.Add("Ceiling Type = " + ceilingT.ToString());
                traceData.Add("Number of Strapping rows = " + rowsStrapping.ToString());
                traceData.Add("Number of Blocking rows = " + rowsBlocking.ToString());
                traceData.Add("Ks = " + ShearStiffnessCoeffK.ToString());
                traceData.Add("LV1 = " + lvc1.ToString());
                traceData.Add("LV2 = " + lvc2.ToString());
                traceData.Add("LV3 = " + lvc3.ToString());
                traceData.Add("Lvcs = " + lvcs.ToString());

                DesignTraceBuilder.AddTraceElement("CalculateVibrationControlledSpan", traceData);
            }

            return lvc3;
        }

        /// <summary>
        /// Slip modulus and length for the subfloor connection (S1, L1) and for the ceiling (S2,
        /// L2). An unlisted attachment or a non-gypsum ceiling leaves zeros, which the caller turns
        /// into no composite action. Ss here is the connector spacing from the caller, not the
        /// joist spacing.
        /// </summary>
        private static void DetermineSlipCoefficients(
                                float Lv,
                                float Ss,
                                DeckingAttachmentType deckingAttachmentType,
                                CeilingType ceilingT,
                                out float S1,
                                out float S2,
                                out float L1,
                                out float L2)
        {
            S1 = S2 = L1 = L2 = 0.0f;
            if (deckingAttachmentType == DeckingAttachmentType.Nail)
            {
                S1 = 50000;
                L1 = 48;
            }
            else if (deckingAttachmentType == DeckingAttachmentType.Screw)
            {
                S1 = 600;
                L1 = 48;
            }

            if (ceilingT == CeilingType.Gypsum)
            {
                L2 = Lv;
                // The trial span exceeds the connector spacing whenever there is at least one
                // strapping row. Example: Lv = 192 in and two rows give a spacing of 64 and S2 =
                // 75. With no rows the spacing equals Lv, so S2 is 260.
                if (Lv > Ss + 0.001f)
                {
                    S2 = 4800 / Ss; // Based on testing, min/max support conditions each see about half the load when it is at its center
                }
                else
                {
                    S2 = 260; 
                }
            }
        }

        /// <summary>
        /// Moment of inertia for each strapping size. NoStrapping and unlisted types give 0,
        /// removing strapping stiffness.
        /// </summary>
        private static float MomentOfInertiaOfStappingMaterial(StrappingType type)
        {
            switch (type)
            {
                case StrappingType.NoStrapping:
                    return 0.000f;
                case StrappingType.OneByFour:
                    return 0.053f;
                case StrappingType.OneByFourFour:
                    return 0.088f;
                case StrappingType.OneByFive:
                    return 0.123f;
                case StrappingType.OneByFiveFour:
                    return 0.158f;
                case StrappingType.OneByFiveFive:
                    return 0.193f;
                case StrappingType.OneBySix:
                    return 0.422f;
                case StrappingType.OneBySeven:
                    return 0.703f;
                case StrappingType.OneByEight:
                    return 0.984f;
                case StrappingType.OneByNine:
                    return 1.266f;
                case StrappingType.OneByTen:
                    return 1.547f;
                default:
                    return 0.000f;
            }
        }

        /// <summary>
        /// Straight-line interpolation, or extrapolation, through (input1, result1) and (input2,
        /// result2); equal inputs would divide by zero. Example: between 0.5 → 11820 and 0.563 →
        /// 16830, input 0.53 gives about 14206.
        /// </summary>
        private static float Interpolate(float input1, float input2, float result1, float result2, float inputV)
        {
            return ((result2 - result1) / (input2 - input1)) * (inputV - input1) + result1;
        }

        /// <summary>
        /// Rows are spread evenly at L/(Ri + 1) from the left end, and the distance to the nearer
        /// end is returned. Example: L = 192 with three rows gives 48, 96 and 48.
        /// </summary>
        private static float DistanceFromShearElementToNearestSupport(float L, int Ri, int row)
        {
            float distFromLeft = row * (L / ((float)Ri + 1));
            float distFromRight = L - distFromLeft;
            return Math.Min(distFromLeft, distFromRight);
        }

        // All data extracted using the subfloor T&G table used to calculate the series performance ratings
        private static void SubflooringMaterialsTable(float sfThickness, DeckingType deckingType, bool isCSA086_14, out float EIs, out float EIsp, out float EAs, out float EAsp)
        {
            float[] inputThickness;
            float[] inputEIs, inputEIsp, inputEAs, inputEAsp;
            if (deckingType == DeckingType.A115) // OSB Subfloor selected
            {
                if (isCSA086_14)
                {
                    inputThickness = new float[] {   0.5f, 0.563f, 0.594f, 0.625f, 0.688f,    0.75f, 0.813f,  0.875f, 0.938f,     1f, 1.063f,  1.125f, 1.188f,  1.25f };
                    inputEIs =       new float[] { 11820f, 16830f, 19766f, 23090f, 30730f, 39900f, 50730f, 63360f, 77930f, 94580f, 113450f, 134670f, 158390f, 184730f };
                    inputEIsp =      new float[] {  4750f,  6760f,  7939.28f,  9280f, 12350f, 16030f, 20380f, 25460f, 31310f, 38000f,  45580f,  54110f,  63630f,  74220f };
                    inputEAs =       new float[] {436000f,491000f,518036f,545000f,600000f,654000f,709000f,763000f,818000f,872000f, 927000f, 981000f,1036000f,1090000f };
                    inputEAsp =      new float[] {305000f,343000f,361886f,381000f,419000f,457000f,495000f,533000f,571000f,609000f, 647000f, 685000f, 723000f, 761000f };
                }
                else
                {
                    inputThickness = new float[] {   0.5f, 0.563f, 0.594f, 0.625f, 0.688f,    0.75f, 0.813f,  0.875f, 0.938f,     1f, 1.063f,  1.125f, 1.188f,  1.25f };
                    inputEIs =       new float[] { 11820f, 16830f, 19766f, 23090f, 30730f, 39900f, 50730f, 63360f, 77930f, 94580f, 113450f, 134670f, 134670f, 134670f };
                    inputEIsp =      new float[] {  4750f,  6760f,  7939.28f,  9280f, 12350f, 16030f, 20380f, 25460f, 31310f, 38000f,  45580f,  54110f,  54110f,  54110f };
                    inputEAs =       new float[] {436000f,491000f,518036f,545000f,600000f,654000f,709000f,763000f,818000f,872000f, 927000f, 981000f, 981000f, 981000f };
                    inputEAsp =      new float[] {305000f,343000f,361886f,381000f,419000f,457000f,495000f,533000f,571000f,609000f, 647000f, 685000f, 685000f, 685000f };
                }
            }
            else if (deckingType == DeckingType.A212) // T&G Subfloor selected
            {
                if (isCSA086_14)
                {
                    inputThickness = new float[] {   0.5f,  0.625f,   0.688f,   0.75f,  0.813f,   0.875f,     1f,  1.125f,    1.25f };
                    inputEIs =       new float[] { 14470f, 27490f, 39070f, 47240f, 52220f, 74000f, 106210f, 141620f, 185860f };
                    inputEIsp =      new float[] {  3910f,  7920f, 16130f, 16800f, 18190f, 23900f,  39270f,  54570f,  90020f };
                    inputEAs =       new float[] {551000f,551000f, 737000f, 737000f, 742000f, 848000f, 742000f, 914000f, 971000f };
                    inputEAsp =      new float[] {352000f,352000f, 526000f, 526000f, 431000f, 499000f, 628000f, 543000f, 685000f };
                }
                else
                {
                    inputThickness = new float[] {   0.5f,  0.625f,   0.688f,   0.75f,  0.813f,   0.875f,     1f,  1.125f,    1.25f };
                    inputEIs =       new float[] { 14470f, 27490f, 39070f, 47240f, 52220f, 74000f, 106210f, 141620f, 141620f };
                    inputEIsp =      new float[] {  3910f,  7920f, 16130f, 16800f, 18190f, 23900f,  39270f,  54570f,  54570f };
                    inputEAs =       new float[] {551000f,551000f, 737000f, 737000f, 742000f, 848000f, 742000f, 914000f, 914000f };
                    inputEAsp =      new float[] {352000f,352000f, 526000f, 526000f, 431000f, 499000f, 628000f, 543000f, 543000f };
                }
            }
            else // All other materials
            {
                if (isCSA086_14)
                {
                    inputThickness = new float[] {  0.5f, 0.625f,  0.688f,  0.75f, 0.813f, 0.875f,     1f,  1.125f,   1.25f };
                    inputEIs =       new float[] {11490f, 21840f, 31050f, 37540f, 35400f, 53990f,  77000f, 106210f, 132770f };
                    inputEIsp =      new float[] { 3360f,  6810f, 13860f, 14440f, 16820f, 22120f,  36280f,  50450f,  83200f };
                    inputEAs =       new float[] {438000f,438000f, 586000f, 586000f, 571000f, 628000f, 627000f, 742000f, 857000f };
                    inputEAsp =      new float[] {303000f,303000f, 421000f, 452000f, 268000f, 428000f, 628000f, 542000f, 685000f };
                }
                else
                {
                    inputThickness = new float[] {  0.5f, 0.625f,  0.688f,  0.75f, 0.813f, 0.875f,     1f,  1.125f,   1.25f };
                    inputEIs =       new float[] {11490f, 21840f, 31050f, 37540f, 35400f, 53990f,  77000f, 106210f, 106210f };
                    inputEIsp =      new float[] { 3360f,  6810f, 13860f, 14440f, 16820f, 22120f,  36280f,  50450f,  50450f };
                    inputEAs =       new float[] {438000f,438000f, 586000f, 586000f, 571000f, 628000f, 627000f, 742000f, 742000f };
                    inputEAsp =      new float[] {303000f,303000f, 421000f, 452000f, 268000f, 428000f, 628000f, 542000f, 542000f };
                }
            }

            // Starts from the first row, so the outputs are set even if no branch in the loop
            // returns, as with a NaN thickness.
            EIs = inputEIs[0];
            EIsp = inputEIsp[0];
            EAs = inputEAs[0];
            EAsp = inputEAsp[0];
            for (int i = 0; i < inputThickness.Length; i++)
            {
                // Returns the last row when the thickness is above the largest entry, or the first
                // row when the thickness is at or below the smallest entry.
                if ((i == inputThickness.Length - 1 && sfThickness > inputThickness[i]) || (i == 0 && sfThickness <= inputThickness[i]))
                {
                    EIs = inputEIs[i];
                    EIsp = inputEIsp[i];
                    EAs = inputEAs[i];
                    EAsp = inputEAsp[i];
                    return;
                }
                else if (sfThickness <= inputThickness[i])
                {
                    EIs = Interpolate(inputThickness[i - 1], inputThickness[i], inputEIs[i - 1], inputEIs[i], sfThickness);
                    EIsp = Interpolate(inputThickness[i - 1], inputThickness[i], inputEIsp[i - 1], inputEIsp[i], sfThickness);
                    EAs = Interpolate(inputThickness[i - 1], inputThickness[i], inputEAs[i - 1], inputEAs[i], sfThickness);
                    EAsp = Interpolate(inputThickness[i - 1], inputThickness[i], inputEAsp[i - 1], inputEAsp[i], sfThickness);
                    return;
                }
            }
        }

        // All data extracted using the table used for T & C limit connections & strapping
        private static void StrappingProperties(StrappingType type, out float strThickness, out float E05st, out float Ix)
        {
            E05st = 580130; // psi
            float thicknessAt1x4 = 0.75f;
            float thickeknessAt1x6 = 1.5f;

            switch (type)
            {
                case StrappingType.OneByFour:
                    Ix = 0.053f;
                    strThickness = thicknessAt1x4;
                    break;
                case StrappingType.OneByFourFour:
                    Ix = 0.088f;
                    strThickness = thicknessAt1x4;
                    break;
                case StrappingType.OneByFive:
                    Ix = 0.123f;
                    strThickness = thicknessAt1x4;
                    break;
                case StrappingType.OneByFiveFour:
                    Ix = 0.158f;
                    strThickness = thicknessAt1x4;
                    break;
                case StrappingType.OneByFiveFive:
                    Ix = 0.193f;
                    strThickness = thicknessAt1x4;
                    break;
                case StrappingType.OneBySix:
                    Ix = 0.422f;
                    strThickness = thickeknessAt1x6;
                    break;
                case StrappingType.OneBySeven:
                    Ix = 0.703f;
                    strThickness = thickeknessAt1x6;
                    break;
                case StrappingType.OneByEight:
                    Ix = 0.984f;
                    strThickness = thickeknessAt1x6;
                    break;
                case StrappingType.OneByNine:
                    Ix = 1.266f;
                    strThickness = thickeknessAt1x6;
                    break;
                case StrappingType.OneByTen:
                    Ix = 1.547f;
                    strThickness = thickeknessAt1x6;
                    break;
                default:
                    strThickness = 0.0f;
                    Ix = 0.0f;
                    E05st = 0.0f;
                    break;
            }
        }

        /// <summary>
        /// Non-gypsum ceilings give all zeros. A gypsum ceiling within 0.001 in of 0.625 uses the
        /// 5/8 values, and any other thickness, including 0.75, uses the 1/2 values.
        /// </summary>
        private static void GypsumCeilingProperties(CeilingType ceilingT, float thickness, out float tG, out float EIg, out float EIgp, out float EAgp)
        {
            if (ceilingT != CeilingType.Gypsum)
            {
                tG = 0.0f;
                EIg = 0.0f;
                EIgp = 0.0f;
                EAgp = 0.0f;
                return;
            }

            if (Math.Abs(thickness - 0.625f) < 0.001)
            {
                tG = 0.625f;
                EIg = 6700.0f; // lb-in^2/in
                EIgp = 6000.0f;
                EAgp = 184000f; // lb-in^2
            }
            else
            {
                tG = 0.5f; // inch
                EIg = 2650f; // lb-in^2/in
                EIgp = 2260f;
                EAgp = 108000.0f; // lb-in^2
            }
        }

        /// <summary>
        /// The thickness passed in is tG, which is 0, 0.5 or 0.625, so the &lt; 0.5 test holds only
        /// when there is no gypsum ceiling. Metal bridging gives 1000 or 2000 and single or double
        /// ply blocking gives 1500 or 3000, taking the lower value only with no strapping and no
        /// gypsum. NoBlocking gives 0.
        /// </summary>
        private static float ElementShearModulus(BlockingPly blockingBridg, StrappingType strappingT, float gypsumCeilingThickness)
        {
            if (blockingBridg == BlockingPly.MetalBridging)
            {
                if (strappingT == StrappingType.NoStrapping && gypsumCeilingThickness < 0.5f)
                {
                    return 1000.0f;
                }
                else
                {
                    return 2000.0f;
                }
            }
            else if (blockingBridg == BlockingPly.SinglePly || blockingBridg == BlockingPly.DoublePly)
            {
                if (strappingT == StrappingType.NoStrapping && gypsumCeilingThickness < 0.5f)
                {
                    return 1500.0f; 
                }
                else
                {
                    return 3000.0f;
                }
            }
            else
            {
                return 0.0f;
            }
        }

        /// <summary>
        /// Both filters cast the assembler's provider to LsdLoadCombinations inside a lazy Where,
        /// so a different provider throws InvalidCastException when the result is enumerated, not
        /// when this method returns.
        /// </summary>
        internal override IEnumerable<LoadingResult<LoadCombinationIdentifier, TLoadObject>> CombinationsUsedForServicabilityChecks<TLoadObject>(LoadCombinationAssembler<TLoadObject> assembler)
        {
            return assembler.GetLoadCombinations().Where(result => ((LsdLoadCombinations)assembler.Provider).IsServiceabilityCombination(result.LoadIdentifier));
        }

        internal override IEnumerable<LoadingResult<LoadCombinationIdentifier, TLoadObject>> CombinationsUsedForUltimateLimitChecks<TLoadObject>(LoadCombinationAssembler<TLoadObject> assembler)
        {
            return assembler.GetLoadCombinations().Where(result => ((LsdLoadCombinations)assembler.Provider).IsUltimateLimitCombination(result.LoadIdentifier));
        }

        /// <summary>
        /// Both kinds of concentrated load are always considered.
        /// </summary>
        internal override bool ConsiderConcentratedLoadsOverSupports
        {
            get
            {
                return true;
            }
        }

        internal override bool ConsiderConcentratedLoadsAppliedWithinMemberDepth
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Bearing check at one support. For CsaProductProperties it finds a concentrated load over
        /// the support, sizes the required bearing length and computes the support capacity Qr. For
        /// heavier reactions on products other than I-joists, away from hangers, it runs a Q'r
        /// check on that load with several skip rules. It then checks the supporting member, picks
        /// the governing reaction and capacity, and applies minimum bearing lengths. It can change
        /// concentratedLoads, the reaction fragments and qPrimeConsiderations; other property types
        /// fail with qr at float.MaxValue.
        /// </summary>
        internal override SpanningSupportCapacityAndRequiredBearingLengthResults SpanningSupportCapacityAndRequiredBearingLength(
                                                                                    ProductProperties productProperties,
                                                                                    QPrimeConsiderations qPrimeConsiderations,
                                                                                    bool isHangerCondition,
                                                                                    bool isEndSupport,
                                                                                    float nodeLocation,
                                                                                    float reactionForceY,
                                                                                    float horizontalLength,
                                                                                    float cosSlope,
                                                                                    float supportStrengthPressure,
                                                                                    LoadCombinationIdentifier reactionIdentifier,
                                                                                    float supportLength,
                                                                                    float Lmax,
                                                                                    ISupportedConnection supportedConnection,
                                                                                    IList<Note> notes,
                                                                                    IList<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> concentratedLoads,
                                                                                    IEnumerable<ISupportedConnection> supportedWallConnections,
                                                                                    Dictionary<LoadCombinationIdentifier, float> defaultProductLdfMap,
                                                                                    List<IReactionFragment> frags,
                                                                                    bool designOnSupporting,
                                                                                    LoadDurationFactors loadDurationFactors,
                                                                                    float deadQPrimeR,
                                                                                    float altReaction,
                                                                                    LoadCombinationIdentifier altReactionIdentifier,
                                                                                    out string supportNote,
                                                                                    out bool secondaryBearingWall,
                                                                                    out float qRRatio,
                                                                                    out float qPrimeRRatio,
                                                                                    out float qPrimeR,
                                                                                    out bool showAdjustedLengthNote,
                                                                                    out ISupportSolutionDesignBaseParams designParams)
        {
            bool passed = true;
            qRRatio = 0.0f;
            qPrimeRRatio = 0.0f;
            qPrimeR = 0.0f;
            showAdjustedLengthNote = false;
            bool isTruss = false;
            bool isJoist = false;
            designParams = null;
            supportNote = string.Empty;
            secondaryBearingWall = false;
            float requiredQR;
            float requiredLength;
            float spanningSupportMinimumLength;
            float spanningCapacity;
            float qr;
            float reaction;


            CsaProductProperties csaProductProperties = productProperties as CsaProductProperties;

            if (csaProductProperties != null)
            {
                // First concentrated load that SupportSolutionUtility locates at the supported
                // connection, or null.
                LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad> loadOverSupport = SupportSolutionUtility.FindConcentratedLoadAtLocation(supportedConnection, concentratedLoads).FirstOrDefault();

                // Only when there is no connection at all is a range search made, within ±
                // depth·cosSlope feet of the node. Loads found this way stay in the list and leave
                // isJoist and isTruss false.
                if (loadOverSupport == null && supportedConnection == null)
                {
                    float bearingLengthOffset = (float)(csaProductProperties.Depth * cosSlope);
                    loadOverSupport = FindConcentratedLoadsInXRange(nodeLocation - bearingLengthOffset, nodeLocation + bearingLengthOffset, concentratedLoads).FirstOrDefault();
                }
                else if (loadOverSupport != null)
                {
                    // Removed from the caller's list, so later reads of that list no longer see
                    // this load.
                    concentratedLoads.Remove(loadOverSupport);

                    // Source types are matched by substring; trusses whose source type mentions a
                    // girder are not counted as trusses.
                    isJoist = loadOverSupport.LoadObject.LoadSourceType.Contains("Joist");
                    isTruss = loadOverSupport.LoadObject.LoadSourceType.Contains("Truss") && !loadOverSupport.LoadObject.LoadSourceType.Contains("Girder");
                }

                double ldf = MemberDesignUtilities.GetLdf(defaultProductLdfMap, reactionIdentifier);
                // Factored bearing strength Fcp·KD·Kscp·KT for the reaction's load combination.
                double fcp = CalculateFcp(csaProductProperties, ldf);
                float qPrimeRLoad = 0.0f;
                double fcp_QPrimeR;
                LoadCombinationIdentifier qPrimeR_LoadCombinationIdentifier;
                // Gives the load over the support, scaled by its own load duration factor,
                // together with a matching Fcp. With no load, the load is 0 and Fcp uses the
                // reaction's combination.
                GetQPrimeRValues(loadOverSupport, csaProductProperties, defaultProductLdfMap, loadDurationFactors, deadQPrimeR, out qPrimeRLoad, out fcp_QPrimeR, out qPrimeR_LoadCombinationIdentifier, reactionIdentifier);

                // Table 2 of CSA086-2014 lists the two phi values for the bearing strength.
                const double phi = 0.8;
                const double KB = 1.0;
                double KZcp = csaProductProperties.SizeFactors.KZcp;
                // Example: a 2000 lb reaction, 0.125 ft width, phi 0.8, Fcp of 110,000 lb/ft² and
                // unit KB and KZcp give 2000 / 11000 ≈ 0.182 ft, about 2.18 in.
                requiredLength = BearingLengthRequired(csaProductProperties, reactionForceY, phi, fcp, KB, KZcp);
                // The support length grows to the required length but is then capped at Lmax, so
                // the required length can still exceed the support length.
                supportLength = Math.Max(requiredLength, supportLength);

                supportLength = Math.Min(supportLength, Lmax);

                if (isHangerCondition)
                {
                    // Hanger minimum of 0.125 ft, which is 1.5 in.
                    const float joistMinimumSystemLength = 0.125f; 
                    // Under uplift the length is resized from altReaction, and the minimum is
                    // applied only to dimensional lumber. For a downward reaction the minimum
                    // applies to every product.
                    if (reactionForceY < 0.0f)
                    {
                        requiredLength = BearingLengthRequired(csaProductProperties, altReaction, phi, fcp, KB, KZcp);
                        if (productProperties.Product.MaterialDetails as IDimensionalLumberInfo != null
                            && requiredLength < joistMinimumSystemLength)
                        {
                            requiredLength = joistMinimumSystemLength; // Minimum joist length
                        }
                    }
                    else if (requiredLength < joistMinimumSystemLength)
                    {
                        requiredLength = joistMinimumSystemLength;
                    }
                }

                // Hangers use the required length; other supports use the capped support length.
                float bearingLength = isHangerCondition ? requiredLength : supportLength;
                float bearingArea = (float)csaProductProperties.Width * bearingLength;
                // Plain support capacity, without the two-thirds factor that Q'r uses.
                float supportQR = (float)CalculateQr(bearingArea, phi, fcp, KB, KZcp, false, false);
                reaction = reactionForceY;
                // Simple path for I-joists, for reactions below 900 per ply (2700 for three
                // plies), and for hangers. The ratio is taken against supportQR alone and the
                // fragment's Q'r reactions are cleared.
                if (csaProductProperties.Product.MaterialDetails as IJoistEwpInfo != null || reaction < 900 * productProperties.Plies || isHangerCondition)
                {
                    qr = supportQR;
                    qRRatio = reactionForceY / supportQR;

                    // The fragment is matched by exact equality of NodeLocation.
                    IReactionFragment frag = frags.Where(f => f.NodeLocation == nodeLocation).FirstOrDefault();
                    if (frag != null)
                    {
                        frag.QprimeRReactions.Clear();
                    }

                    requiredQR = reaction;
                    spanningCapacity = qr;
                }
                else
                {
                    // Q'r path for heavier reactions on products other than I-joists.
                    bool showAdjustedLengthNoteInLoop = false;

                    float b = 0.0f;
                    if (supportedConnection != null)
                    {
                        // b and l1 come from the connection in feet. A zero value, or no
                        // connection, falls back to the product width and a default length; the
                        // default length also turns on the adjusted-length note.
                        b = supportedConnection.DimensionB(LengthMeasurementUnit.Foot);
                    }

                    float qprimeRBearingLength = 0.0f;
                    if (supportedConnection != null)
                    {
                        qprimeRBearingLength = supportedConnection.DimensionLb1(LengthMeasurementUnit.Foot);
                    }

                    if (b == 0.0f)
                    {
                        b = (float)csaProductProperties.Width;
                    }

                    if (qprimeRBearingLength == 0.0f)
                    {
                        qprimeRBearingLength = UnitsAPI.ConvertToExternal<LengthMeasurementUnit, float>(3.5f, LengthMeasurementUnit.Foot);  // default max from 086-2014 section 7.8.4.1
                        showAdjustedLengthNoteInLoop = true;
                    }

                    // Example: b = 0.125 ft, l1 = 0.2917 ft and a 0.6 ft support give 0.0557 ft².
                    // The cap is 1.5 × 0.125 × 0.2917 = 0.0547 ft², so the cap applies.
                    bearingArea = b *((qprimeRBearingLength + supportLength) / 2.0f);  // from 086-2014 section 7.8.4.1 b((l+l1)/2)
                    float maxArea = 1.5f * b * qprimeRBearingLength; // Calculation cannot exceed 1.5|G absolute area from 086-2014 section 7.8.4.1
                    bearingArea = Math.Min(bearingArea, maxArea);

                    float l_smallMax = UnitsAPI.ConvertToExternal<LengthMeasurementUnit, float>(1.5f, LengthMeasurementUnit.Foot);  // default max from 086-2014 section 7.8.4.1

                    double smallMaxArea = l_smallMax * ((l_smallMax + supportLength) / 2.0f);  // calculation below for widths for l1 only
                    double smallMaxAreaMaxCalc = (Math.Pow(UnitsAPI.ConvertToExternal<LengthMeasurementUnit, double>(1.5, LengthMeasurementUnit.Foot), 2)) * 1.5;  // 1.5|G x 1.5|G = 1.5^2 * 1.5
                    smallMaxArea = Math.Min(smallMaxArea, smallMaxAreaMaxCalc);  // from exploration this equaltion only results in a different value when the supported end is 0.75 and the bottom chord width is 1.5

                    // Threshold capacity 2/3 × 0.8 × Fcp' × smallMaxArea × KB × KZcp. Loads below
                    // it skip the Q'r check.
                    double qr_qprimer = 2.0f / 3.0f * 0.8f * fcp_QPrimeR * smallMaxArea * KB * KZcp;

                    // Use reaction from necessary bearing area or the reaction not needing an effective bearing area
                    // Capacities must be calculated on the same length
                    // Capacities must use phimax of 0.8 instead of 0.532

                    if (Math.Abs(qPrimeRLoad) < Math.Abs(qr_qprimer) || (supportedConnection != null && !supportedConnection.IsQPrimeRCalculationNeeded))
                    {
                        this.RemoveQprimeRReactionsAtLocation(frags, nodeLocation);
                    }
                    else if (isJoist && qPrimeConsiderations.SkipQPrimeRJoist)
                    {
                        this.RemoveQprimeRReactionsAtLocation(frags, nodeLocation);

                        qPrimeConsiderations.JoistQPrimeRSkippedButNotUnderThreshold = true;
                    }
                    else if (isTruss && qPrimeConsiderations.SkipQPrimeTruss)
                    {
                        this.RemoveQprimeRReactionsAtLocation(frags, nodeLocation);

                        qPrimeConsiderations.TrussQPrimeRSkippedButNotUnderThreshold = true;
                    }
                    else if (loadOverSupport != null && loadOverSupport.LoadObject != null && loadOverSupport.LoadObject.LoadSourceType.Contains("Wall"))
                    {
                        // Secondary Bearing wall
                        float bearingWallWidth = this.WallConnectionWidth(supportedWallConnections, loadOverSupport.LoadObject.Location);
                        if (bearingWallWidth == 0.0f)
                        {
                           bearingWallWidth = b;
                        }
                        
                        // Returns Q'r and also overwrites supportNote and bearingArea through the
                        // ref parameters.
                        qPrimeR = this.SecondaryBearingWallAbAndQrPrime(qPrimeRLoad, qPrimeR, fcp_QPrimeR, KB, KZcp, supportLength, bearingWallWidth, ldf, ref supportNote, ref bearingArea);
                        if (qPrimeR > 0.0f)
                        {
                            qPrimeRRatio = qPrimeRLoad / qPrimeR;
                        }

                        if (supportQR > 0.0f)
                        {
                            qRRatio = reactionForceY / supportQR;
                        }

                        secondaryBearingWall = true;
                    }
                    else
                    {
                        // General Q'r includes the two-thirds factor through isQPrime. The ratio
                        // is set only when a load over the support exists.
                        qPrimeR = (float)CalculateQr(bearingArea, phi, fcp_QPrimeR, KB, KZcp, isSupport: false, isQPrime: true);

                        if (qPrimeR > 0.0f && loadOverSupport != null && loadOverSupport.LoadObject != null)
                        {
                            qPrimeRRatio = qPrimeRLoad / qPrimeR;
                        }

                        if (supportQR > 0.0f)
                        {
                            qRRatio = reactionForceY / supportQR;
                        }

                        string designNote = Strings.Text(MemberDesignStrings.DESIGN_FCPQPRIMER_QPRIMER_QPRIMERRATIO);
                        // The note shows l1 and b converted to inches, the load duration factor,
                        // the load, the capacity and the ratio as a percentage.
                        supportNote = string.Format(designNote, (qprimeRBearingLength * 12.0f).ToString("F3"), (b * 12.0f).ToString("F3"), ldf.ToString("F2"), qPrimeRLoad.ToString("F0"), qPrimeR.ToString("F0"), (qPrimeRRatio * 100.0f).ToString("F2"));
                    }

                    // The support reaction and its capacity govern by default.
                    reaction = requiredQR = reactionForceY;
                    qr = spanningCapacity = supportQR;

                    // Switches to the Q'r load and capacity when its ratio is larger, and only
                    // then can the adjusted-length note show.
                    if (qPrimeRRatio > qRRatio && loadOverSupport != null && loadOverSupport.LoadObject != null) //  if qprimeR ratio is larger use new ratio as deciding check
                    {
                        reaction = qPrimeRLoad;
                        qr = qPrimeR;

                        //  if qprimeR Capacity is greater than support capacity use new bearing length
                        showAdjustedLengthNote = showAdjustedLengthNoteInLoop;
                    }

                    const float maxQPrimeRRatio = 1.00005f;
                    // Only this path adds a Q'r pass condition. A ratio up to 1.00005 still
                    // passes.
                    passed &= maxQPrimeRRatio >= qPrimeRRatio;
                }

                // Capacity of the supporting member: bearing pressure × support length × width ×
                // load duration factor. Hangers get zero and skip the length scaling and the
                // strength check.
                spanningSupportMinimumLength = isHangerCondition ? 0.0f : supportStrengthPressure * supportLength * (float)productProperties.Width * (float)ldf;
                if (Math.Abs(spanningSupportMinimumLength) > 1.0f)
                {
                    // Scales the support length by demand over capacity. Example: a 3000 lb
                    // reaction against 2000 lb over 0.25 ft needs 0.375 ft.
                    float minSupportLength = reactionForceY / spanningSupportMinimumLength * supportLength;
                    if (minSupportLength > requiredLength) // Overstress on support not tracked in Support Solution class
                    {
                        requiredLength = minSupportLength;
                    }
                }

                if (!isHangerCondition)
                {
                    passed &= this.SpanningSupporterStrengthCheck(spanningSupportMinimumLength, reactionForceY, notes);
                }

                float bearingRatio = 0;
                if (spanningSupportMinimumLength > 0)
                {
                    bearingRatio = reactionForceY / spanningSupportMinimumLength;
                }

                // When the supporting member's ratio exceeds both bearing ratios, the plain
                // reaction and supportQR are reported and the adjusted-length note is dropped.
                if (bearingRatio > qPrimeRRatio && bearingRatio > qRRatio)
                {
                    reaction = reactionForceY;
                    qr = supportQR;
                    showAdjustedLengthNote = false;
                }

                // The product's minimum end or intermediate support length puts a floor under the
                // required length.
                double min_length = isEndSupport ? csaProductProperties.MinimumEndSupportLength : csaProductProperties.MinimumIntermediateSupportLength;
                requiredLength = Math.Max(requiredLength, (float)min_length);
                
                designParams = new CsaDesignParams()
                {
                    FCP = (float)productProperties.Fcp, 
                    KSCP = (float)csaProductProperties.ServiceConditionFactors.Kscp,
                    KD = (float)ldf
                };
            }
            else
            {
                // Properties of another standard fail, with an unlimited qr and zero lengths.
                qr = float.MaxValue;
                reaction = 0.0f;
                requiredLength = 0.0f;
                passed = false;
                spanningSupportMinimumLength = 0.0f;
                spanningCapacity = 0.0f;
                requiredQR = 0.0f;
            }

            SpanningSupportCapacityAndRequiredBearingLengthResults results = new SpanningSupportCapacityAndRequiredBearingLengthResults(passed, qr, reaction, requiredLength, spanningSupportMinimumLength, spanningCapacity, requiredQR);
            return results;
        }
        
        /// <summary>
        /// Returns the width of the first wall connection whose start and end strictly contain loc.
        /// A null collection or no match gives 0, and the caller then uses b.
        /// </summary>
        private float WallConnectionWidth(IEnumerable<ISupportedConnection> supportedWallConnections, float loc)
        {
            if (supportedWallConnections != null)
            {
                foreach (ISupportedConnection supportedWallConnection in supportedWallConnections)
                {
                    if (loc > supportedWallConnection.Start(LengthMeasurementUnit.Foot) && loc < supportedWallConnection.End(LengthMeasurementUnit.Foot))
                    {
                        return supportedWallConnection.DimensionB(LengthMeasurementUnit.Foot);
                    }
                }
            }

            return 0.0f;
        }

        /// <summary>
        /// Clears the Q'r reactions of the first fragment whose NodeLocation equals nodeLocation
        /// exactly. A missing fragment or reaction list is ignored.
        /// </summary>
        private void RemoveQprimeRReactionsAtLocation(List<IReactionFragment> frags, float nodeLocation)
        {
            IReactionFragment frag = frags.Where(f => f.NodeLocation == nodeLocation).FirstOrDefault();
            if (frag != null && frag.QprimeRReactions != null)
            {
                frag.QprimeRReactions.Clear();
            }
        }

        /// <summary>
        /// Sizes the bearing for a secondary bearing wall. Ab starts as the area where 2/3 × 0.8 ×
        /// Fcp' × Ab equals the force, and m_limit_5 is the bearing extension that reproduces that
        /// area with the support length. The extension is floored at 0.125 ft and at the
        /// bearing-stress length, and limited to twice the support length. Example: force 4000,
        /// Fcp' 100,000 and b = 0.292 ft with a 0.25 ft support give m ≈ 0.264 ft and Q'r ≈ 4000, a
        /// 100% ratio.
        /// </summary>
        private float SecondaryBearingWallAbAndQrPrime(float force, float qPrimeR, double Fcp_QPrimeR, double KB, double KZcp, float supportLength, float b, double ldf, ref string secondaryBearingNote, ref float Ab)
        {
            Ab = (float)(force * 3.0f / (1.6f * Fcp_QPrimeR * KB * KZcp));
            float m_limit_5 = 2.0f * Ab / b - supportLength;
            const float m_limit_4 = 0.125f; // assuming unitsNA always isImperial = true
            const float m_limit_3 = 0.8f; // phidry
            float m_limit_2 = force / (float)(m_limit_3 * Fcp_QPrimeR * b);
            const float m_limit_1 = 2.0f;
            float m_limit = Math.Max(Math.Max(m_limit_4, m_limit_2), Math.Min(m_limit_5, m_limit_1 * supportLength));
            float l = Math.Min(m_limit * 2.0f, supportLength);
            Ab = b * (m_limit + l) / 2.0f;
            qPrimeR = (float)(2.0f / 3.0f * 0.8 * Fcp_QPrimeR * Ab * KB * KZcp);
            float qprimeRRatio = force / qPrimeR * 100.0f;

            string designNote = Strings.Text(MemberDesignStrings.DESIGN_FCPQPRIMER_QPRIMER_QPRIMERRATIO);
            // The incoming qPrimeR is ignored and overwritten; ldf only feeds this note.
            secondaryBearingNote = string.Format(designNote, (m_limit * 12.0f).ToString("F3"), (b * 12.0f).ToString("F3"), ldf.ToString("F2"), force.ToString("F0"), qPrimeR.ToString("F0"), qprimeRRatio.ToString("F2"));
            return qPrimeR;
        }

        internal override bool SpanningSupporterStrengthCheck(float supportStrengthForce, float designForce, IList<Note> notes)
        {
            bool passed = true;
            // Fails only when capacity plus the force tolerance is still below demand, so a
            // shortfall smaller than the tolerance passes.
            if (supportStrengthForce + FragmentUtility.ToleranceForce_Pounds < designForce) // Tolerance here is to account for rounding in MDFixed
            {
                passed = false;
            }

            return passed;
        }

        /// <summary>
        /// With no load over the support, returns a zero load, the default identifier, and Fcp from
        /// that identifier's load duration factor. Otherwise it flips the load's sign, scales it by
        /// its load duration factor, and computes Fcp with that same factor.
        /// </summary>
        private static void GetQPrimeRValues(
                            LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad> loadOverSupport,
                            CsaProductProperties csaProductProperties, 
                            Dictionary<LoadCombinationIdentifier, float> defaultProductLdfMap,
                            LoadDurationFactors loadDurationFactors,
                            float deadQPrimeR,
                            out float load, 
                            out double qPrimeRFcp, 
                            out LoadCombinationIdentifier identifier,
                            LoadCombinationIdentifier defaultIdentifier = null)
        {
            if (loadOverSupport == null)
            {
                load = 0.0f;
                identifier = defaultIdentifier;
                double qPrimeRldf = MemberDesignUtilities.GetLdf(defaultProductLdfMap, defaultIdentifier);
                qPrimeRFcp = CalculateFcp(csaProductProperties, qPrimeRldf);
                return;
            }

            identifier = loadOverSupport.LoadIdentifier;
            // The lookup allows similar live load cases and uses deadQPrimeR in selecting the
            // factor.
            float loadDurationFactor = loadDurationFactors.GetLoadDurationFactor(loadOverSupport.LoadIdentifier, deadQPrimeR, useSimilarLiveLoadCases: true);
            load = -1.0f * loadOverSupport.LoadObject.Force; // Flip sign to match the default reaction being evaluated
            load = load * loadDurationFactor;

            qPrimeRFcp = CalculateFcp(csaProductProperties, loadDurationFactor);
        }
        
        /// <summary>
        /// Lazy iterator that yields loads whose location falls within the range, widened by the
        /// distance tolerance at both ends. The caller takes only the first match, so enumeration
        /// stops there.
        /// </summary>
        protected static IEnumerable<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> FindConcentratedLoadsInXRange(
                                                                                                      double startXLoc,
                                                                                                      double endXLoc,
                                                                                                      IList<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> concentratedLoads)
        {
            foreach (LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad> result in concentratedLoads)
            {
                OrientedConcentratedLoad loadOrientedConcentratedload = result.LoadObject;
                if (startXLoc <= loadOrientedConcentratedload.Location + FragmentUtility.ToleranceDistance_Feet && loadOrientedConcentratedload.Location <= endXLoc + FragmentUtility.ToleranceDistance_Feet)
                {
                    yield return result;
                }
            }
        }

        #region QPrimeR CSA Calculations

        /// <summary>
        /// Qr = phi × Fcp × Ab × KB × KZcp, reduced to two thirds for Q'r. The trace is written
        /// only when tracing is active and notes are supplied.
        /// </summary>
        private static double CalculateQr(double Ab, double phi, double Fcp, double KB, double KZcp, bool isSupport, bool isQPrime, IList<Note> traceNotes = null)
        {
            double Qr = phi * Fcp * Ab * KB * KZcp;
            if (isQPrime) // Note: this is how it was done in 103-2012
            {
                Qr = (2.0 / 3.0) * Qr;
            }

            TRACE_QrCalcs(Qr, phi, Fcp, Ab, KB, KZcp, isSupport, traceNotes);

            return Qr;
        }

        private static void TRACE_QrCalcs(double Qr, double phi, double Fcp, double Ab, double KB, double KZcp, bool isSupport, IList<Note> notes)
        {
            if (DesignTraceBuilder.IsTracingActive && notes != null)
            {
                string support = (isSupport) ? " for support" : string.Empty;
                // Fcp is divided by 144 and Ab multiplied by 144 for display, turning
                // per-square-foot values into psi and square inches.
                notes.Add(Note.NewInstance(string.Format("Qr{0}={1} lbs (phi={2}, Fcp={3} psi, Ab={4} in^2, KB={5}, KZcp={6})", support, Qr, phi, Fcp / 144.0, Ab * 144.0, KB, KZcp),
                                                                                                    true, false, DesignNoteMessageType.Info));
            }
        }

        /// <summary>
        /// Factored bearing strength: base Fcp × load duration × service condition Kscp × treatment
        /// Kto.
        /// </summary>
        private static double CalculateFcp(CsaProductProperties productProperties, double ldf)
        {
            double Fcp = productProperties.Fcp;
            double KD = ldf;
            double KScp = productProperties.ServiceConditionFactors.Kscp;
            double KT = productProperties.ServiceConditionFactors.Kto;

            return CalculateFcp(Fcp, KD, KScp, KT);
        }

        private static double CalculateFcp(double fcp, double KD, double KScp, double KT)
        {
            return fcp * KD * KScp * KT;
        }
        
        /// <summary>
        /// Compression resistance Pr = multi-ply factor × 0.8 × Fc × gross area × KZc × Kc, where
        /// Kc comes from the slenderness over the given length.
        /// </summary>
        private static double CalculatePr(CsaProductProperties props, double length, double ldf, IList<Note> traceNotes)
        {
            double phi = 0.8; // Table 1 of CSA086-2014
            double A = props.Width * props.Depth;
            double KZ = props.SizeFactors.KZc;
            double Fc = CalculateFc(props, ldf);   
            double Kc = CalculateKc(props, length, Fc);

            double multiPlyFactor = props.AxialFactors.MultiPlyFactor;

            double Pr = multiPlyFactor * phi * Fc * A * KZ * Kc;

            TRACE_PrCalcs(Pr, multiPlyFactor, phi, Fc, A, KZ, Kc, traceNotes);

            return Pr;
        }
        
        private static void TRACE_PrCalcs(double Pr, double multiPlyFactor, double phi, double Fc, double A, double Kz, double Kc, IList<Note> traceNotes)
        {
            if (DesignTraceBuilder.IsTracingActive && traceNotes != null)
            {
                traceNotes.Add(Note.NewInstance(string.Format("Pr={0} lbs (pliesFactor={1:0.00}, phi={2:0.00}, Fc={3} psi, A={4:0.00} in^2, Kz={5:0.00}, Kc={6:0.0000})",
                                                    Pr, multiPlyFactor, phi, MemberDesignUtilities.TRACE_PsfToPsi(Fc), A * 144, Kz, Kc),
                                      true, false, DesignNoteMessageType.Info));
            }
        }

        /// <summary>
        /// Required length = reaction / (width × phi × Fcp × KB × KZcp), floored at zero, so an
        /// uplift reaction needs no length.
        /// </summary>
        private static float BearingLengthRequired(CsaProductProperties productProperties, float worstReaction, double phi, double Fcp_Qr, double KB, double KZcp)
        {
            return Math.Max((float)(worstReaction / (productProperties.Width * phi * Fcp_Qr * KB * KZcp)), 0.0f); 
        }

        /// <summary>
        /// Returns capacity per unit of bearing area: compression uses Pr and any other direction
        /// uses Tr. Properties of another standard return 0.
        /// </summary>
        internal override double AxialLoadCapacity(ProductProperties productProperties, double length, Dictionary<LoadCombinationIdentifier, float> defaultProductLdfMap, LoadingResult<LoadCombinationIdentifier, AxialLoad> criticalAxialResult, double bearingArea, IList<Note> notes)
        {
            CsaProductProperties csaProperties = productProperties as CsaProductProperties;
            if (csaProperties != null)
            {
                double ldf = MemberDesignUtilities.GetLdf(defaultProductLdfMap, criticalAxialResult.LoadIdentifier);
                if (criticalAxialResult.LoadObject.Direction == AxialForceDirection.Compression)
                {
                    return CalculatePr(csaProperties, length, ldf, notes) / bearingArea;
                }
                else
                {
                    return CalculateTr(csaProperties, ldf, notes) / bearingArea;
                }
            }

            return 0.0;
        }

        internal override double SlendernessRatio(ProductProperties productProperties, double length)
        {
            return CalculateCc(productProperties, length);
        }

        /// <summary>
        /// CalculateQr multiplies by the same area that is divided out here, so the result is 0.8 ×
        /// factored Fcp regardless of bearing area.
        /// </summary>
        internal override double CapacityForSupportUnderVerticalMember(ISupport support, ProductProperties props, double bearingArea, double ldf, IList<Note> traceNotes)
        {
            return this.CapacityForceForSupportUnderVerticalMember(support, props, bearingArea, ldf, traceNotes) / bearingArea;
        }

        private double CapacityForceForSupportUnderVerticalMember(ISupport support, ProductProperties props, double bearingArea, double ldf, IList<Note> traceNotes)
        {
            // B5.1 Instead of example B3.12; determines capacity of supports under vertical members
            double Fp_90 = support != null ? support.Strength(PressureMeasurementUnit.PoundForcePerSquareInch) : props.Fcp;
            double KD = ldf;
            float Pr_width = UnitsAPI.Convert<LengthMeasurementUnit, float>((float)props.SingleWidth, LengthMeasurementUnit.Foot, LengthMeasurementUnit.Millimetre);
            // Service and treatment factors are recomputed from the member width in millimetres,
            // not taken from the stored factors. KB and KZcp are fixed at 1.
            double KScp = ServiceConditionFactor(props, Pr_width);
            double KT = TreatmentFactor(props, Pr_width);
            double Fcp = CalculateFcp(Fp_90, KD, KScp, KT);
            // Below are CSA Parameters vs. NDS
            double KB = 1.0; // KZbrg == KB
            double KZcp = 1.0; // KZb
            double phiCompressP = 0.8; // phimax
            return CalculateQr(bearingArea, phiCompressP, Fcp, KB, KZcp, isSupport: true, isQPrime: false, traceNotes: traceNotes);
        }

        /// <summary>
        /// Returns NaN when AxisDesignValues is 0, and 1.0 for a length within the distance
        /// tolerance. Otherwise it returns length over the member's axis dimension; 10 ft over
        /// 0.2917 ft gives about 34.3.
        /// </summary>
        private static double CalculateCc(ProductProperties productProperties, double length)
        {
            double Cc = double.NaN;
            if (productProperties.AxisDesignValues != 0)
            {
                Cc = 1.0; // calculation principle axis
                if (length > FragmentUtility.ToleranceDistance_Feet)
                {
                    double memberAxisDistance = MemberDesignUtilities.ProductAxisDistance(productProperties, false);
                    Cc = length / memberAxisDistance; // Slenderness ratio of length/min(dx|dy)
                }
            }

            return Cc;
        }

        /// <summary>
        /// Kc = 1 / (1 + Fc·KZc·Cc³ / (35·Emin·KSE·KTE)), with KTE read from Kto. Example: Cc = 20
        /// and Fc·KZc/(Emin·KSE·KTE) = 0.002 give 8000 × 0.002 / 35 ≈ 0.457, so Kc ≈ 0.686. A NaN
        /// Cc makes Kc NaN.
        /// </summary>
        private static double CalculateKc(CsaProductProperties csaProps, double length, double Fc)
        {
            double Emin = csaProps.Emin; // duration
            double KTE = csaProps.ServiceConditionFactors.Kto;
            double KSE = csaProps.ServiceConditionFactors.Kse;
            double KZc = csaProps.SizeFactors.KZc;
            double Cc = CalculateCc(csaProps, length);

            double numer = Fc * KZc * Cc * Cc * Cc;
            double denom = 35.0 * Emin * KSE * KTE; // Instability
            return 1.0 / (1.0 + numer / denom);
        }
        
        /// <summary>
        /// Factored compression strength: base Fc × load duration × vertical compression repetitive
        /// factor × service Ksc × treatment Kto.
        /// </summary>
        private static double CalculateFc(CsaProductProperties props, double ldf)
        {
            double KH_C = props.RepetitiveMemberFactors.VerticalCompressionFactor;
            double Fc = props.Fc;
            double Kd = ldf;
            double Ksc = props.ServiceConditionFactors.Ksc;
            double Kto = props.ServiceConditionFactors.Kto;
            return Fc * Kd * KH_C * Ksc * Kto; // Note formula order is in order of table B9
        }

        /// <summary>
        /// Tension resistance uses the class Phi of 0.9, the gross area width × depth, and the size
        /// factor KZt.
        /// </summary>
        private static double CalculateTr(CsaProductProperties props, double ldf, IList<Note> traceNotes = null)
        {
            double Ft = CalculateFt(props, ldf, traceNotes);
            double An = props.Width * props.Depth;
            double KZ = props.SizeFactors.KZt;
            double phiMax = Phi;
            double Tr = phiMax * Ft * An * KZ;
            TRACE_TrCalcs(Tr, phiMax, Ft, An, KZ, traceNotes);
            return Tr;
        }

        private static void TRACE_TrCalcs(double Tr, double phi, double Ft, double An, double Kz, IList<Note> traceNotes)
        {
            if (DesignTraceBuilder.IsTracingActive && traceNotes != null)
            {
                traceNotes.Add(Note.NewInstance(string.Format("Tr={0} lbs (phi={1:0.00}, Ft={2} psi, An={3:0.00} in^2, Kz={4:0.00})",
                                                                                        Tr, phi, Ft / 144, An * 144, Kz),
                                                                                     true, false, DesignNoteMessageType.Info));
            }
        }
        
        /// <summary>
        /// Factored tension strength: base Ft × load duration × vertical tension repetitive factor
        /// × service Kst × treatment Kto.
        /// </summary>
        private static double CalculateFt(CsaProductProperties props, double ldf, IList<Note> traceNotes)
        {
            // Note: this method of calculation works for VERTICAL tension, not HORIZONTAL (rafter) tension - which needs:
            // rafter tension test (Kzt) for truss rafters, and Kl
            // See Table B7 below for more detail
            double ft = props.Ft;
            double Kh = props.RepetitiveMemberFactors.VerticalTensionFactor;
            double Kd = ldf;
            double Kst = props.ServiceConditionFactors.Kst;
            double Kt = props.ServiceConditionFactors.Kto;

            double Ft = ft * Kd * Kh * Kst * Kt; // note formula order is in order of table B7

            TRACE_FtCalcs(Ft, ft, Kd, Kh, Kst, Kt, traceNotes);

            return Ft;
        }

        private static void TRACE_FtCalcs(double Ft, double ft, double Kd, double Kh, double Kst, double Kt, IList<Note> traceNotes)
        {
            if (DesignTraceBuilder.IsTracingActive && traceNotes != null)
            {
                traceNotes.Add(Note.NewInstance(string.Format("Ft={0} psi (ft={1} psi, Kd={2:0.00}, Kh={3:0.00}, Kst={4:0.00}, Kt={5:0.00})",
                                                                                MemberDesignUtilities.TRACE_PsfToPsi(Ft), MemberDesignUtilities.TRACE_PsfToPsi(ft), Kd, Kh, Kst, Kt),
                                                                             true, false, DesignNoteMessageType.Info));
            }
        }
        
        /// <summary>
        /// Works in newtons and millimetres. It converts the load difference, the single-ply width
        /// and the fastener diameter, and computes treatment and service factors from the ply
        /// width. Bolts use plies − 1 shear planes. Screws thicker than 5.48 mm use the lag screw
        /// solution, and thinner screws use the nail formula with the wood screw yield chart. Nails
        /// pass 1 as ns. Any other fastener type returns null.
        /// </summary>
        internal override ConnectionResults CreatePlyToPlySolution(float maximumSideLoadDifference, ProductProperties productProperties, IHorizontalMemberPayload payload, IFastener fastener)
        {
            float maximumSideLoadDifferenceN = UnitsAPI.Convert<ForceMeasurementUnit, float>(maximumSideLoadDifference, ForceMeasurementUnit.PoundForce, ForceMeasurementUnit.Newton);
            float slope = payload.Slope(AngleMeasurementUnit.Radian);
            float baseMemberWidthInMM = UnitsAPI.Convert<LengthMeasurementUnit, float>((float)productProperties.SingleWidth, LengthMeasurementUnit.Foot, LengthMeasurementUnit.Millimetre);
            float fastenerDiameterInMm = UnitsAPI.Convert<LengthMeasurementUnit, float>(fastener.Diameter(LengthMeasurementUnit.Foot), LengthMeasurementUnit.Foot, LengthMeasurementUnit.Millimetre);
            float Kt = this.TreatmentFactor(productProperties, baseMemberWidthInMM);
            float Ksf = this.ServiceConditionFactor(productProperties, baseMemberWidthInMM);
            int ns = productProperties.Plies - 1;

            if (fastener.TypeFastener == PreferredFastener.Bolt)
            {
                return this.CreatePlyToPlyBoltsSolution(maximumSideLoadDifferenceN, productProperties, payload, fastener, ns, Kt, Ksf, slope);
            }
            else if (fastener.TypeFastener == PreferredFastener.Screw)
            {
                return fastenerDiameterInMm > 5.48 ?
                    this.CreatePlyToPlyLagScrewsSolution(maximumSideLoadDifferenceN, productProperties, payload, fastener, fastenerDiameterInMm, baseMemberWidthInMM, Kt, Ksf) :
                    this.CreatePlyToPlyNailsSolution(maximumSideLoadDifferenceN, productProperties, payload, fastener, baseMemberWidthInMM, fastenerDiameterInMm, 1, Kt, Ksf, true);
            }
            else if (fastener.TypeFastener == PreferredFastener.Nail)
            {
                return this.CreatePlyToPlyNailsSolution(maximumSideLoadDifferenceN, productProperties, payload, fastener, baseMemberWidthInMM, fastenerDiameterInMm, 1, Kt, Ksf);
            }

            return null;
        }

        /// <summary>
        /// Nail capacity is computed in newtons, while screw capacity comes from a table treated as
        /// pounds-force; each is converted from its own unit. Any other fastener type returns 0.
        /// </summary>
        internal override double GetPlyToPlyFastenerCapacity(IFastener fastener, ProductProperties productProperties, IHorizontalMemberPayload payload, ForceMeasurementUnit forceUnits)
        {
            double capacity = 0;
            float memberWidthInMM = UnitsAPI.Convert<LengthMeasurementUnit, float>((float)productProperties.SingleWidth, LengthMeasurementUnit.Foot, LengthMeasurementUnit.Millimetre);

            float fastenerDiameterInMM = fastener.Diameter(LengthMeasurementUnit.Millimetre);
            float Kt = this.TreatmentFactor(productProperties, memberWidthInMM);
            float Ksf = this.ServiceConditionFactor(productProperties, memberWidthInMM);
            switch (fastener.TypeFastener)
            {
                case PreferredFastener.Nail:
                    capacity = this.GetNailCapacity(fastenerDiameterInMM, memberWidthInMM, (float)productProperties.SpecificGravity, 1, Kt, Ksf, false);
                    break;
                case PreferredFastener.Screw:
                    capacity = this.GetScrewCapacity(fastener, productProperties);
                    return UnitsAPI.Convert<ForceMeasurementUnit, double>(capacity, ForceMeasurementUnit.PoundForce, forceUnits);
            }

            return UnitsAPI.Convert<ForceMeasurementUnit, double>(capacity, ForceMeasurementUnit.Newton, forceUnits);
        }

        /// <summary>
        /// Dimensional lumber counts as treated unless Treatment is "-", empty, "N" or "No"; a null
        /// Treatment therefore counts as treated. Treated members narrower than 89 mm get 0.75 when
        /// dry and 0.85 when wet, and everything else gets 1.0.
        /// </summary>
        private float TreatmentFactor(ProductProperties productProperties, float memberWidthInMM)
        {
            bool isDimensionalLumber = productProperties.Product.MaterialDetails as IDimensionalLumberInfo != null;
            bool isTreated = false;
            if (isDimensionalLumber)
            {
                string treatment = (productProperties.Product.MaterialDetails as IDimensionalLumberInfo).Treatment;
                if (treatment != "-" && treatment != "" && treatment != "N" && treatment != "No")
                {
                    isTreated = true;
                }
            }

            if (isTreated && !productProperties.IsWet && memberWidthInMM < 89)
            {
                return 0.75f;
            }
            else if (isTreated && productProperties.IsWet && memberWidthInMM < 89)
            {
                return 0.85f;
            }

            return 1.0f;
        }

        /// <summary>
        /// Wet glulam gets 0.9, wet dimensional lumber narrower than 89 mm gets 0.94, and
        /// everything else gets 1.0.
        /// </summary>
        private float ServiceConditionFactor(ProductProperties productProperties, float memberWidthInMM)
        {
            bool isDimensionalLumber = productProperties.Product.MaterialDetails as IDimensionalLumberInfo != null;
            if (productProperties.IsWet && productProperties.IsGlulam)
            {
                return 0.9f;
            }
            else if (isDimensionalLumber && productProperties.IsWet && memberWidthInMM < 89)
            {
                return 0.94f;
            }

            return 1.0f;
        }

        /// <summary>
        /// Fasteners per unit length = load difference / (0.8·Qu·ns), divided across the rows. The
        /// spacing is the smaller of 2 and the reciprocal, times 12, truncated to whole inches.
        /// Example: 20000 N, Qu = 5000 N, one shear plane and two rows give 2.5 per row, 0.4 × 12 =
        /// 4.8 and so 4 in. A zero load difference gives 24 in. Loads above the splitting
        /// resistance return null.
        /// </summary>
        private ConnectionResults CreatePlyToPlyBoltsSolution(float maximumSideLoadDifference, ProductProperties productProperties, IHorizontalMemberPayload payload, IFastener fastener, int ns, float Kt, float Ksf, float theta)
        {
            float ldiff = maximumSideLoadDifference;
            double Qu = this.UnitLateralYieldingResistance(productProperties, fastener, Kt, Ksf, theta);

            double ni_fastener = ldiff / (0.8 * Qu * ns);
            int numberRowsFasteners = DesignStandard.NumberRowsFasteners(productProperties.Depth);
            double hi_fastener = ni_fastener / numberRowsFasteners;
            double tenInchS = Math.Min(2, 1 / hi_fastener);
            if (maximumSideLoadDifference <= this.SplittingResistance(productProperties, numberRowsFasteners, Kt, Ksf))
            {
                int s = (int)(tenInchS * 12);
                return ConnectionResults.NewInstance(fastener.Name, numberRowsFasteners, s, LengthMeasurementUnit.Inch, FastenerPattern.Staggered);
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Embedment strengths come from specific gravity and diameter. The angle theta blends them
        /// into Rd: at 0 Rd equals Fes·Ksf·Kt, and at 90° fi_e·Ksf·Kt. Four yield modes use the
        /// single-ply width t, and the smallest is Qu. Example: gravity 0.42 and a 12.7 mm bolt
        /// give Fes ≈ 18.3 and fi_e ≈ 8.07.
        /// </summary>
        private double UnitLateralYieldingResistance(ProductProperties productProperties, IFastener fastener, double Kt, double Ksf, float theta)
        {
            // Metric Reference — Table 8 Unit Lateral Yielding Resistance for Bolts
            float specificGravity = (float)productProperties.SpecificGravity;
            float D = fastener.Diameter(LengthMeasurementUnit.Millimetre);
            float t = productProperties.Product.MaterialDetails.MaterialWidth(LengthMeasurementUnit.Millimetre);

            float Fyb = 310f;
            float Fes = 50 * specificGravity * (1 - 0.01f * D); // Always use Fes (side) since both sides have the same number of plies
            float fi_e = 22 * specificGravity * (1 - 0.01f * D);

            double Rd = (Fes * fi_e * Ksf * Kt) / ((Fes * Math.Pow(Math.Sin(theta), 2)) + (fi_e * Math.Pow(Math.Cos(theta), 2)));

            double R1 = 0.5 * Rd * D * t;
            double R2 = Rd * D * D * (Math.Pow(Fyb / (12 * Rd), 0.5) + t / (5 * D));
            double R3 = Rd * D * D / 5 * (t / D + t / D);
            double R4 = Rd * D * D * (Math.Pow(Fyb / (3 * Rd), 0.5));

            double Qu = Math.Min(Math.Min(R1, R2), Math.Min(R3, R4));

            this.PlyToPlyBoltsTrace(fastener.Name, fi_e, Qu);

            return Qu;
        }
        
        /// <summary>
        /// Rows are evenly spaced down the depth, and hn is the depth less one row spacing.
        /// Resistance = 9.8·t·sqrt(hn/(1 − hn/d))·Kt·Ksf·plies. Example: d = 235 mm, t = 38 mm, two
        /// rows and unit factors give about 8,070 N per ply.
        /// </summary>
        private float SplittingResistance(ProductProperties productProperties, int numberOfRows, float Kt, float Ksf)
        {
            float t = productProperties.Product.MaterialDetails.MaterialWidth(LengthMeasurementUnit.Millimetre);
            float d = productProperties.Product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Millimetre);
            float height = d / (numberOfRows + 1);
            float hn = d - height;
            return (float)(9.8 * t * Math.Pow(hn / (1 - hn / d), 0.5) * Kt * Ksf * productProperties.Plies);
        }

        /// <summary>
        /// Records the fastener name, fi_e and Qu in the trace when tracing is active.
        /// </summary>
        private void PlyToPlyBoltsTrace(string name, float fiQ, double nu)
        {
            if (DesignTraceBuilder.IsTracingActive)
            {
                XmlRepresentationBuilder builder = new XmlRepresentationBuilder();

                string elementName = "PlyToPlyBoltsFactor";
                string elementValue = name + ":fiQ=" + fiQ.ToString("F3") + ", nu=" + nu.ToString("F3");
                DesignTraceBuilder.AddTraceElement(builder.CreateElement(elementName, elementValue));                
            }
        }

        /// <summary>
        /// Uses the table screw capacity converted to newtons, with the same spacing rule as bolts
        /// but without the 0.8 factor, shear planes or a splitting check. A zero capacity gives a
        /// spacing of 0.
        /// </summary>
        private ConnectionResults CreatePlyToPlyLagScrewsSolution(float maximumSideLoadDifference, ProductProperties productProperties, IHorizontalMemberPayload payload, IFastener fastener, float fastenerDiameterInMM, float memberWidthInMM, float Kt, float Ksf)
        {
            int numberRowsFasteners = DesignStandard.NumberRowsFasteners(productProperties.Depth);
            double capacity = UnitsAPI.Convert<ForceMeasurementUnit, double>(this.GetScrewCapacity(fastener, productProperties), ForceMeasurementUnit.PoundForce, ForceMeasurementUnit.Newton);
            double hi_fastener = maximumSideLoadDifference / capacity / numberRowsFasteners;
            int s = (int)(Math.Min(2.0, 1.0 / hi_fastener) * 12);
            return ConnectionResults.NewInstance(fastener.Name, numberRowsFasteners, s, LengthMeasurementUnit.Inch, FastenerPattern.Staggered);
        }
        
        /// <summary>
        /// Looks up yield strength by fastener name and specific gravity band, from highest band to
        /// lowest; callers treat the value as pounds-force. Example: "WS3" at gravity 0.46 gives
        /// 332. Unlisted names, and gravities below the lowest band, leave 0.
        /// </summary>
        private double GetScrewCapacity(IFastener fastener, ProductProperties productProperties)
        {
            // This is based on the "Screw Yield Strength Modified by Member Specific Gravity" table in the REFERENCES tab in M2
            double specificGravity = productProperties.SpecificGravity;
            double yieldStrength = 0.0;
            switch (fastener.Name)
            {
                case "MIFLK278": 
                    if (specificGravity > 0.5 - FragmentUtility.ToleranceForce_Pounds) yieldStrength = 315;
                    else if (specificGravity > 0.49 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.50) yieldStrength = 310; // Matching M tolreances for imperial;
                    else if (specificGravity > 0.42 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.49) yieldStrength = 265;
                    else if (specificGravity > 0.35 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.42) yieldStrength = 220;
                    break;
                case "MIFLK312": 
                    if (specificGravity > 0.50- FragmentUtility.ToleranceForce_Pounds) yieldStrength = 385;
                    else if (specificGravity > 0.49 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.50) yieldStrength = 325;
                    else if (specificGravity > 0.42 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.49) yieldStrength = 325;
                    else if (specificGravity > 0.35 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.42) yieldStrength = 220;
                    break;
                case "MIFLK412": 
                    if (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) yieldStrength = 400;
                    else if (specificGravity > 0.49 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.50) yieldStrength = 395;
                    else if (specificGravity > 0.42 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.49) yieldStrength = 350;
                    else if (specificGravity > 0.35 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.42) yieldStrength = 300;
                    break;
                case "MIFLK005": 
                    if (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) yieldStrength = 400;
                    else if (specificGravity > 0.49 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.50) yieldStrength = 350;
                    else if (specificGravity > 0.42 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.49) yieldStrength = 350;
                    else if (specificGravity > 0.35 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.42) yieldStrength = 350;
                    break;
                case "MIFLK006": 
                    if (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) yieldStrength = 400;
                    else if (specificGravity > 0.49 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.50) yieldStrength = 395;
                    else if (specificGravity > 0.42 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.49) yieldStrength = 350;
                    else if (specificGravity > 0.35 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.42) yieldStrength = 300;
                    break;
                case "MIFLK634": 
                    if (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) yieldStrength = 400;
                    else if (specificGravity > 0.49 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.50) yieldStrength = 350;
                    else if (specificGravity > 0.42 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.49) yieldStrength = 350;
                    else if (specificGravity > 0.35 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.42) yieldStrength = 300;
                    break;
                case "WS3": 
                    if (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) yieldStrength = 395;
                    else if (specificGravity > 0.49 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.50) yieldStrength = 387;
                    else if (specificGravity > 0.42 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.49) yieldStrength = 332;
                    else if (specificGravity > 0.35 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.42) yieldStrength = 277;
                    break;
                case "WS35": 
                    if (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) yieldStrength = 461;
                    else if (specificGravity > 0.49 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.50) yieldStrength = 387;
                    else if (specificGravity > 0.42 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.49) yieldStrength = 387;
                    else if (specificGravity > 0.35 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.42) yieldStrength = 277;
                    break;
                case "WS45":
                    if (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) yieldStrength = 551;
                    else if (specificGravity > 0.49 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.50) yieldStrength = 542;
                    else if (specificGravity > 0.42 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.49) yieldStrength = 480;
                    else if (specificGravity > 0.35 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.42) yieldStrength = 415;
                    break;
                case "WS5":
                    if (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) yieldStrength = 551;
                    else if (specificGravity > 0.49 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.50) yieldStrength = 480;
                    else if (specificGravity > 0.42 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.49) yieldStrength = 480;
                    else if (specificGravity > 0.35 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.42) yieldStrength = 415;
                    break;
                case "WS6":
                    if (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) yieldStrength = 551;
                    else if (specificGravity > 0.49 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.50) yieldStrength = 542;
                    else if (specificGravity > 0.42 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.49) yieldStrength = 480;
                    else if (specificGravity > 0.35 - FragmentUtility.ToleranceForce_Pounds && specificGravity < 0.42) yieldStrength = 415;
                    break;
            }

            return yieldStrength;
        }

        private float LateralStrengthResistance(ProductProperties productProperties, float fastenerDiameterInMM)
        {
            // Note: We currently do NOT have the pattern unit shear factor passed into this solver (or the float unit shear resistance being passed into the fastener solution), we need that to be added first, then the return value could be updated from the recently refactored return value
            float specificGravity = (float)productProperties.SpecificGravity;
            float t1 = productProperties.Product.MaterialDetails.MaterialWidth(LengthMeasurementUnit.Millimetre);
            float D = fastenerDiameterInMM;
            float fi_e = 22 * specificGravity * (1 - 0.01f * D); // Always use Fes (side) since both sides have the same number of plies
            float Fyb = 310;
            float t = productProperties.Product.MaterialDetails.MaterialWidth(LengthMeasurementUnit.Millimetre);
            float height = productProperties.Product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Millimetre);
            int numberRowsFasteners = DesignStandard.NumberRowsFasteners(productProperties.Depth);

            float R1 = fi_e * D * t;
            float R2 = fi_e * D * D * ((float)Math.Pow(Fyb / (12 * fi_e), 0.5) + t / (5 * D));
            float R3 = fi_e * D * D / 5 * (t / D + t / D);
            float R4 = fi_e * D * D * ((float)Math.Pow(Fyb / (3 * fi_e), 0.5));

            return Math.Min(Math.Min(R1, R2), Math.Min(R3, R4));
        }

        private static float GetModificationFactorFromITable(float crossSectionalAreaInMm2, int numberOfRows)
        {
            if (numberOfRows == 2)
            {
                return 1.0f;
            }

            if (crossSectionalAreaInMm2 <= 8000)
            {
                switch (numberOfRows)
                {
                    case 3:
                        return 0.97f;
                    case 4:
                        return 0.92f;
                    case 5:
                        return 0.85f;
                    case 6:
                        return 0.78f;
                    case 7:
                        return 0.71f;
                    case 8:
                        return 0.65f;
                }
            }
            else if (8000 < crossSectionalAreaInMm2 && crossSectionalAreaInMm2 <= 12000)
            {
                switch (numberOfRows)
                {
                    case 3:
                        return 0.98f;
                    case 4:
                        return 0.94f;
                    case 5:
                        return 0.89f;
                    case 6:
                        return 0.84f;
                    case 7:
                        return 0.78f;
                    case 8:
                        return 0.72f;
                }
            }
            else if (12000 < crossSectionalAreaInMm2 && crossSectionalAreaInMm2 <= 18000)
            {
                switch (numberOfRows)
                {
                    case 3:
                        return 1.00f;
                    case 4:
                        return 0.97f;
                    case 5:
                        return 0.93f;
                    case 6:
                        return 0.89f;
                    case 7:
                        return 0.85f;
                    case 8:
                        return 0.80f;
                }
            }
            else if (18000 < crossSectionalAreaInMm2 && crossSectionalAreaInMm2 <= 26000)
            {
                switch (numberOfRows)
                {
                    case 3:
                        return 1.00f;
                    case 4:
                        return 0.99f;
                    case 5:
                        return 0.96f;
                    case 6:
                        return 0.92f;
                    case 7:
                        return 0.89f;
                    case 8:
                        return 0.85f;
                }
            }
            else if (26000 < crossSectionalAreaInMm2 && crossSectionalAreaInMm2 <= 42000)
            {
                switch (numberOfRows)
                {
                    case 3:
                        return 1.00f;
                    case 4:
                        return 1.00f;
                    case 5:
                        return 0.97f;
                    case 6:
                        return 0.94f;
                    case 7:
                        return 0.91f;
                    case 8:
                        return 0.88f;
                }
            }
            else
            {
                switch (numberOfRows)
                {
                    case 3:
                        return 1.00f;
                    case 4:
                        return 1.00f;
                    case 5:
                        return 0.99f;
                    case 6:
                        return 0.96f;
                    case 7:
                        return 0.93f;
                    case 8:
                        return 0.91f;
                }
            }

            return 1.0f;
        }

         private float ReducedPenetrationFactor(float fastenerDiameterInMM, float thicknessInMM)
         {
            if (thicknessInMM <= (5.0f * fastenerDiameterInMM)) // Note: There is not supposed to be a factor applied for more than 8DIA per the spreadsheet (1.0f and not 0.625f)
            {
                return 0.625f;
            }
            else if (thicknessInMM <= (8.0f * fastenerDiameterInMM))
            {
                return 0.625f + (thicknessInMM - (5.0f * fastenerDiameterInMM)) * (1.0f - 0.625f) / (3 * fastenerDiameterInMM);
            }
            else
            {
                return 1.0f;
            }
         }

        private void PlyToPlyScrewsTrace(string name, float Qu, float JG)
        {
            if (DesignTraceBuilder.IsTracingActive)
            {
                XmlRepresentationBuilder builder = new XmlRepresentationBuilder();

                string elementName = "PlyToPlyScrewsFactor";
                string elementValue = name + ":Qu=" + Qu.ToString("F3") + ", JG=" + JG.ToString("F3");
                DesignTraceBuilder.AddTraceElement(builder.CreateElement(elementName, elementValue));
            }
        }

        /// <summary>
        /// Spacing follows the bolt rule, using GetNailCapacity, which already includes the 0.8
        /// factor, shear planes and service factors.
        /// </summary>
        private ConnectionResults CreatePlyToPlyNailsSolution(float maximumSideLoadDifference, ProductProperties productProperties, IHorizontalMemberPayload payload, IFastener fastener, double memberWidthInMM, double fastenerDiameterInMM, int ns, float Kt, float Ksf, bool useWoodScrewYeildStrengthChart = false)
        {
            double Qu = this.GetNailCapacity(fastenerDiameterInMM, memberWidthInMM, (float)productProperties.SpecificGravity, ns, Kt, Ksf, useWoodScrewYeildStrengthChart);

            double ni_fastener = maximumSideLoadDifference / Qu;
            int numberRowsFasteners = DesignStandard.NumberRowsFasteners(productProperties.Depth);
            double hi_fastener = ni_fastener / numberRowsFasteners;
            double tenInchS = Math.Min(2, 1 / hi_fastener);
            int s = (int)(tenInchS * 12);
            return ConnectionResults.NewInstance(fastener.Name, numberRowsFasteners, s, LengthMeasurementUnit.Inch, FastenerPattern.Staggered);
        }

        /// <summary>
        /// Both members are taken as the given width and gravity. Five yield modes are evaluated
        /// and the smallest is multiplied by 0.8·ns·Kt·Ksf. Fyb defaults to 50·(16 − D), so 3.76 mm
        /// gives 612. With the wood screw chart a Fyb of 0 makes R5, and so the capacity, zero.
        /// </summary>
        private double GetNailCapacity(double fastenerDiameterInMM, double memberWidthInMM, float memberSpecificGravity, int ns, float Kt, float Ksf, bool useWoodScrewYeildStrengthChart)
        {
            double t1, t;
            t1 = t = memberWidthInMM;
            double D = fastenerDiameterInMM;
            float spg2 = memberSpecificGravity;
            float spg1 = memberSpecificGravity;
            double fi_e, fi_em;
            fi_e = fi_em = 50 * spg1 * (1 - 0.01 * D);
            double fi_e1 = 110 * Math.Pow(spg1, 1.8) * (1 - 0.01 * D);
            double Fyb = (50 * (16 - D));

            if (useWoodScrewYeildStrengthChart)
            {
                Fyb = CalculateFybasedOnFastenerDiameter(fastenerDiameterInMM);
            }

            double R1 = fi_e * D * t1; 
            double R2 = 0.5 * fi_em * D * t; 
            double R3 = fi_e * D * D * (Math.Pow((fi_e1 * Fyb / (fi_e + fi_e1)) / fi_e / 6, 0.5) + t1 / 5 / D);
            double R4 = fi_e * D * D / 5 * (t1 / D + fi_em * t / fi_e / D);
            double R5 = fi_e * D * D * Math.Pow(2 * fi_e1 * Fyb / 3 / (fi_e + fi_e1) / fi_e, 0.5);

            double Qu = Math.Min(Math.Min(Math.Min(R1, R2), Math.Min(R4, R3)), R5);

            return 0.8 * Qu * ns * Kt * Ksf;
        }

        /// <summary>
        /// Diameters below 3.5 mm give 0, and exactly 3.5 mm gives 690. Between 3.5 and 4.16 mm the
        /// value falls linearly to 620, and between 4.16 and 4.82 mm to 550; 4.82 mm and above give
        /// 550. Examples: 3.83 mm gives 655 and 4.49 mm gives 585.
        /// </summary>
        private static double CalculateFybasedOnFastenerDiameter(double fastenerDiameterInMM)
        {
            const double MINIMUM_DIAMETER_FYb_110 = 3.5;
            const double MINIMUM_DIAMETER_FYb_90 = 4.16;
            const double MINIMUM_DIAMETER_FYb_80 = 4.82;
            double Fyb = 550.0;

            if (fastenerDiameterInMM < MINIMUM_DIAMETER_FYb_110)
            {
                Fyb = 0.0;
            }

            if (fastenerDiameterInMM == MINIMUM_DIAMETER_FYb_110)
            {
                Fyb = 690.0;
            }

            if (fastenerDiameterInMM > MINIMUM_DIAMETER_FYb_110 && fastenerDiameterInMM < MINIMUM_DIAMETER_FYb_90)
            {
                Fyb = Interpolate((float)MINIMUM_DIAMETER_FYb_110, (float)MINIMUM_DIAMETER_FYb_90, 690.0f, 620.0f, (float)fastenerDiameterInMM);
            }

            if (fastenerDiameterInMM == MINIMUM_DIAMETER_FYb_90)
            {
                Fyb = 620.0;
            }

            if (fastenerDiameterInMM > MINIMUM_DIAMETER_FYb_90 && fastenerDiameterInMM < MINIMUM_DIAMETER_FYb_80)
            {
                Fyb = Interpolate((float)MINIMUM_DIAMETER_FYb_90, (float)MINIMUM_DIAMETER_FYb_80, 620.0f, 550.0f, (float)fastenerDiameterInMM);
            }

            if (fastenerDiameterInMM >= MINIMUM_DIAMETER_FYb_80)
            {
                Fyb = 550.0;
            }

            return Fyb;
        }

        private void PlyToPlyNailsTrace(string name, double nu)
        {
            if (DesignTraceBuilder.IsTracingActive)
            {
                XmlRepresentationBuilder builder = new XmlRepresentationBuilder();

                string elementName = "PlyToPlyScrewsFactor";
                string elementValue = name + ":nu=" + nu.ToString("F3");
                DesignTraceBuilder.AddTraceElement(builder.CreateElement(elementName, elementValue));
            }
        }
        #endregion
    }
}
