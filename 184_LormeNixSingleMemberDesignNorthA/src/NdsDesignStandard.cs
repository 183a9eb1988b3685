/*
 * Computes wood member capacities under one design standard: shear, bending with lateral stability
 * and volume adjustments, bearing at supports, axial compression and tension, and ply-to-ply
 * fastener spacing. The constructors store member length, unbraced edge lengths and load-duration
 * settings from a payload, and later calculations read those fields. Each capacity multiplies a
 * product design value by the duration factor passed in and by service-condition, size and
 * repetitive-member factors read from NdsProductProperties. The strength and concentrated-load
 * methods cast their ProductProperties straight to NdsProductProperties, while the support and
 * axial methods return fallback values when that cast fails. Intermediate factors are written to
 * DesignTraceBuilder or to note lists only while tracing is active.
 */
using System;
using System.Collections.Generic;
using Lormenix.Design;
using Lormenix.Design.Utilities;
using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;
using LormeNix.Structure.SingleMemberDesign;
using LormeNix.Support;
using System.Linq;
using LormeNix.Analysis;
using LormeNix.Foundation.Utilities.Xml;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
	/// <summary>
	/// Implements applicable design provisions from the North American NDS Design Standard.
	/// </summary>
	internal class NdsDesignStandard : DesignStandard
	{
		/// <summary>
		/// Length along the member axis in feet. For horizontal members it is the horizontal length
		/// divided by the slope cosine, so 10 ft at a cosine of 0.8 gives 12.5 ft.
		/// </summary>
		private float memberLength;
		/// <summary>
		/// Unbraced length of the bottom edge, along the slope in feet. Lateral stability reads it
		/// when the top is in tension. Only the horizontal constructor sets it, so it stays 0 for
		/// vertical members.
		/// </summary>
		private float unbracedLengthAtBottom;
		/// <summary>
		/// Unbraced length of the top edge, along the slope in feet. Lateral stability reads it
		/// when the top is not in tension. It stays 0 for vertical members.
		/// </summary>
		private float unbracedLengthAtTop;
		/// <summary>
		/// Member type taken from the payload and passed to the base-class lateral stability
		/// calculation in GetMomentCapacity.
		/// </summary>
		private Lormenix.Design.DesignEngineMemberType memberType;
		/// <summary>
		/// User-defined load duration factors from the payload. Both load duration builders are
		/// created from this value alone.
		/// </summary>
		private Lormenix.Design.ILoadDurationFactors userDefinedLDFs;

		/// <summary>
		/// When true and the product is not the GUID-matched one, lateral stability uses the full
		/// multi-ply width. It keeps its default of true for vertical members.
		/// </summary>
		private bool considerMultiplyWidthForBeamStabilityFactor = true;

		#region Constructor

		internal NdsDesignStandard(Lormenix.Design.IHorizontalMemberPayload payload)
		{
			Init(payload);
			// The cosine of the slope in radians converts each horizontal projection into a length
			// along the member. A slope of 0 gives a cosine of 1 and leaves every length
			// unchanged.
			float horizProjectionFactor = LoadingDefinitions.FragmentUtility.CosSlope(payload.Slope(AngleMeasurementUnit.Radians));
			this.memberLength = payload.Length(LengthMeasurementUnit.Feet) / horizProjectionFactor;
			this.unbracedLengthAtBottom = payload.Bracing.UnbracedLengthAtBottom(LengthMeasurementUnit.Feet) / horizProjectionFactor;
			this.unbracedLengthAtTop = payload.Bracing.UnbracedLengthAtTop(LengthMeasurementUnit.Feet) / horizProjectionFactor;
			this.considerMultiplyWidthForBeamStabilityFactor = payload.ConsiderMultiplyWidthForBeamStabilityFactor;
		}

		/// <summary>
		/// Vertical members take their length as given, with no slope correction. The unbraced
		/// lengths stay 0, so once the depth-to-width test passes, the lateral stability factor
		/// returns 1.0 because the effective length works out to 0.
		/// </summary>
		internal NdsDesignStandard(IVerticalMemberPayload payload)
		{
			Init(payload);
			memberLength = payload.Length(LengthMeasurementUnit.Feet);
		}

		/// <summary>
		/// Called first by both constructors so that the member type and user-defined LDFs are set
		/// whichever payload kind is used.
		/// </summary>
		private void Init(IMemberPayload payload)
		{
			memberType = payload.MemberType;
			userDefinedLDFs = payload.UserDefinedLDFs;
		}

		#endregion

		#region Strength

		/// <summary>
		/// Overload without a hole; it passes null, so the full depth is used.
		/// </summary>
		internal override double GetShearCapacity(ProductProperties properties, float ldf, AnalysisSolution combination)
		{
			return GetShearCapacity(properties, ldf, combination, null);
		}

		/// <summary>
		/// I-joist products scale a manufacturer shear resistance by a hole ratio. All other
		/// products use the rectangular formula on the net area left after subtracting the hole
		/// height.
		/// </summary>
		internal override double GetShearCapacity(ProductProperties properties, float ldf, AnalysisSolution combination, Lormenix.Design.IHole hole)
		{
			if (properties.Product.MaterialDetails is Lormenix.Design.IJoistEwpInfo)
			{
				// Ratio of the depth remaining beside the hole to the full depth. With a depth of
				// 1 ft and an effective hole diameter of 0.25 ft it is 0.75. With no hole it is 1.
				double additionalHoleVolumeCoefficient = hole != null ? (properties.Depth - HoleDesignUtility.EffectiveHoleDiameter_MaxPercentOfLongSide(hole)) / properties.Depth : 1d;
				// The hole-reduced I-joist shear is never reported below 1.
				return Math.Max(GetShearCapacityForIJoist((NdsProductProperties)properties, ldf) * additionalHoleVolumeCoefficient, 1d);
			}

			double holeHeight = hole == null ? 0 : hole.Height(LengthMeasurementUnit.Feet);
			// Only the hole height reduces the area. A width of 0.125 ft, a depth of 1 ft and a
			// 0.25 ft hole give 0.125 × 0.75 = 0.09375.
			double netArea = properties.Width * (properties.Depth - holeHeight);
			return GetShearCapacityForRectangular((NdsProductProperties)properties, ldf, netArea);
		}

		private double GetShearCapacityForRectangular(NdsProductProperties properties, float ldf, double netArea)
		{
			// The factored shear value is multiplied by two-thirds of the net area. A factored
			// value of 100 on an area of 0.09375 gives 6.25.
			return properties.Fv
				* ldf
				* properties.ServiceConditionFactors.CmFv
				* properties.ServiceConditionFactors.Ct
				* properties.ServiceConditionFactors.CiFv
				* 2.0d
				* netArea
				/ 3.0d;
		}

		private double GetShearCapacityForIJoist(NdsProductProperties properties, float ldf)
		{
			// No area or hole term appears here; the caller applies the hole ratio afterwards.
			return properties.ShearResistanceIJoist
				* ldf
				* properties.ServiceConditionFactors.CmFv
				* properties.ServiceConditionFactors.Ct;
		}

		internal override double GetMomentCapacity(ProductProperties properties, bool inTensionAtTop, float ldf, AnalysisSolution combination, out bool slendernessExceeded, out double factor)
		{
			// Overload without a hole. It forwards to the full version, which reports the
			// stability factor through the same out parameter.
			return GetMomentCapacity(properties, inTensionAtTop, ldf, combination, null, out slendernessExceeded, out factor);
		}

		internal override double GetMomentCapacity(ProductProperties properties, bool inTensionAtTop, float ldf, AnalysisSolution combination, Lormenix.Design.IHole hole, out bool slendernessExceeded, out double cl)
		{
			// The lateral stability factor is computed before the material dispatch, so every
			// branch below receives the same cl and slenderness flag.
			cl = CalculateLateralStabilityFactor((NdsProductProperties)properties, this.memberType, ldf, inTensionAtTop, out slendernessExceeded);
			if(DesignTraceBuilder.IsTracingActive)
			{
				DesignTraceBuilder.AddTraceElement("LateralStabilityFactor_CL", cl);
			}		

			// The I-joist check comes before the glulam and dimensional checks. The final call
			// handles every remaining material.
			if (properties.Product.MaterialDetails is Lormenix.Design.IJoistEwpInfo)
			{
				return GetMomentCapacityOfIJoist((NdsProductProperties)properties, ldf, cl);
			}

			// The section modulus depends on the hole and on which face is in tension. It is
			// computed only for the non-I-joist paths, because the I-joist path uses a tabulated
			// moment resistance instead.
			double sectionModulus = properties.CalculateSectionModulus(hole, inTensionAtTop);
			if (properties.IsGlulam)
			{
				return GetMomentCapacityOfGlulam((NdsProductProperties)properties, ldf, cl, combination, sectionModulus, inTensionAtTop);
			}

			if (properties.Product.MaterialDetails is Lormenix.Design.IDimensionalLumberInfo)
			{
				return GetMomentCapacityOfDimensional((NdsProductProperties)properties, ldf, cl, sectionModulus);
			}

			return GetMomentCapacityOfStructuralCompositeLumber((NdsProductProperties)properties, ldf, cl, combination, sectionModulus);
		}

		/// <summary>
		/// Beam stability factor for non-joist products. It returns 1.0 early when the
		/// depth-to-width ratio is small or the effective length is not positive. Otherwise it
		/// solves the quadratic stability expression from an Euler-type stress fbe and an unreduced
		/// bending stress fbstar.
		/// </summary>
		protected override double CalculateNonJoistLateralStabilityFactor(ProductProperties properties, double ldf, bool inTensionAtTop, out bool slendernessExceeded)
		{
			slendernessExceeded = false;

			// Matches one specific product by its manufacturer GUID. That product always uses the
			// single-ply width below.
			bool isNonintegralLayeredOpenWeb =
				properties.Product.MaterialDetails.ManufacturersID == new Guid("07063fb9-5e4c-1002-bd49-4a9f29b115ab");

			// Width of one ply. A total width of 0.375 ft over 3 plies gives 0.125 ft.
			double singleWidth = properties.Width / properties.Plies;
			double width = properties.Width;

			// beam was in plane analysis
			// determine b used in calculation based on the numer of plies
			//Case of 2X Lumber uses the single width (b becomes)
			//Case of 2x2 Layered Lumber uses the entire width (b becomes 2x)
			// Field nailed member uses b = total sum of width. (I LAMINATED)
			// The beam stability factor seems to be broken somewhere. For a TJI member,
			// the code should still consider just 1 ply of the TJI (rather than the sum of all plies). So the change
			// here is to not consider total widths if it is a fieldNailed member and only use the singleWidth for Cl factor calc. 
			double b = (this.considerMultiplyWidthForBeamStabilityFactor && !isNonintegralLayeredOpenWeb) ? width : singleWidth;
			if (properties.Product.MaterialDetails is Lormenix.Design.IDimensionalLumberInfo)
			{
				// Dimensional lumber with a depth-to-width ratio below 4 needs no reduction. A
				// depth of 0.4375 ft over b = 0.125 ft gives about 3.5, so the result is 1.0.
				if (((properties.Depth - FragmentUtility.ToleranceDistance_Feet) / b) < 4.0)
					return 1.0;
			}
			else
			{
				// Other materials skip the reduction only when the depth is less than the width.
				if (((properties.Depth - FragmentUtility.ToleranceDistance_Feet) / b) < 1.0)
					return 1.0;
			}

			double le;
			// Picks the compression edge: when the top is in tension, the bottom edge's unbraced
			// length governs.
			float unbracedLength = inTensionAtTop ? this.unbracedLengthAtBottom : this.unbracedLengthAtTop;
			// The effective length depends on the ratio of unbraced length to single depth: below
			// 7 it is 2.06 lu, above 14.3 it is 1.84 lu, and otherwise 1.63 lu + 3d. With lu = 8
			// ft and d = 1 ft the ratio is 8, so le = 13.04 + 3 = 16.04 ft.
			if ((unbracedLength / properties.SingleDepth) < 7.0)
				le = 2.06 * unbracedLength;
			else if ((unbracedLength / properties.SingleDepth) > 14.3)
				le = 1.84 * unbracedLength;
			else
				le = (1.63 * unbracedLength) + (3.0 * properties.SingleDepth);

			// An unbraced length of 0, as with vertical members, gives le = 0 and a factor of 1.0.
			if (le - FragmentUtility.ToleranceDistance_Feet < 0)
				return 1.0;

			// Slenderness is first computed with the full width. With le = 16.04, depth = 1 and
			// width = 0.25, re = sqrt(256.64) ≈ 16.02.
			double re = Math.Sqrt(le * properties.Depth / Math.Pow(width, 2.0));

			// The flag is set from the full-width slenderness, before any single-ply recomputation
			// below.
			if (re > 50.0)
				slendernessExceeded = true;

			// correction to stability factor radius of gyration (only using the total width)
			// for (D)i-joists it should be 2 x Depth and product.depth)			
			// also for field nailed layered open web, we should use the single width(not all plies) and product depth not 2.0*depth . 			
			if (isNonintegralLayeredOpenWeb || !this.considerMultiplyWidthForBeamStabilityFactor)
			{			
				// Uses the same condition that chose singleWidth for b. Dividing by the single-ply
				// width multiplies re by the ply count; 3 plies make re three times larger.
				re = Math.Sqrt(le *(properties.Depth / Math.Pow(singleWidth, 2)));
			}
			
			double ree = Math.Pow(re, 2.0);

			var ndsProductProperties = (NdsProductProperties)properties;
			// Euler-type reference value: Emin times three service factors read from the product.
			double fbe = properties.Emin * ndsProductProperties.ServiceConditionFactors.CmE * ndsProductProperties.ServiceConditionFactors.Ct * ndsProductProperties.ServiceConditionFactors.CiE;
			// With fbe = 1000 and re² = 100, a = 12.
			double a = 1.2 * fbe / ree;
			// Bending value with every factor except the stability factor, which is the value this
			// method returns.
			double fbstar = properties.FbNegative
												* ldf
												* ndsProductProperties.ServiceConditionFactors.CmFb
												* ndsProductProperties.ServiceConditionFactors.Ct
												* ndsProductProperties.SizeFactor
												* ndsProductProperties.ServiceConditionFactors.CiFb
												* ndsProductProperties.RepetitiveMemberFactors.BendingFactor;

			// For a/fbstar = 1, c = 2 / 1.9 ≈ 1.0526.
			double c = (1.0 + a / fbstar) / 1.9;
			// Continuing the example, sqrt(1.108 − 1.0526) ≈ 0.235, so the result is about 0.817.
			// The result approaches 1.0 as a grows large relative to fbstar.
			return c - Math.Sqrt(c * c - a / fbstar / 0.95);
		}

		/// <summary>
		/// Uses the manufacturer moment resistance directly, with no section modulus, size or
		/// volume factor.
		/// </summary>
		private double GetMomentCapacityOfIJoist(NdsProductProperties properties, float ldf, double cl)
		{
			return
				properties.MomentResistanceIJoist
				* ldf
				* properties.ServiceConditionFactors.CmFb
				* properties.ServiceConditionFactors.Ct
				* cl
				* properties.RepetitiveMemberFactors.BendingFactor;
		}

		private double GetMomentCapacityOfGlulam(NdsProductProperties properties, float ldf, double cl, AnalysisSolution combination, double s, bool inTensionAtTop)
		{
			// The volume factor comes from the moment diagram of this load combination.
			double cv = CalculateVolumeFactor(properties, combination.Moment);
			// cl will be greater than 1 if non-prismatic (update: may not always be the case now that it is removed for web voids; keep this code as is)
			double clCvFactor = cv > 1d ? cl * cv : Math.Min(cl, cv);
			double fb;
			// Glulam picks its bending value by the tension face: FbNegative when the top is in
			// tension, FbPositive otherwise. The dimensional and composite paths always use
			// FbNegative.
			if (inTensionAtTop)
			{
				fb = properties.FbNegative;
			}
			else
			{
				fb = properties.FbPositive;
			}
			return
				fb
				* ldf
				* properties.ServiceConditionFactors.CmFb
				* properties.ServiceConditionFactors.Ct
				* clCvFactor
				* properties.RepetitiveMemberFactors.BendingFactor
				* s;
		}

		private double GetMomentCapacityOfDimensional(NdsProductProperties properties, float ldf, double cl, double s)
		{
			// Dimensional lumber multiplies by cl directly and also applies size, flat-use and
			// CiFb factors, with no volume factor.
			return
				properties.FbNegative
				* ldf
				* properties.ServiceConditionFactors.CmFb
				* properties.ServiceConditionFactors.Ct
				* cl
				* properties.SizeFactor
				* properties.FlatUseFactor
				* properties.ServiceConditionFactors.CiFb
				* properties.RepetitiveMemberFactors.BendingFactor
				* s;
		}

		private double GetMomentCapacityOfStructuralCompositeLumber(NdsProductProperties properties, float ldf, double cl, AnalysisSolution combination, double s)
		{
			// The volume factor comes from the product properties, not from the moment diagram as
			// in the glulam path.
			double cv = properties.Cv; // Cv requested at sales level
			// cl will be greater than 1 if non-prismatic
			double clCvFactor = cv > 1d ? cl * cv : Math.Min(cl, cv);
			RectangularEwpVolumeTrace(cv, cl, clCvFactor);

			return
				properties.FbNegative
				* ldf
				* properties.ServiceConditionFactors.CmFb
				* properties.ServiceConditionFactors.Ct
				* clCvFactor
				* properties.RepetitiveMemberFactors.BendingFactor
				* s;
		}

		/// <summary>
		/// When tracing, writes one VolumeFactor element holding cl, cv and the selected value,
		/// each to three decimals.
		/// </summary>
		private void RectangularEwpVolumeTrace(double cv, double cl, double clCvFactor)
		{
			if (DesignTraceBuilder.IsTracingActive)
			{
				var builder = new XmlRepresentationBuilder();
				var name = "VolumeFactor";
				var value = "Cl=" + cl.ToString("F3") + ", Cv=" + cv.ToString("F3") + ", Selected=" + clCvFactor.ToString("F3");
				DesignTraceBuilder.AddTraceElement(builder.CreateElement(name, value));
			}
		}

		/// <summary>
		/// Product of three ratios, each raised to 1/b: reference length over the longest moment
		/// transition, one over depth, and a reference width over the capped width.
		/// </summary>
		private double CalculateVolumeFactor(NdsProductProperties properties, LormeNix.Support.Diagram<LormeNix.Support.Polynomial> momentDiagram)
		{
			double longestDiagramTransition = AnalysisResultInspection.CalculateLongestDiagramTransition(momentDiagram);

			// The exponent is 1/20 when the species equals "SYP" and 1/10 otherwise.
			double b = (properties.Product.MaterialDetails as Lormenix.Design.IWoodMaterialInfo).Species.Equals("SYP") ? 20.0d : 10.0d; // b is taken to be 20 for SYP
			double exponent = 1.0d / b;
			// A longest transition of 21 makes this ratio 1. Longer transitions push it below 1.
			double l = 21.0d / longestDiagramTransition;
			double d = 1.0d / properties.SingleDepth;
			// Widths above 10.75/12 ft are capped, so the width ratio never drops below
			// 5.125/10.75.
			double b1 = (5.125d / 12.0d) / Math.Min(properties.SingleWidth, 10.75d / 12d);

			// With a 21 ft transition, depth 1 and width 5.125/12 the result is 1. Doubling the
			// depth to 2 with exponent 0.1 gives 0.5^0.1 ≈ 0.933.
			return Math.Pow(l, exponent) * Math.Pow(d, exponent) * Math.Pow(b1, exponent);
		}

		#endregion Strength

		#region Concentrated Load

		protected override double GetDimensionalAndGlulamConcentratedLoadCapacity(ProductProperties properties)
		{
			var ndsProperties = (NdsProductProperties)properties;
			// Counts at most two plies of the width. Three plies of total width 0.375 ft use 0.375
			// × 2/3 = 0.25 ft.
			double effectiveWidthArea = properties.Depth * properties.Width * Math.Min(properties.Plies, 2) / properties.Plies;
			return
				ndsProperties.Fcp
				* ndsProperties.ServiceConditionFactors.CmFcPerp
				* ndsProperties.ServiceConditionFactors.Ct
				* ndsProperties.ServiceConditionFactors.CiFcPerp
				* effectiveWidthArea;
		}

		protected override double GetDimensionalAndGlulamDistributedLoadCapacity(ProductProperties properties)
		{
			// Distributed loads get the same capacity as concentrated loads.
			return GetDimensionalAndGlulamConcentratedLoadCapacity(properties);
		}

		#endregion Concentrated Load

		internal override LoadDurationFactorsBuilder GetLoadDurationFactorsBuilder(IEnumerable<LoadingResult<LoadFragmentIdentifier, AnalysisSolution>> analysisSolutionFragments, float slope, bool roofJoistMovingLoadCA)
		{
			// The builder is built only from the user-defined LDFs stored at construction. The
			// fragments, slope and flag do not affect it.
			return new NdsLoadDurationFactorsBuilder(userDefinedLDFs);
		}

		internal override LoadDurationFactorsBuilder GetAxialLoadDurationFactorsBuilder(IEnumerable<LoadingResult<LoadFragmentIdentifier, List<AxialLoad>>> axialLoadFragments)
		{
			// Axial loads get the same kind of builder from the same stored LDFs.
			return new NdsLoadDurationFactorsBuilder(userDefinedLDFs);
		}

		#region Deflection
		/// <summary>
		/// Neither deflection check is required by this standard.
		/// </summary>
		internal override bool ConsiderPermanentDeflection { get { return false; } }
		internal override bool ConsiderElasticDeflection { get { return false; } }
		#endregion Deflection


		#region CvcCheck

		/// <summary>
		/// The CVC check is disabled. CvcRatioCalculation returns a neutral ratio of 1 with a
		/// controlled span of 0.
		/// </summary>
		internal override bool ConsiderCvcCheck { get { return false; } }

		internal override float CvcRatioCalculation(ProductProperties properties, bool isCSA086_14, out float controlledSpan)
		{
			controlledSpan = 0.0F;
			return 1.0F;
		}

		#endregion CvcCheck

		#region Design Analysis

		/// <summary>
		/// Serviceability and ultimate checks both use every combination the assembler produces.
		/// </summary>
		internal override IEnumerable<LoadingResult<LoadCombinationIdentifier, TLoadObject>> CombinationsUsedForServicabilityChecks<TLoadObject>(LoadCombinationAssembler<TLoadObject> assembler)
		{
			return assembler.GetLoadCombinations();
		}

		internal override IEnumerable<LoadingResult<LoadCombinationIdentifier, TLoadObject>> CombinationsUsedForUltimateLimitChecks<TLoadObject>(LoadCombinationAssembler<TLoadObject> assembler)
		{
			return assembler.GetLoadCombinations();
		}

		/// <summary>
		/// Concentrated loads over supports are excluded, while loads applied within the member
		/// depth are considered.
		/// </summary>
		internal override bool ConsiderConcentratedLoadsOverSupports
		{
			get { return false; }
		}

		internal override bool ConsiderConcentratedLoadsAppliedWithinMemberDepth
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Bearing check at one support. It finds FcPerp' for the member, derives the required
		/// bearing length with minimum and support-strength limits, computes the bearing capacity,
		/// and checks the support's own strength unless the support is a hanger.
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
			float deadQprimeR,
			float altReaction,
			LoadCombinationIdentifier altReactionIdentifier,
			out string supportNote,
			out bool secondaryBearingWall,
			out float qRRatio,
			out float qPrimeRatio,
			out float qPrimeR,
			out bool showAdjustedLengthNote,
			out ISupportSolutionDesignBaseParams designParams)
		{
			// Only pass, capacity, design force, required length and support force carry results;
			// all other out values keep these defaults.
			supportNote = string.Empty;
			secondaryBearingWall = false;
			bool pass = true;
			qRRatio = 0.0f;
			qPrimeRatio = 0.0f;
			qPrimeR = 0.0f;
			showAdjustedLengthNote = false;
			designParams = null;

			float capacity;
			float requiredBearingLength;
			float designForce = reactionForceY;
			float supportStrengthForce;
			var npp = productProperties as NdsProductProperties;
			if (npp != null)
			{
				// Issue: 168456
				bool isInteriorSupportForBearingAreaFactor = IsInteriorSupportForBearingAreaFactor(nodeLocation, supportLength, horizontalLength);
				float FcPerpPrimeMember = CalculateFcPerpPrimeMember(npp, supportLength, notes, isInteriorSupportForBearingAreaFactor);
				// Required length is reaction / (width × FcPerp'). A reaction of 2000, width of
				// 0.25 and FcPerp' of 80000 give 0.1.
				requiredBearingLength = BearingLengthRequired(npp, reactionForceY, FcPerpPrimeMember);
				double minimumBearingLength = isEndSupport ? productProperties.MinimumEndSupportLength : productProperties.MinimumIntermediateSupportLength;
				// Never less than the product's minimum end or intermediate support length.
				requiredBearingLength = Math.Max(requiredBearingLength, (float)minimumBearingLength);
				// A hanger's bearing capacity uses the required length. Other supports use their
				// actual length.
				float effectiveBearingLength = isHangerCondition ? requiredBearingLength : supportLength;
				capacity = (float)(FcPerpPrimeMember * effectiveBearingLength * productProperties.Width);
				// Hangers contribute no support strength, which also skips the length adjustment
				// below.
				supportStrengthForce = isHangerCondition ?
					0 :
					supportStrengthPressure * supportLength * (float)productProperties.Width;
				// Only forces above 1 in magnitude are used, so the division cannot blow up. A
				// reaction of 2000 on a support force of 4000 over a 0.5 ft support needs 0.25 ft,
				// which replaces a smaller required length.
				if (Math.Abs(supportStrengthForce) > 1f)
				{
					float min = (reactionForceY / supportStrengthForce) * supportLength;
					if (min > requiredBearingLength)
					{
						requiredBearingLength = min;
					}
				}

				// The support's own strength is checked only for non-hanger supports.
				if(!isHangerCondition)
				{
					 pass &= SpanningSupporterStrengthCheck(supportStrengthForce, designForce, null);
				}
			}
			else
			{
				// Properties of any other type fail the check, even though the capacity is set to
				// float.MaxValue.
				capacity = float.MaxValue;
				requiredBearingLength = 0;
				pass = false;
				supportStrengthForce = 0;
			}

			return new SpanningSupportCapacityAndRequiredBearingLengthResults(pass, capacity, designForce, requiredBearingLength, supportStrengthForce);
		}

		internal override bool SpanningSupporterStrengthCheck(float supportStrengthForce, float designForce, IList<Note> notes)
		{
			// Fails only when the support force plus the force tolerance is below the design
			// force. Equality passes.
			if (supportStrengthForce + FragmentUtility.ToleranceForce_Pounds < designForce)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// True only for a support no longer than 0.5 ft whose node lies more than 0.5 ft from both
		/// ends. On a 10 ft member, a 0.25 ft support at 5 ft is interior, but one at 0.3 ft is
		/// not.
		/// </summary>
		private static bool IsInteriorSupportForBearingAreaFactor(float nodeLocation, float supportLength, float memberLengthInX)
		{
			// cases where cb = 1.0
			var toleranceMinimumBearingLength = 0.5f;
			if (supportLength > toleranceMinimumBearingLength)
			{
				return false;
			}

			var toleranceMinimumDistanceToEdgeOfMember = 0.5f;
			if (nodeLocation <= toleranceMinimumDistanceToEdgeOfMember ||
				nodeLocation >= memberLengthInX - toleranceMinimumDistanceToEdgeOfMember)
			{
				return false;
			}
			return true;
		}

		private static float CalculateFcPerpPrimeMember(NdsProductProperties productProperties, double bearingLength, IList<Note> traceNotes, bool isInteriorSupportForBearingAreaFactor)
		{
			NdsServiceConditionFactors ndsFactors = productProperties.ServiceConditionFactors;
			double bearingAreaFactor = CalculateBearingAreaFactor(bearingLength, isInteriorSupportForBearingAreaFactor);
			// Passes isSupport = false, so the trace text carries no support suffix.
			return (float)CalculateFcPerpPrime(productProperties.Fcp, ndsFactors.CmFcPerp, ndsFactors.Ct, ndsFactors.CiFcPerp, bearingAreaFactor, false, traceNotes);
		}

		private static double CalculateFcPerpPrime(double Fcp, double Cm, double Ct, double Ci, double Cb, bool isSupport, IList<Note> traceNotes)
		{
			// Plain product of the five factors, traced before it is returned.
			double FcPerpPrime = Fcp * Cm * Ct * Ci * Cb;
			TRACE_FcPerpPrimeCalcs(FcPerpPrime, Fcp, Cm, Ct, Ci, Cb, isSupport, traceNotes);
			return FcPerpPrime;
		}

		private static void TRACE_FcPerpPrimeCalcs(double FcPerpPrime, double Fcp, double Cm, double Ct, double Ci, double Cb, bool isSupport, IList<Note> notes)
		{
			// Notes are added only when tracing is active and a list was supplied. Stress values
			// pass through TRACE_PsfToPsi to match the psi labels.
			if (DesignTraceBuilder.IsTracingActive && notes != null)
			{
				string supportText = isSupport ? " for support" : string.Empty;
				notes.Add(Note.NewInstance(string.Format("FcPerpPrime{0}={1} psi (Fcp={2} psi, Cm={3:0.00}, Ct={4:0.00}, Ci={5:0.00}, Cb={6:0.00})",
					supportText,
					MemberDesignUtilities.TRACE_PsfToPsi(FcPerpPrime),
					MemberDesignUtilities.TRACE_PsfToPsi(Fcp),
					Cm,
					Ct,
					Ci,
					Cb),
					true,
					false,
					DesignNoteMessageType.Trace));
			}
		}

		private static double CalculateBearingAreaFactor(double bearingLength, bool isInteriorSupportForBearingAreaFactor)
		{
			// Bearing lengths under 0.125/12 ft return 1.0, which also avoids dividing by a length
			// near zero below.
			if (bearingLength < 0.125d / 12d)
			{
				return 1.0d;
			}

			// For interior supports under 0.5 ft the factor is (l + 0.03125) / l. For l = 0.25
			// that gives 1.125.
			if (isInteriorSupportForBearingAreaFactor && bearingLength < 0.5)
			{
				return (bearingLength + 0.03125d) / bearingLength;
			}
			return 1.0d;
		}

		private static float BearingLengthRequired(NdsProductProperties productProperties, double worstReaction, double FcpPrime)
		{
			// Divides the reaction by width times FcPerp', giving a length in the same units as
			// the width.
			return (float)(worstReaction / (productProperties.Width * FcpPrime));
		}

		/// <summary>
		/// Returns 0 for non-NDS properties. Otherwise it looks up the LDF for the critical load
		/// combination, then uses buckling-reduced Fc' for compression and Ft' for any other
		/// direction.
		/// </summary>
		internal override double AxialLoadCapacity(ProductProperties productProperties, double length, Dictionary<LoadCombinationIdentifier, float> defaultProductLdfMap, LoadingResult<LoadCombinationIdentifier, AxialLoad> criticalAxialResult, double bearingArea, IList<Note> notes)
		{
			var npp = productProperties as NdsProductProperties;
			if (npp == null)
			{
				return 0;
			}

			double ldf = MemberDesignUtilities.GetLdf(defaultProductLdfMap, criticalAxialResult.LoadIdentifier);
			return criticalAxialResult.LoadObject.Direction == AxialForceDirection.Compression ?
				CalculateFcPrime(npp, length, ldf, notes) :
				CalculateFtPrime(npp, ldf, notes);
		}

		internal override double SlendernessRatio(ProductProperties productProperties, double length)
		{
			return CalculateRb(productProperties, length);
		}

		internal override double CapacityForSupportUnderVerticalMember(ISupport support, ProductProperties props, double bearingArea, double ldf, IList<Note> traceNotes)
		{
			// Only the properties and trace notes are used here; the support, bearing area and LDF
			// arguments do not enter the result.
			return CapacityForSupportUnderVerticalMember(props, traceNotes);
		}

		private double CapacityForSupportUnderVerticalMember(ProductProperties props, IList<Note> traceNotes)
		{
			// Passing isSupport = true adds " for support" to the traced FcPerpPrime note.
			return CalculateFcPerpPrime(props.Fc, 1d, 1d, 1d, 1d, true, traceNotes); // --> Fc parallel for compression at support
		}

		/// <summary>
		/// Returns NaN when the axis orientation is Undefined. That NaN carries through FcE and Cp
		/// into Fc'.
		/// </summary>
		private static double CalculateRb(ProductProperties productProperties, double length)
		{
			double axialSlenderness = double.NaN;
			if (productProperties.AxisDesignValues != AxisOrientation.Undefined)
			{
				double axisLength = length;
				double axisDistance = MemberDesignUtilities.ProductAxisDistance(productProperties, false);
				// Length divided by the axis distance from
				// MemberDesignUtilities.ProductAxisDistance.
				axialSlenderness = (1.0 * axisLength) / axisDistance;
			}
			return axialSlenderness;
		}

		/// <summary>
		/// Fc' = Fc* × Cp, traced with both parts.
		/// </summary>
		private static double CalculateFcPrime(NdsProductProperties productProperties, double length, double ldf, IList<Note> traceNotes)
		{
			double FcStar = CalculateFcStar(productProperties, ldf, traceNotes);
			double Cp = CalculateCp(productProperties, length, FcStar);
			TRACE_FcPrime(FcStar * Cp, FcStar, Cp, traceNotes);
			return FcStar * Cp;
		}

		private static void TRACE_FcPrime(double FcPrime, double FcStar, double Cp, IList<Note> notes)
		{
			if (DesignTraceBuilder.IsTracingActive && notes != null)
			{
				notes.Add(Note.NewInstance(string.Format("FcPrime={0} psi (FcStar={1} psi, Cp={2:0.00})",
					MemberDesignUtilities.TRACE_PsfToPsi(FcPrime),
					MemberDesignUtilities.TRACE_PsfToPsi(FcStar),
					Cp),
					true,
					false,
					DesignNoteMessageType.Trace));
			}
		}

		private static double CalculateFcStar(NdsProductProperties productProperties, double ldf, IList<Note> traceNotes)
		{
			double Fc = productProperties.Fc;
			double Cd = ldf;
			double Cf = productProperties.SizeFactor;
			double Ct = productProperties.ServiceConditionFactors.Ct;
			double Cm = productProperties.ServiceConditionFactors.CmFc;
			double Ci = productProperties.ServiceConditionFactors.CiFc;
			// Fc times the duration, size, service and CiFc factors, before the buckling
			// reduction.
			double FcStar = Fc * Cd * Cf * Ct * Cm * Ci;

			TRACE_FcStar(FcStar, Fc, Cd, Cf, Ct, Cm, Ci, traceNotes);
			return FcStar;
		}

		private static void TRACE_FcStar(double FcStar, double Fc, double Cd, double Cf, double Ct, double Cm, double Ci, IList<Note> notes)
		{
			if (DesignTraceBuilder.IsTracingActive && notes != null)
			{
				notes.Add(Note.NewInstance(string.Format("FcStar={0} psi (Fc={1} psi, Cd={2:0.00}, Cf={3:0.00}, Ct={4:0.00}, Cm={5:0.00}, Ci={6:0.00})",
					MemberDesignUtilities.TRACE_PsfToPsi(FcStar),
					MemberDesignUtilities.TRACE_PsfToPsi(Fc),
					Cd,
					Cf,
					Ct,
					Cm,
					Ci),
					true,
					false,
					DesignNoteMessageType.Trace));
			}
		}

		private static double CalculateCp(NdsProductProperties productProperties, double length, double FcStar)
		{
			// Lengths below the distance tolerance need no buckling reduction.
			if (length < FragmentUtility.ToleranceDistance_Feet)
			{
				return 1.0f;
			}

			double FcE = CalculateFcE(productProperties, length);
			// With FcE/Fc* = 1 and a stability constant of 0.8, c = 2/1.6 = 1.25 and d = 1.25.
			double c = (1.0d + (FcE / FcStar)) / (2.0d * productProperties.ColumnStabilityConstant);
			double d = (FcE / FcStar) / productProperties.ColumnStabilityConstant;

			// Continuing the example, 1.25 − sqrt(1.5625 − 1.25) ≈ 0.691, then scaled by Kf.
			return productProperties.AxialFactors.Kf * (c - Math.Sqrt((c * c) - d));
		}

		private static double CalculateFcE(NdsProductProperties productProperties, double length)
		{
			double Rb = CalculateRb(productProperties, length);
			// FcE = 0.822 Emin / Rb². Doubling the length quarters FcE.
			return 0.822 * productProperties.Emin / (Rb * Rb);
		}

		private static double CalculateFtPrime(NdsProductProperties productProperties, double ldf, IList<Note> traceNotes)
		{
			double Ft = productProperties.Ft;
			double Cd = ldf;
			double Cf = productProperties.SizeFactor;
			double Ct = productProperties.ServiceConditionFactors.Ct;
			double Cm = productProperties.ServiceConditionFactors.CmFt;
			double Ci = productProperties.ServiceConditionFactors.CiFt;
			// Tension uses its own CmFt and CiFt factors and has no stability reduction.
			double FtPrime = Ft * Cd * Cf * Ct * Cm * Ci;

			TRACE_FtPrimeCalcs(FtPrime, Ft, Cd, Cf, Ct, Cm, Ci, traceNotes);
			return FtPrime;
		}

		private static void TRACE_FtPrimeCalcs(double FtPrime, double Ft, double Cd, double Cf, double Ct, double Cm, double Ci, IList<Note> traceNotes)
		{
			if (DesignTraceBuilder.IsTracingActive && traceNotes != null)
			{
				traceNotes.Add(Note.NewInstance(string.Format("FtPrime={0} psi (Ft={1} psi, Cd={2:0.00}, Cf={3:0.00}, Ct={4:0.00}, Cm={5:0.00}, Ci={6:0.00})",
					MemberDesignUtilities.TRACE_PsfToPsi(FtPrime),
					MemberDesignUtilities.TRACE_PsfToPsi(Ft),
					Cd,
					Cf,
					Ct,
					Cm,
					Ci),
					true,
					false,
					DesignNoteMessageType.Trace));
			}
		}
		#endregion Design Analysis

		#region Design Connection
		/// <summary>
		/// Divides the largest side-load difference by the per-fastener capacity to get fasteners
		/// needed per foot. It converts that into an inch spacing per row, using a row count
		/// derived from depth. Cg and Z are recomputed here only for the trace.
		/// </summary>
		internal override Lormenix.Design.ConnectionResults CreatePlyToPlySolution(float maximumSideLoadDifference, ProductProperties productProperties, Lormenix.Design.IHorizontalMemberPayload payload, IFastener fastener)
		{
			double groupActionFactor = CalculateGroupActionFactor(productProperties, fastener.Diameter(LengthMeasurementUnit.Inches));
			double initialLateralDesignValue = CalculateInitialLateralDesignValue(productProperties, fastener, payload.Slope(AngleMeasurementUnit.Degrees));

			double faundCapacity = GetPlyToPlyFastenerCapacity(fastener, productProperties, payload, ForceMeasurementUnit.Pounds);
			// A difference of 600 on a capacity of 150 needs 4 fasteners per foot.
			double sideLoadDifferenceMaxPerLinearFoot = maximumSideLoadDifference / faundCapacity;

			int rows = NumberRowsFasteners(productProperties.Depth);
			float fastenersPerFoot;
			// A near-zero requirement falls back to the value 2.
			if (Math.Abs(sideLoadDifferenceMaxPerLinearFoot) < FragmentUtility.ToleranceForce_Pounds)
			{
				fastenersPerFoot = 2.0f;
			}
			else
			{
				// Rows divided by the requirement, capped at 2. Two rows with a requirement of 4
				// give 0.5, which becomes a spacing of 6.
				fastenersPerFoot = Math.Min(2.0f, rows / (float)sideLoadDifferenceMaxPerLinearFoot);
			}
			// Truncated to whole inches, so 0.55 becomes 6.
			int spacing = (int)(fastenersPerFoot * 12f);
			PlyToPlyConnectorsTrace(fastener.Name, groupActionFactor, initialLateralDesignValue);
			return Lormenix.Design.ConnectionResults.NewInstance(fastener.Name, rows, spacing, LengthMeasurementUnit.Inches, Lormenix.Design.FastenerPattern.Aligned);
		}

		/// <summary>
		/// Capacity is found in pounds and then converted. Nails and short screws share the nail
		/// formula, standard screws use the tables, and any other fastener type yields 0.
		/// </summary>
		internal override double GetPlyToPlyFastenerCapacity(IFastener fastener, ProductProperties productProperties, Lormenix.Design.IHorizontalMemberPayload payload, ForceMeasurementUnit forceUnits)
		{
			double capacity = 0;
			bool isLVL = productProperties.IsLVL;
			bool isLSL = productProperties.IsLSL;
			bool isPSL = productProperties.IsParallam;

			if (fastener.TypeFastener == Lormenix.Design.PreferredFastener.SinglePlyNail)
			{
				capacity = GetNailCapacity(fastener, productProperties, payload);
			}
			else if (fastener.TypeFastener == Lormenix.Design.PreferredFastener.ShortScrews)
			{
				capacity = GetNailCapacity(fastener, productProperties, payload);
			}
			else if (fastener.TypeFastener == Lormenix.Design.PreferredFastener.StandardScrews)
			{
				capacity = GetScrewCapacity(fastener, productProperties, isLVL, isLSL, isPSL);
			}
			return UnitsAPI.Convert(capacity, ForceMeasurementUnit.Pounds, forceUnits);
		}

		private double GetNailCapacity(IFastener fastener, ProductProperties productProperties, Lormenix.Design.IHorizontalMemberPayload payload)
		{
			// Every adjustment factor is fixed at 1.0, so the result is Z times the group action
			// factor.
			float CD = 1.0f;
			float Ctn = 1.0f;
			float Ctg = 1.0f;

			double groupActionFactor = CalculateGroupActionFactor(productProperties, fastener.Diameter(LengthMeasurementUnit.Inches));
			float Ctd = 1.0f;
			float Cm = 1.0f;
			float Ceg = 1.0f;
			float Cdi = 1.0f;
			float Cdo = 1.0f;

			double initialLateralDesignValue = CalculateInitialLateralDesignValue(productProperties, fastener, payload.Slope(AngleMeasurementUnit.Degrees));
			return initialLateralDesignValue * CD * Ctn * Ctg * groupActionFactor * Ctd * Cm * Ceg * Cdi * Cdo;
		}

		/// <summary>
		/// Looks up a tabulated value by fastener name, product flags and specific-gravity bands.
		/// Subtracting the tolerance puts a value on a band boundary into the upper band. Names
		/// that match no group, and gravities below the lowest band, return 0.
		/// </summary>
		private double GetScrewCapacity(IFastener fastener, ProductProperties productProperties, bool isLVL, bool isLSL, bool isPSL)
		{
			double specificGravity = productProperties.SpecificGravity;
			double InitialLateralDesignValue = 0;

			// Table 3: CONNECTION design strength for screws installed perpendicular to the wide face of a 2-inch (or wider)
			// thickness of PSL or 1-3/4-inch (or wider) thickness of LSL or LVL - where:
			// Cd = 1.0,
			// Ctn = 1.0 or 1.1, and
			// Ctg = 1.0
			// Combined values for Ctn and Ctg are rounded to the nearest whole number

			//WOOD SCREWS
			if (fastener.Name == "MIFLK312" || fastener.Name == "FMFL312")
			{
				// In this group LVL and PSL/LSL each get a single value above a gravity of 0.50.
				// Other products fall through to the gravity bands.
				if (isLVL)
					InitialLateralDesignValue = (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) ? 330 : 0;
				else
					if (isPSL | isLSL)
					InitialLateralDesignValue = (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) ? 260 : 0;
				else
						if (specificGravity > 0.55 - FragmentUtility.ToleranceForce_Pounds)
					InitialLateralDesignValue = 270;
				else if (specificGravity > (0.50 - FragmentUtility.ToleranceForce_Pounds) && specificGravity < 0.55)
					InitialLateralDesignValue = 240;
				else if (specificGravity > (0.42 - FragmentUtility.ToleranceForce_Pounds) && specificGravity < 0.50)
					InitialLateralDesignValue = 2000;
			}
			else if (fastener.Name == "MIFLK278" || fastener.Name == "FMFL278" || fastener.Name == "FMFL004")
			{
				// Composite products (LVL, LSL, PSL) get 0 in this group. Only the gravity bands
				// apply.
				if (isLVL | isLSL | isPSL)
					InitialLateralDesignValue = 0;
				else 
					if (specificGravity > 0.55 - FragmentUtility.ToleranceForce_Pounds)
					InitialLateralDesignValue = 270;
				else if (specificGravity > (0.50 - FragmentUtility.ToleranceForce_Pounds) && specificGravity < 0.55)
					InitialLateralDesignValue = 240;
				else if (specificGravity > (0.42 - FragmentUtility.ToleranceForce_Pounds) && specificGravity < 0.50)
					InitialLateralDesignValue = 2000;
			}

			// Table 4: CONNECTION design strength for screws installed parallel to the wide face of a 3-1/2-inch (or wider)
			// thickness of PSL or 2-1/2-inch (or wider) thickness of LSL - where:
			// Cd = 1.0,
			// Ctn = 1.1 or 1.2, and
			// Ctg = 1.0
			// Combined values for Ctn and Ctg are rounded to the nearest whole number

			else if (fastener.Name == "MIFLK005" || fastener.Name == "MIFLK634" || fastener.Name == "FMFL005" || fastener.Name == "FMFL634")
			{
				// Same structure as the first table group, with higher sawn-lumber values.
				if (isLVL)
					InitialLateralDesignValue = (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) ? 330 : 0;
				else
					if (isPSL | isLSL)
					InitialLateralDesignValue = (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) ? 260 : 0;
				else
						if (specificGravity > 0.55 - FragmentUtility.ToleranceForce_Pounds)
					InitialLateralDesignValue = 550;
				else if (specificGravity > (0.50 - FragmentUtility.ToleranceForce_Pounds) && specificGravity < 0.55)
					InitialLateralDesignValue = 480;
				else if (specificGravity > (0.42 - FragmentUtility.ToleranceForce_Pounds) && specificGravity < 0.50)
					InitialLateralDesignValue = 320;
			}
			else if (fastener.Name == "MIFLK006" || fastener.Name == "MIFLK412" || fastener.Name == "FMFL006" || fastener.Name == "FMFL412")
			{
				// Same as the second group: composite products get 0.
				if (isLVL | isLSL | isPSL)
					InitialLateralDesignValue = 0;
				else 
					if (specificGravity > 0.55 - FragmentUtility.ToleranceForce_Pounds)
					InitialLateralDesignValue = 550;
				else if (specificGravity > (0.50 - FragmentUtility.ToleranceForce_Pounds) && specificGravity < 0.55)
					InitialLateralDesignValue = 480;
				else if (specificGravity > (0.42 - FragmentUtility.ToleranceForce_Pounds) && specificGravity < 0.50)
					InitialLateralDesignValue = 320;
			}
			// Simpson Screws
			else if (fastener.Name == "WS3" || fastener.Name == "WS35")
			{
				// PSL/LSL is tested before LVL. Only the name WS3 gets a nonzero LVL value, and
				// the lowest band has no upper limit.
				if (isPSL | isLSL)
					InitialLateralDesignValue = (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) ? 268 : 0;
				else if (isLVL)
					InitialLateralDesignValue = fastener.Name == "WS3" && specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds ? 319 : 0;
				else if (specificGravity > 0.55 - FragmentUtility.ToleranceForce_Pounds)
					InitialLateralDesignValue = 268;
				else if (specificGravity > (0.50 - FragmentUtility.ToleranceForce_Pounds) && specificGravity < 0.55)
					InitialLateralDesignValue = 268;
				else if (specificGravity > (0.42 - FragmentUtility.ToleranceForce_Pounds))
					InitialLateralDesignValue = 227;
			}
			else if (fastener.Name == "WS5" || fastener.Name == "WS6" || fastener.Name == "WS45")
			{
				// PSL/LSL is tested before LVL. The lowest gravity band has no upper limit here
				// either.
				if (isPSL | isLSL)
					InitialLateralDesignValue = (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) ? 415 : 0;
				else    if (isLVL)
					InitialLateralDesignValue = (specificGravity > 0.50 - FragmentUtility.ToleranceForce_Pounds) ? 358 : 0;
				else
						if (specificGravity > 0.55 - FragmentUtility.ToleranceForce_Pounds)
					InitialLateralDesignValue = 415;
				else if (specificGravity > (0.50 - FragmentUtility.ToleranceForce_Pounds) && specificGravity < 0.55)
					InitialLateralDesignValue = 415;
				else if (specificGravity > (0.42 - FragmentUtility.ToleranceForce_Pounds))
					InitialLateralDesignValue = 364;
			}
			return InitialLateralDesignValue;
		}

		// Defaults formula do not apply, must specify in structures
		// For F2 and greater
		private static double CalculateFe(ProductProperties productProperties, IFastener fastener)
		{
			double G = productProperties.SpecificGravity;
			float _14 = 0.25f; // .25in
			if (fastener.Diameter(LengthMeasurementUnit.Inches) < _14)
			{
				return 16600.0 * Math.Pow(G, 1.84);
			}
			else
			{
				return 6100.0 * Math.Pow(G, 1.45) / Math.Pow(fastener.Diameter(LengthMeasurementUnit.Inches), .5);
			}
		}

		/// <summary>
		/// Returns the smallest of four candidate lateral values. L is the single-ply width
		/// converted from feet to inches.
		/// </summary>
		private static double CalculateInitialLateralDesignValue(ProductProperties productProperties, IFastener fastener, float slope)
		{
			float D = fastener.Diameter(LengthMeasurementUnit.Inches);
			double Fe = CalculateFe(productProperties, fastener);
			double L = productProperties.SingleWidth * 12;
			float _14 = 0.25f;
			double _18 = 0.17f;
			double Rd;
			double RdII;
			double RdIII;
			// Diameters up to 0.17 in use 2.2, and up to 0.25 in use 10D + 0.5 (D = 0.2 gives
			// 2.5), the same for all three terms. Larger diameters scale 4.0, 3.6 and 3.2 by a
			// slope ratio: slope 0 gives 1.25, making them 5, 4.5 and 4, while slope 90 leaves
			// them unchanged.
			if (D < _14)
			{
				if (D <= _18)
				{
					Rd = 2.2;
				}
				else
				{
					Rd = 10f * D + .5;
				}
				RdII = Rd;
				RdIII = Rd;
			}
			else
			{
				float ratio = 1.0f + (_14 * (90.0f - slope) / 90.0f);
				Rd = 4.0 * ratio;
				RdII = 3.6 * ratio;
				RdIII = 3.2 * ratio;
			}

			// The code below checks bending yield strength based on diameter
			double Fb = DowelBendingYeldStrength(fastener);

			// These variables will be used to do the math and take out of 2*2*3*4 if/else statements
			double Z1 = CalculateInitialLateralDesignValueZ1(Fe, L, D, Rd);
			double Z2 = CalculateInitialLateralDesignValueZ2(Fe, L, D, RdII);
			double Z3 = CalculateInitialLateralDesignValueZ3(Fb, Fe, L, D, RdIII);
			double Z5 = CalculateInitialLateralDesignValueZ5(Fb, Fe, D, RdIII);
			return Math.Min(Math.Min(Z1, Z2), Math.Min(Z3, Z5));
		}

		/// <summary>
		/// Short screws always get 45000. Other fasteners step up as the diameter shrinks: 0.2 in
		/// gives 80000, and 0.142 in or less gives 100000.
		/// </summary>
		private static double DowelBendingYeldStrength(IFastener fastener)
		{
			if (fastener.TypeFastener == Lormenix.Design.PreferredFastener.ShortScrews)
			{
				return 45000;
			}

			float diameter = fastener.Diameter(LengthMeasurementUnit.Inches);
			if (diameter > 0.344)
			{
				return 45000;
			}
			else if (diameter > 0.273)
			{
				return 60000;
			}
			else if (diameter > 0.236)
			{
				return 70000;
			}
			else if (diameter > 0.177)
			{
				return 80000;
			}
			else if (diameter > 0.142)
			{
				return 90000;
			}
			return 100000;
		}

		private static double CalculateInitialLateralDesignValueZ1(double Fe, double L, float D, double Rd)
		{
			// Z1 is proportional to diameter, length and Fe.
			return (D * L * Fe) / Rd;
		}

		private static double CalculateInitialLateralDesignValueZ2(double Fe, double L, float D, double Rd)
		{
			// (√8 − 2)/2 ≈ 0.414, so Z2 is about 0.414 times the Z1 expression at the same
			// reduction term.
			double coefficient = (Math.Pow(8, 0.5) - 2) / 2;
			return (D * L * Fe * coefficient) / Rd;
		}

		private static double CalculateInitialLateralDesignValueZ3(double Fb, double Fe, double L, float D, double Rd)
		{
			// The square-root term grows with Fb D² relative to Fe L².
			double sqrt = Math.Pow(4 + (6 * Fb * Math.Pow(D, 2)) / (3 * Fe * Math.Pow(L, 2)), 0.5);
			return ((-1 + sqrt) * D * L * Fe) / (3 * Rd);
		}

		private static double CalculateInitialLateralDesignValueZ5(double Fb, double Fe, float D, double Rd)
		{
			// Z5 does not depend on L, so thick plies cannot raise it.
			return ((D * D) / Rd) * Math.Pow((2 * Fe * Fb) / 6, 0.5);
		}

		/// <summary>
		/// Diameters up to 0.25 in return 1.0. Larger ones follow a closed-form expression built
		/// from 180000 D^1.5 and the product's E × A, with the second parameter fixed at 0.5.
		/// </summary>
		private static double CalculateGroupActionFactor(ProductProperties productProperties, float D)
		{
			if (D <= .25f)
			{
				return 1.0;
			}

			double beta1_2 = 180000.0 * Math.Pow(D, 1.5);

			double beta = 0.5;
			double A = 1.0 + beta1_2 * beta / (productProperties.E * productProperties.A);
			double m = A - Math.Pow(A * A - 1.0, 0.5);
			double Cg = m * (1.0 - Math.Pow(m, 2.0 * (double)0.5)) / (0.5 * ((1.0 + Math.Pow(m, 0.5)) * (1 + m) - 1.0 + Math.Pow(m, 2.0 * 0.5))) * 2.0 / (1.0 - m);


			return Cg;
		}

		private void PlyToPlyConnectorsTrace(string name, double Cg, double Z)
		{
			// When tracing, writes one element holding the fastener name, Cg and Z to three
			// decimals.
			if (DesignTraceBuilder.IsTracingActive)
			{
				var builder = new XmlRepresentationBuilder();
				var traceName = "PlyToPlyConnectorsFactor";
				var traceValue = name + ":Group Action Factor (Cg)=" + Cg.ToString("F3") + ", Z=" + Z.ToString("F3");
				DesignTraceBuilder.AddTraceElement(builder.CreateElement(traceName, traceValue));
			}
		}

		#endregion Design Connection
	}
}
