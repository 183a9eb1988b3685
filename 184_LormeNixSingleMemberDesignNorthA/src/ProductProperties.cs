/*
 * Builds the section geometry, material strengths, bearing tables and stiffness values that North
 * American single-member design reads, from one product and a member payload. NewInstance picks
 * the CSA or NDS subclass from the payload's building code, and each constructor calls Init. Init
 * sets the geometry first, then takes one of three branches: I-joist EWP, rectangular EWP or
 * dimensional lumber. Each branch replaces missing or too-small database values with fallbacks,
 * clears validity flags and, while tracing is active, records notes in traceNotes. Horizontal
 * members also get a composite EI that can include glued-and-screwed decking. I-joist bearing
 * checks interpolate between the short, medium and long entries of a support-length and force
 * table.
 */
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties.NorthAmerica;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using LormeNix.Geometry.Objects;
using LormeNix.LoadingDefinitions;
using LormeNix.SingleMemberAnalysisEngine.NorthAmerica;
using LormeNix.SingleMemberDesignEngine.NorthAmerica.Payload;
using LormeNix.SingleMemberDesignEngine.NorthAmerica.Utilities;

using Lormenix.Design;
using Lormenix.Design.Utilities;

using System;
using System.Collections.Generic;

using LumberProperties = LormeNix.EngineeringInterfaces.ILumberProperties;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
	/// <summary>
	/// Extracts the product details from the product passed in payload required for
	/// calculations during design
	/// </summary>
	[XmlRepresentable]
	internal abstract class ProductProperties
	{
		/// <summary>
		/// Notes on replaced database values. It is a new list only when tracing is active at
		/// construction, otherwise null, and StopProductPropertiesTrace resets it to null. It is
		/// marked NonSerialized so it is not part of serialized state.
		/// </summary>
		[NonSerialized]
		private List<string> traceNotes;

		/// <summary>
		/// Values below these thresholds count as missing: 10 lb for I-joist shear resistance and
		/// bearing forces, 10 ft-lb for I-joist moment resistance, and 1500 lb/ft² for moduli and
		/// stress design values.
		/// </summary>
		private const double minimumAllowedDbValueLbs = 10;

		private const double minimumAllowedDbValueLbFt = 10;

		private const double minimumAllowedDbValuePsf = 1500;

		/// <summary>
		/// Cleared whenever a bending, shear, bearing, modulus or I-joist resistance value had to
		/// be replaced. Both IsValidForSpanningDesign and IsValidForAxialDesign read it.
		/// </summary>
		private bool sharedDesignPropsValid;

		/// <summary>
		/// Cleared only when compression or tension parallel to grain is replaced, so it affects
		/// axial validity alone.
		/// </summary>
		private bool axialOnlyDesignPropsValid;

		/// <summary>
		/// Indexes the last dimension of lengthAndMaxReaction: slot 0 holds a bearing length in
		/// feet and slot 1 the matching maximum reaction in pounds.
		/// </summary>
		private enum SupportProperty
		{
			Length = 0,
			MaxForce = 1,
		};

		/// <summary>
		/// Bearing table indexed [support location, length classification, web stiffener,
		/// SupportProperty] by the integer enum values, so those enums must map into 0–1, 0–2 and
		/// 0–1. Only SetSupportLengthAndMaxForce writes it, and only for I-joists; every other
		/// product keeps zeros.
		/// </summary>
		private double[,,,] lengthAndMaxReaction = new double[2, 3, 2, 2];

		/// <summary>
		/// Standard passed to the lumber and EWP property lookups and to GetVolumeFactor. Init
		/// reads it inside the base constructor, so an override must not rely on fields that the
		/// derived constructor sets.
		/// </summary>
		protected abstract LormeNix.EngineeringInterfaces.DesignStandard DesignStandard
		{
			get;
		}

		#region Construction

		/// <summary>
		/// CSA is tested before NDS, so a building code that requires both yields CSA properties. A
		/// code that requires neither throws ArgumentException naming the code.
		/// </summary>
		internal static ProductProperties NewInstance(IProduct product, IHorizontalMemberPayload payload)
		{
			if (DesignEngine.RequiresCsaDesign(payload.BuildingCode))
			{
				return new CsaProductProperties(product, payload);
			}
			else if (DesignEngine.RequiresNdsDesign(payload.BuildingCode))
			{
				return new NdsProductProperties(product, payload);
			}

			throw new ArgumentException(String.Format("Invalid building code {0} specified in payload.", payload.BuildingCode), nameof(payload));
		}

		/// <summary>
		/// Same selection as the horizontal overload, except that the caller supplies the axis for
		/// design values instead of it coming from the product's rotation.
		/// </summary>
		internal static ProductProperties NewInstance(IProduct product, IVerticalMemberPayload payload, AxisOrientation axis)
		{
			if (DesignEngine.RequiresCsaDesign(payload.BuildingCode))
			{
				return new CsaProductProperties(product, payload, axis);
			}
			else if (DesignEngine.RequiresNdsDesign(payload.BuildingCode))
			{
				return new NdsProductProperties(product, payload, axis);
			}

			throw new ArgumentException(String.Format("Invalid building code {0} specified in payload.", payload.BuildingCode), nameof(payload));
		}

		/// <summary>
		/// A rotated product takes design values along the single-ply width axis, otherwise along
		/// the depth. CompositeEI is computed only after Init because it needs E, I, A, Depth and
		/// Spacing.
		/// </summary>
		protected ProductProperties(IProduct product, IHorizontalMemberPayload payload)
		{
			StartProductPropertiesTrace();
			AxisOrientation axis = product.IsRotated ? AxisOrientation.AlongMaterialSinglePlyWidth : AxisOrientation.AlongMaterialDepth;
			Init(product, payload, axis);
			CompositeEI = CalculateEffectiveCompositeEI(payload);
		}

		/// <summary>
		/// Unlike the horizontal constructor, this one does not compute CompositeEI; it keeps its
		/// default of 0 until SetCompositeEI is called.
		/// </summary>
		protected ProductProperties(IProduct product, IVerticalMemberPayload payload, AxisOrientation axis)
		{
			StartProductPropertiesTrace();
			Init(product, payload, axis);
		}

		/// <summary>
		/// Geometry must come before the material branches: the I-joist E divides by I, and
		/// rectangular and dimensional weights multiply by A. Spacing, also set by
		/// InitializeGeometry, is ready before the virtual CalculateRepetitiveMemberFactors call.
		/// Both validity flags start true, and only the check methods clear them.
		/// </summary>
		protected void Init(IProduct product, IMemberPayload payload, AxisOrientation axis)
		{
			// Set first because Plies, the geometry and the name-based type tests all read
			// Product.
			Product = product;
			IMaterialInfo material = product.MaterialDetails;
			sharedDesignPropsValid = true;
			axialOnlyDesignPropsValid = true;

			AxisDesignValues = axis;
			InitializeGeometry(product);

			//DETERMINE IF WET SERVICE
			IsWet = (payload.ServiceLevel == ServiceLevel.MoistUse || payload.ServiceLevel == ServiceLevel.WetUse);

			// Only the dimensional lumber branch can turn this true, using the material's
			// condition string.
			IsGreen = false;

			this.RepetitiveMemberFactors = CalculateRepetitiveMemberFactors(payload);

			//THE ORDER OF THESE IF STATEMENTS IS IMPORTANT
			if (material is IJoistEwpInfo)
			{
				IJoistEwpInfo ijoistInfo = product.MaterialDetails as IJoistEwpInfo;
				// For the manufacturer id held in the first static Guid field, capacities scale by
				// at most 2 plies: 3 plies give a multiplier of 2, and 1 ply gives 1. Every other
				// manufacturer scales by the full ply count.
				int plyMultiplier = (material.ManufacturersID == kottNascorManufacturerId) ? Math.Min(Plies, 2) : Plies;
				InitializeIJoistEwpStrengths(ijoistInfo.GetIShapeEWPProperties(this.DesignStandard), plyMultiplier, traceNotes);

				// I-joist weight is the per-ply mass in lb/ft times plies, not area times density.
				WeightPerUnitLength = Plies * ijoistInfo.MassPerUnitLength(LineLoadMeasurementUnit.PoundsPerFoot);

				// I-joists run the modulus check, then the capacity fallbacks without sharing
				// between the two capacities, then the shear and moment resistance checks.
				// CheckForValidNonIJoistMaterialStrengths is not called here, so Fv, Fb, Fcp, Fc,
				// Ft and Emin go unchecked and the axial flag stays true.
				CheckForValidModulus(traceNotes);
				UpdateInvalidLoadCapacities(traceNotes, false);
				CheckForValidResistances(traceNotes);
			}
			else if (material is IRectangularEwpInfo)
			{
				IRectangularEwpInfo rectEwpInfo = product.MaterialDetails as IRectangularEwpInfo;
				int plyMultiplier = (material.ManufacturersID == kottNascorManufacturerId) ? Math.Min(Plies, 2) : Plies;
				IRectangularShapeEWPProperties rectEwpProps = rectEwpInfo.GetRectangularShapeEWPProperties(this.DesignStandard);
				// Specific gravity comes from the EWP properties when they expose it. A value of
				// 0, whether missing or not exposed, falls back to 0.5.
				if (rectEwpProps is ILumberPropertiesNA)
					SpecificGravity = (rectEwpProps as ILumberPropertiesNA).SpecificGravity;
				if (SpecificGravity == 0) //NA Parallam Frost Proof W/OUT Profrost has no specific gravity. Don't know if they need to supply it.
					SpecificGravity = 0.5;
				LumberProperties lumberProps = rectEwpInfo.GetLumberProperties(this.DesignStandard);
				InitializeRectangularEwpStrengths(rectEwpProps, lumberProps, plyMultiplier);

				// A in ft² times density in lb/ft³ gives lb/ft; for example, 0.1 ft² at 40 lb/ft³
				// is 4 lb/ft.
				WeightPerUnitLength = A * rectEwpInfo.Density(DensityMeasurementUnit.PcfReference);

				CheckForValidModulus(traceNotes);
				CheckForValidNonIJoistMaterialStrengths(traceNotes);
				// Here sharing is enabled, so a missing uniform or concentrated capacity can be
				// filled from the other before the 250 fallbacks apply.
				UpdateInvalidLoadCapacities(traceNotes, true);
			}
			else
			{
				IDimensionalLumberInfo dimLumberMaterial = product.MaterialDetails as IDimensionalLumberInfo;
				// A condition string starting with "G" marks green lumber; StartsWith(string)
				// compares case-sensitively under the current culture.
				IsGreen = dimLumberMaterial.Condition.StartsWith("G");
				InitializeDimensionalStrengths(dimLumberMaterial.GetLumberProperties(this.DesignStandard), dimLumberMaterial.Grade);

				// Dimensional lumber gets no load-capacity fallback:
				// InitializeDimensionalStrengths leaves both capacities as NaN.
				WeightPerUnitLength = A * dimLumberMaterial.Density(DensityMeasurementUnit.PcfReference);

				CheckForValidModulus(traceNotes);
				CheckForValidNonIJoistMaterialStrengths(traceNotes);
			}
			// Runs after every branch and overrides any specific gravity set above when the
			// material info itself carries one.
			if (material is ILumberPropertiesNA)
				SpecificGravity = (material as ILumberPropertiesNA).SpecificGravity;
		}

		private void StartProductPropertiesTrace()
		{
			// Whether notes are collected is decided once, here; the check methods add notes only
			// while IsTracingActive is true.
			traceNotes = DesignTraceBuilder.IsTracingActive ? new List<string>() : null;
		}

		protected void StopProductPropertiesTrace(IProduct product)
		{
			// Emits a single trace element, with the material name inserted as its first line,
			// only when at least one note exists. The list is dropped afterwards either way.
			if (DesignTraceBuilder.IsTracingActive && traceNotes != null && traceNotes.Count > 0)
			{
				traceNotes.Insert(0, product.MaterialDetails.Name);
				DesignTraceBuilder.AddTraceElement("InvalidStrengthValues", traceNotes);
			}
			traceNotes = null;
		}

		/// <summary>
		/// All lengths are in feet. I-joists are modelled as two flanges plus a web and ignore
		/// rotation. Other sections are solid rectangles, and rotation swaps which dimension is
		/// multiplied by plies.
		/// </summary>
		private void InitializeGeometry(IProduct product)
		{
			Spacing = product.OnCenterSpacing(LengthMeasurementUnit.Feet);

			//Fix for QC 83725: Internal state showing I-joist width the same as without repetitive factors or shared product
			if (product.MaterialDetails is IJoistEwpInfo)
			{
				Width = product.Plies * product.MaterialDetails.MaterialWidth(LengthMeasurementUnit.Feet);
				Depth = product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Feet);

				double aWeb = Product.Plies * ((IJoistEwpInfo)product.MaterialDetails).EffectiveWebThickness(LengthMeasurementUnit.Feet);
				double hFlange = ((IJoistEwpInfo)product.MaterialDetails).FlangeDepth(LengthMeasurementUnit.Feet);
				double hWeb = Depth - 2 * hFlange;

				// Outer rectangle minus the two voids beside the web. In inches, for readability:
				// width 2.5, depth 11.875, flange 1.5 and web 0.375 give a web height of 8.875, so
				// A = 29.6875 − 2.125 × 8.875 ≈ 10.83.
				A = Width * Depth - (Width - aWeb) * hWeb;
				// Same subtraction for I: bd³/12 of the outer rectangle minus (b − web)·hWeb³/12
				// for the voids.
				I = (Width * Depth * Depth * Depth - (Width - aWeb) * hWeb * hWeb * hWeb) / 12.0;
			}
			else
			{
				// Rotated plies stack in the depth direction. Two rotated 1.75 × 11.875 in plies
				// give a width of 11.875 in and a depth of 3.5 in; unrotated they give a width of
				// 3.5 and a depth of 11.875.
				Width = product.IsRotated ? product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Feet) : product.Plies * product.MaterialDetails.MaterialWidth(LengthMeasurementUnit.Feet);
				Depth = product.IsRotated ? product.Plies * product.MaterialDetails.MaterialWidth(LengthMeasurementUnit.Feet) : product.MaterialDetails.MaterialDepth(LengthMeasurementUnit.Feet);

				A = Width * Depth;
				I = A * Depth * Depth / 12.0;
			}
			S = (2 * I) / Depth;
		}

		/// <summary>
		/// Capacities and resistances scale by plyMultiplier. At each support location, the short
		/// and long rows without stiffeners are written only when the database force exceeds the
		/// force tolerance. The rows with stiffeners are always written and borrow the
		/// without-stiffener force when their own is 0. Medium rows are always written in both
		/// stiffener states.
		/// </summary>
		private void InitializeIJoistEwpStrengths(IIShapeEWPProperties iShapeEwpProps, int plyMultiplier, List<string> traceNotes)
		{
			// 10lbs is a fake value created for those properties that don't have valid capacities
			ConcentratedLoadCapacity = plyMultiplier * UnitsAPI.ConvertToExternal<ForceMeasurementUnit, float>(iShapeEwpProps.ConcentratedLoadCapacityOverLongSupports, ForceMeasurementUnit.Pounds);
			UniformLoadCapacity = plyMultiplier * UnitsAPI.ConvertToExternal<LineLoadMeasurementUnit, float>(iShapeEwpProps.LinearLoadCapacityOverLongSupports, LineLoadMeasurementUnit.PoundsPerFoot);
			ShearResistanceIJoist = plyMultiplier * UnitsAPI.ConvertToExternal<ForceMeasurementUnit, float>(iShapeEwpProps.ShearCapacityResistanceV, ForceMeasurementUnit.Pounds);
			MomentResistanceIJoist = plyMultiplier * UnitsAPI.ConvertToExternal<MomentMeasurementUnit, float>(iShapeEwpProps.MomentCapacityResistanceM, MomentMeasurementUnit.FootPounds);

			// When the database force is within tolerance of zero, this row is skipped and keeps
			// its initial zeros.
			if (Math.Abs(iShapeEwpProps.EndReactionWithOUTWebStiffenersMinimum) > FragmentUtility.ToleranceForce_Pounds)
				SetSupportLengthAndMaxForce(SupportLocation.End, SupportLengthClassification.Short, WebStiffenerAtSupport.Without, iShapeEwpProps.EndSupportLengthConsiderationMinimum, plyMultiplier * iShapeEwpProps.EndReactionWithOUTWebStiffenersMinimum, traceNotes);
			SetSupportLengthAndMaxForce(SupportLocation.End, SupportLengthClassification.Short, WebStiffenerAtSupport.With, iShapeEwpProps.EndSupportLengthConsiderationMinimum, plyMultiplier * iShapeEwpProps.EndReactionWithWebStiffenersMinimum, plyMultiplier * iShapeEwpProps.EndReactionWithOUTWebStiffenersMinimum, traceNotes);
			if (Math.Abs(iShapeEwpProps.EndReactionWithOUTWebStiffenersMaximum) > FragmentUtility.ToleranceForce_Pounds)
				SetSupportLengthAndMaxForce(SupportLocation.End, SupportLengthClassification.Long, WebStiffenerAtSupport.Without, iShapeEwpProps.EndSupportLengthConsiderationMaximum, plyMultiplier * iShapeEwpProps.EndReactionWithOUTWebStiffenersMaximum, traceNotes);
			SetSupportLengthAndMaxForce(SupportLocation.End, SupportLengthClassification.Long, WebStiffenerAtSupport.With, iShapeEwpProps.EndSupportLengthConsiderationMaximum, plyMultiplier * iShapeEwpProps.EndReactionWithWebStiffenersMaximum, plyMultiplier * iShapeEwpProps.EndReactionWithOUTWebStiffenersMaximum, traceNotes);
			SetSupportLengthAndMaxForce(SupportLocation.End, SupportLengthClassification.Medium, WebStiffenerAtSupport.Without, iShapeEwpProps.EndSupportLengthConsiderationIntermediateValue, plyMultiplier * iShapeEwpProps.EndReactionWithOUTWebStiffenersIntermediateValue, traceNotes);
			SetSupportLengthAndMaxForce(SupportLocation.End, SupportLengthClassification.Medium, WebStiffenerAtSupport.With, iShapeEwpProps.EndSupportLengthConsiderationIntermediateValue, plyMultiplier * iShapeEwpProps.EndReactionWithWebStiffenersIntermediateValue, plyMultiplier * iShapeEwpProps.EndReactionWithOUTWebStiffenersIntermediateValue, traceNotes);

			if (Math.Abs(iShapeEwpProps.IntermediateReactionWithOUTWebStiffenersMinimum) > FragmentUtility.ToleranceForce_Pounds)
				SetSupportLengthAndMaxForce(SupportLocation.Intermediate, SupportLengthClassification.Short, WebStiffenerAtSupport.Without, iShapeEwpProps.IntermediateSupportLengthConsiderationMinimum, plyMultiplier * iShapeEwpProps.IntermediateReactionWithOUTWebStiffenersMinimum, traceNotes);
			SetSupportLengthAndMaxForce(SupportLocation.Intermediate, SupportLengthClassification.Short, WebStiffenerAtSupport.With, iShapeEwpProps.IntermediateSupportLengthConsiderationMinimum, plyMultiplier * iShapeEwpProps.IntermediateReactionWithWebStiffenersMinimum, plyMultiplier * iShapeEwpProps.IntermediateReactionWithOUTWebStiffenersMinimum, traceNotes);
			if (Math.Abs(iShapeEwpProps.IntermediateReactionWithOUTWebStiffenersMaximum) > FragmentUtility.ToleranceForce_Pounds)
				SetSupportLengthAndMaxForce(SupportLocation.Intermediate, SupportLengthClassification.Long, WebStiffenerAtSupport.Without, iShapeEwpProps.IntermediateSupportLengthConsiderationMaximum, plyMultiplier * iShapeEwpProps.IntermediateReactionWithOUTWebStiffenersMaximum, traceNotes);
			SetSupportLengthAndMaxForce(SupportLocation.Intermediate, SupportLengthClassification.Long, WebStiffenerAtSupport.With, iShapeEwpProps.IntermediateSupportLengthConsiderationMaximum, plyMultiplier * iShapeEwpProps.IntermediateReactionWithWebStiffenersMaximum, plyMultiplier * iShapeEwpProps.IntermediateReactionWithOUTWebStiffenersMaximum, traceNotes);

			G = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, double>(iShapeEwpProps.ShearModulusG, PressureMeasurementUnit.PoundsPerSquareFootReference);

			MinimumEndSupportLength = UnitsAPI.ConvertToExternal<LengthMeasurementUnit, float>(iShapeEwpProps.MinimumEndSupportLength, LengthMeasurementUnit.Feet);
			MinimumIntermediateSupportLength = UnitsAPI.ConvertToExternal<LengthMeasurementUnit, float>(iShapeEwpProps.MinimumIntermediateSupportLength, LengthMeasurementUnit.Feet);
			AreHolesAllowed = iShapeEwpProps.AllowHoles;

			IsGlulam = false;
			IsMachineRatedDimensionalLumber = false;
			MaxPlies = iShapeEwpProps.MaxPlies;

			// Converts the database EI to lb·ft² by multiplying with one converted unit each of
			// pressure and fourth-power length.
			double total_composite_EI = iShapeEwpProps.BendingStiffnessEI
							* UnitsAPI.ConvertToExternal<PressureMeasurementUnit, double>(1, PressureMeasurementUnit.PoundsPerSquareFootReference)
							* UnitsAPI.ConvertToExternal<MomentOfInertiaMeasurementUnit, double>(1, MomentOfInertiaMeasurementUnit.FourthPowerOfFeet);
			double moi = I / Plies;
			E = total_composite_EI / moi;
		}

		private void InitializeRectangularEwpStrengths(IRectangularShapeEWPProperties rectangularEwpProps, LormeNix.EngineeringInterfaces.ILumberProperties lumberProps, int plyMultiplier)
		{
			ConcentratedLoadCapacity = plyMultiplier * UnitsAPI.ConvertToExternal<ForceMeasurementUnit, float>(rectangularEwpProps.ConcentratedLoadCapacityOverLongSupports, ForceMeasurementUnit.Pounds);
			UniformLoadCapacity = plyMultiplier * UnitsAPI.ConvertToExternal<LineLoadMeasurementUnit, float>(rectangularEwpProps.LinearLoadCapacityOverLongSupports, LineLoadMeasurementUnit.PoundsPerFoot);
			float modulusOfElasticity;
			float bendingStrength;
			float shearStrength;
			float compPerpToGrain;

			// Along the depth, each y-axis value replaces the base value when it is neither NaN
			// nor 0, and the y bending value applies only to glulam. Along the width axis, only
			// bending (glulam only) and compression perpendicular to grain have x-axis overrides;
			// E and Fv use the base values.
			if (AxisDesignValues == AxisOrientation.AlongMaterialDepth)
			{
				modulusOfElasticity = !Single.IsNaN(rectangularEwpProps.ModulusOfElasticityEy) && rectangularEwpProps.ModulusOfElasticityEy != 0 ? rectangularEwpProps.ModulusOfElasticityEy : rectangularEwpProps.ModulusOfElasticityEx;
				bendingStrength = !Single.IsNaN(rectangularEwpProps.BendingDesignValueFby) && rectangularEwpProps.BendingDesignValueFby != 0 && lumberProps.IsGlulam ? rectangularEwpProps.BendingDesignValueFby : rectangularEwpProps.BendingDesignValueFb;
				shearStrength = !Single.IsNaN(rectangularEwpProps.ShearParallelToGrainFvy) && rectangularEwpProps.ShearParallelToGrainFvy != 0 ? rectangularEwpProps.ShearParallelToGrainFvy : rectangularEwpProps.ShearParallelToGrainFv;
				compPerpToGrain = !Single.IsNaN(rectangularEwpProps.CompressionPerpendicularToGrainFcperpy) && rectangularEwpProps.CompressionPerpendicularToGrainFcperpy != 0 ? rectangularEwpProps.CompressionPerpendicularToGrainFcperpy : rectangularEwpProps.CompressionPerpendicularToGrainFcperp;
			}
			else
			{
				modulusOfElasticity = rectangularEwpProps.ModulusOfElasticityEx;
				bendingStrength = !Single.IsNaN(rectangularEwpProps.BendingDesignValueFbx) && rectangularEwpProps.BendingDesignValueFbx != 0 && lumberProps.IsGlulam ? rectangularEwpProps.BendingDesignValueFbx : rectangularEwpProps.BendingDesignValueFb;
				shearStrength = rectangularEwpProps.ShearParallelToGrainFv;
				compPerpToGrain = !Single.IsNaN(rectangularEwpProps.CompressionPerpendicularToGrainFcperpx) && rectangularEwpProps.CompressionPerpendicularToGrainFcperpx != 0 ? rectangularEwpProps.CompressionPerpendicularToGrainFcperpx : rectangularEwpProps.CompressionPerpendicularToGrainFcperp;
			}
			E = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(modulusOfElasticity, PressureMeasurementUnit.PoundsPerSquareFootReference);
			Emin = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(lumberProps.Emin, PressureMeasurementUnit.PoundsPerSquareFootReference);
			FbNegative = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(bendingStrength, PressureMeasurementUnit.PoundsPerSquareFootReference);
			// FbPositive always takes the base bending value, while FbNegative may take the
			// axis-specific glulam value chosen above.
			FbPositive = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(rectangularEwpProps.BendingDesignValueFb, PressureMeasurementUnit.PoundsPerSquareFootReference);
			Fv = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(shearStrength, PressureMeasurementUnit.PoundsPerSquareFootReference);
			Fcp = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(compPerpToGrain, PressureMeasurementUnit.PoundsPerSquareFootReference);
			G = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(rectangularEwpProps.ShearModulusG, PressureMeasurementUnit.PoundsPerSquareFootReference);
			Fc = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(rectangularEwpProps.CompressionParallelToGrain, PressureMeasurementUnit.PoundsPerSquareFootReference);
			Ft = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(rectangularEwpProps.TensionParallelToGrain, PressureMeasurementUnit.PoundsPerSquareFootReference);
			MaxPlies = rectangularEwpProps.MaxPlies;
			MinimumEndSupportLength = UnitsAPI.ConvertToExternal<LengthMeasurementUnit, float>(rectangularEwpProps.MinimumEndSupportLength, LengthMeasurementUnit.Feet);
			MinimumIntermediateSupportLength = UnitsAPI.ConvertToExternal<LengthMeasurementUnit, float>(rectangularEwpProps.MinimumIntermediateSupportLength, LengthMeasurementUnit.Feet);
			AreHolesAllowed = rectangularEwpProps.AllowHoles;

			//NA RectangularEwpProps contain structural group information.  IRectangularShapeEWPPropertiesNA is not the best place for this but we are stuck
			//Set if OK, otherwise calc
			IRectangularShapeEWPPropertiesNA ewpPropsNA = rectangularEwpProps as IRectangularShapeEWPPropertiesNA;
			// A defined structural group sets all four type flags. Otherwise glulam comes from the
			// lumber flag or the product name, IsParallam comes from the name, and IsLVL and IsLSL
			// stay false.
			if (ewpPropsNA != null && ewpPropsNA.StructuralGroup != StructuralGroupValues.UNDEF)
			{
				IsGlulam = ewpPropsNA.StructuralGroup == StructuralGroupValues.GLULAM;
				IsParallam = ewpPropsNA.StructuralGroup == StructuralGroupValues.PSL;
				IsLVL = ewpPropsNA.StructuralGroup == StructuralGroupValues.LVL;
				IsLSL = ewpPropsNA.StructuralGroup == StructuralGroupValues.LSL;
			}
			else
			{
				IsGlulam = lumberProps.IsGlulam || IsRectangularEwpGlulamByName;
				IsParallam = IsParallamByName;
			}
			IsMachineRatedDimensionalLumber = false;
			// NaN marks the I-joist-only resistances as not applicable to rectangular EWP.
			ShearResistanceIJoist = Double.NaN;
			MomentResistanceIJoist = Double.NaN;
		}

		/// <summary>
		/// True only for rectangular EWP whose material name contains any of the three listed
		/// strings, matched case-insensitively under the current culture.
		/// </summary>
		private bool IsRectangularEwpGlulamByName
		{
			get
			{
				bool isGlulam = false;
				if (Product.MaterialDetails is IRectangularEwpInfo)
				{
					string[] searchStrings = new string[] { "Glulam", "NordicLam", "Nordic Lam" };
					for (int ijk = 0; ijk < searchStrings.Length; ++ijk)
					{
						if (Product.MaterialDetails.Name.IndexOf(searchStrings[ijk], StringComparison.CurrentCultureIgnoreCase) >= 0)
						{
							isGlulam = true;
							break;
						}
					}
				}
				return isGlulam;
			}
		}

		/// <summary>
		/// Same name matching for either of two listed strings. Unlike the glulam test, it applies
		/// to any material type, including dimensional lumber.
		/// </summary>
		private bool IsParallamByName
		{
			get
			{
				bool isParallam = false;
				string[] searchStrings = new string[] { "PSL", "Parallam" };
				for (int ijk = 0; ijk < searchStrings.Length; ++ijk)
				{
					if (Product.MaterialDetails.Name.IndexOf(searchStrings[ijk], StringComparison.CurrentCultureIgnoreCase) >= 0)
					{
						isParallam = true;
						break;
					}
				}
				return isParallam;
			}
		}

		/// <summary>
		/// Dimensional lumber gets no bearing table, no hole restriction and zero minimum support
		/// lengths. Machine rating is inferred from being neither visually graded nor glulam.
		/// </summary>
		private void InitializeDimensionalStrengths(LumberProperties props, string grade)
		{
			E = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(props.E, PressureMeasurementUnit.PoundsPerSquareFootReference);
			G = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(props.G, PressureMeasurementUnit.PoundsPerSquareFootReference);
			FbNegative = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(props.Fb, PressureMeasurementUnit.PoundsPerSquareFootReference);
			Fv = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(props.Fv, PressureMeasurementUnit.PoundsPerSquareFootReference);
			Fcp = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(props.Fcp, PressureMeasurementUnit.PoundsPerSquareFootReference);
			Fc = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(props.Fc, PressureMeasurementUnit.PoundsPerSquareFootReference);
			Ft = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(props.Ft, PressureMeasurementUnit.PoundsPerSquareFootReference);
			Emin = UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(props.Emin, PressureMeasurementUnit.PoundsPerSquareFootReference);
			MaxPlies = props.MaxPlies;
			if (props is LormeNix.EngineeringProperties.NorthAmerica.ILumberPropertiesNA)
			{
				SpecificGravity = (props as LormeNix.EngineeringProperties.NorthAmerica.ILumberPropertiesNA).SpecificGravity;
			}

			MinimumEndSupportLength = 0;
			MinimumIntermediateSupportLength = 0;
			AreHolesAllowed = true;

			IsGlulam = props.IsGlulam;
			IsParallam = IsParallamByName;
			IsMachineRatedDimensionalLumber = !props.IsVisuallyGraded && !IsGlulam;
			ShearResistanceIJoist = Double.NaN;
			MomentResistanceIJoist = Double.NaN;
			// NaN capacities mark the EWP-only checks as not applicable;
			// UpdateInvalidLoadCapacities does not run for this branch.
			ConcentratedLoadCapacity = Double.NaN;
			UniformLoadCapacity = Double.NaN;
		}

		/// <summary>
		/// Compared with MaterialDetails.ManufacturersID. The first caps ply scaling in Init; the
		/// other eight are the manufacturers that MaterialNeedsVolumeFactor accepts.
		/// </summary>
		private static readonly Guid kottNascorManufacturerId = new Guid("36603A32-845A-1005-A3D8-CB787B8E5E08");
		private static readonly Guid genericManufacturerId = new Guid("B6A58F9A-4557-430F-BB2E-D20EDB41E5E4");
		private static readonly Guid userDefinedManufacturerId = new Guid("AB13EBE1-59B0-44D6-86CB-680706853DF4");
		private static readonly Guid georgiaPacificManufacturerId = new Guid("F607C2BA-5B3C-100E-AD5D-3F6D5EF5B256");
		private static readonly Guid nordicManufacturerId = new Guid("02A3B11B-0D16-1009-8D2B-3E5577971962");
		private static readonly Guid pacificWoodtechManufacturerId = new Guid("C216B7B1-9FAC-4A4A-BB6B-D1A6A94C18CC");
		private static readonly Guid roseburgManufacturerId = new Guid("023930E9-EE67-1003-8E78-5B384752CDE6");
		private static readonly Guid westFraiserManufacturerId = new Guid("10E12382-B6F8-100A-9112-AEE586192083");
		private static readonly Guid trusJoistManufacturerId = new Guid("BA396A8E-E643-1001-B497-99BF013B4FD5");

		/// <summary>
		/// Zero or NaN counts as missing. With sharing, a missing uniform value copies the
		/// concentrated one, or else a missing concentrated value copies the uniform one. Any value
		/// still missing becomes 250 (lb or lb/ft). For example, uniform NaN with concentrated 600
		/// gives both 600, and both 0 gives both 250. None of these fallbacks clears a validity
		/// flag.
		/// </summary>
		private void UpdateInvalidLoadCapacities(List<string> traceNotes, bool canShareValidCapacities)
		{
			if (canShareValidCapacities)
			{
				// Empty or Nan - set to the other valid value.
				if (UniformLoadCapacity == 0 || Double.IsNaN(UniformLoadCapacity))
					UniformLoadCapacity = ConcentratedLoadCapacity;
				else if (ConcentratedLoadCapacity == 0 || Double.IsNaN(ConcentratedLoadCapacity))
					ConcentratedLoadCapacity = UniformLoadCapacity;
			}
			if (ConcentratedLoadCapacity == 0 || Double.IsNaN(ConcentratedLoadCapacity))
			{
				if (DesignTraceBuilder.IsTracingActive)
					traceNotes.Add("EWP product does not have a valid concentrated load capacity. 250 lb will be used.");
				ConcentratedLoadCapacity = 250;
			}
			if (UniformLoadCapacity == 0 || Double.IsNaN(UniformLoadCapacity))
			{
				if (DesignTraceBuilder.IsTracingActive)
					traceNotes.Add("EWP product does not have a valid uniform load capacity. 250 lb/ft will be used.");
				UniformLoadCapacity = 250;
			}
		}

		/// <summary>
		/// E is fixed before G is checked, so a missing G derives from the final E: a fallback E of
		/// 2.3e8 lb/ft² (about 1.6e6 lb/in²) gives G ≈ 1.44e7 lb/ft². Only a replaced E clears
		/// spanning validity; a derived G does not.
		/// </summary>
		private void CheckForValidModulus(List<string> traceNotes)
		{
			// An invalid modulus of elasticity is replaced by 2.3E8 lb/ft^2; an invalid modulus of rigidity is derived from E.
			if (Double.IsNaN(E) || E < minimumAllowedDbValuePsf)
			{
				if (DesignTraceBuilder.IsTracingActive)
					traceNotes.Add("Product does not have a valid modulus of elasticity.  2.3E8 lb/ft^2 will be used.");
				sharedDesignPropsValid = false;
				E = 230000000;
			}
			if (G == 0 || double.IsNaN(G))
			{
				if (DesignTraceBuilder.IsTracingActive)
					traceNotes.Add("Product does not have a valid modulus of rigidity.  The modulus of elasticity will be used to set the value (G = E/16).");
				G = E / 16.0;
			}
		}

		/// <summary>
		/// Resistances that are NaN or below 10 lb or 10 ft-lb become 2000 lb and 5000 ft-lb, and
		/// each replacement clears spanning validity.
		/// </summary>
		private void CheckForValidResistances(List<string> traceNotes)
		{
			if (Double.IsNaN(ShearResistanceIJoist) || ShearResistanceIJoist < minimumAllowedDbValueLbs)
			{
				if (DesignTraceBuilder.IsTracingActive)
					traceNotes.Add("I-Joist product does not have a valid shear resistance value.  2000 lb will be used.");
				sharedDesignPropsValid = false;
				ShearResistanceIJoist = 2000.0;
			}
			if (Double.IsNaN(MomentResistanceIJoist) || MomentResistanceIJoist < minimumAllowedDbValueLbFt)
			{
				if (DesignTraceBuilder.IsTracingActive)
					traceNotes.Add("I-Joist product does not have a valid moment resistance value.  5000 ft-lbs will be used.");
				sharedDesignPropsValid = false;
				MomentResistanceIJoist = 5000.0;
			}
		}

		/// <summary>
		/// True only for rectangular EWP that is not glulam and whose manufacturer id is one of the
		/// eight listed ids. Every other product gets a default volume factor of 1.
		/// </summary>
		protected bool MaterialNeedsVolumeFactor
		{
			get
			{
				IMaterialInfo material = Product.MaterialDetails;
				return (Product.MaterialDetails is IRectangularEwpInfo) && !IsGlulam &&
						(
							material.ManufacturersID == georgiaPacificManufacturerId ||
							material.ManufacturersID == pacificWoodtechManufacturerId ||
							material.ManufacturersID == roseburgManufacturerId ||
							material.ManufacturersID == westFraiserManufacturerId ||
							material.ManufacturersID == trusJoistManufacturerId ||
							material.ManufacturersID == nordicManufacturerId ||
							material.ManufacturersID == genericManufacturerId ||
							material.ManufacturersID == userDefinedManufacturerId
						 );
			}
		}

		//NA Rectangular EWPs need the size factor to get 'correct' design values
		protected double GetVolumeFactor()
		{
			// A positive volume factor from the NA rectangular EWP properties wins. A zero,
			// negative or absent factor, or any product that is not rectangular EWP, falls back to
			// CalculateDefaultVolumeFactor.
			IRectangularEwpInfo rectEwpInfo = Product.MaterialDetails as IRectangularEwpInfo;
			if (rectEwpInfo != null)
			{
				if (rectEwpInfo.GetRectangularShapeEWPProperties(this.DesignStandard) is LormeNix.EngineeringProperties.NorthAmerica.IRectangularShapeEWPPropertiesNA specificProps)
				{
					if (specificProps.VolumeFactor > 0)
					{
						return specificProps.VolumeFactor;
					}
				}
			}
			return CalculateDefaultVolumeFactor();
		}

		/// <summary>
		/// Factor = (12 / depth in inches)^(1/exponent), with exponent 7, or 9 when IsParallam is
		/// set. Depth 24 in gives 0.5^(1/7) ≈ 0.906, or 0.926 with exponent 9. Depth 12 gives
		/// exactly 1, and depths below 12 in give factors above 1.
		/// </summary>
		private double CalculateDefaultVolumeFactor()
		{
			double factor = 1.0;
			if (MaterialNeedsVolumeFactor)
			{
				double exponent = 7.0; //Microlam
				double depthInInches = UnitsAPI.Convert<LengthMeasurementUnit, double>(Depth, LengthMeasurementUnit.Feet, LengthMeasurementUnit.Inches);
				if (IsParallam)
					exponent = 9;

				factor = Math.Pow(12.0 / depthInInches, 1.0 / exponent);
			}
			return factor;
		}

		/// <summary>
		/// Used only by the rectangular EWP and dimensional branches. Each value that is NaN or
		/// below 1500 lb/ft² is replaced. Bending, shear and compression perpendicular to grain
		/// clear spanning validity; compression and tension parallel to grain clear only axial
		/// validity; Emin clears neither.
		/// </summary>
		private void CheckForValidNonIJoistMaterialStrengths(List<string> traceNotes)
		{
			// Invalid design strengths are replaced by large values so that almost anything passes.

			// 1.5e6 roughly corresponds to Douglas Fir #3 2x4, which seems to be the worst below-min design value that we'd use this on.
			if (Double.IsNaN(Emin) || Emin < minimumAllowedDbValuePsf)
			{
				if (DesignTraceBuilder.IsTracingActive)
					traceNotes.Add("Product does not have a valid min for modulus of elasticity.  2.3E8 lb/ft^2 will be used.");
				Emin = 7.2e7;
			}

			// ca. A unfactored, unduration shear design value
			if (Double.IsNaN(Fv) || Fv < minimumAllowedDbValuePsf)
			{
				if (DesignTraceBuilder.IsTracingActive)
					traceNotes.Add("Product does not have a valid unfactored longitudinal shear strength. 15,000 lb/ft^2 will be used.");
				sharedDesignPropsValid = false;
				Fv = 15000.0;
			}

			// ca. A unfactored, unduration bending design value
			if (Double.IsNaN(FbNegative) || FbNegative < minimumAllowedDbValuePsf)
			{
				if (DesignTraceBuilder.IsTracingActive)
					traceNotes.Add("Product does not have a valid unfactored bending strength. 150,000 lb/ft^2 will be used.");
				sharedDesignPropsValid = false;
				FbNegative = 150000.0;
			}
			if (Double.IsNaN(Fcp) || Fcp < minimumAllowedDbValuePsf)
			{
				if (DesignTraceBuilder.IsTracingActive)
					traceNotes.Add("Product does not have a valid unfactored compression perpendicular to grain strength. 60,000 lb/ft^2 will be used.");
				sharedDesignPropsValid = false;
				Fcp = 60000;
			}

			if (Double.IsNaN(Fc) || Fc < minimumAllowedDbValuePsf)
			{
				if (DesignTraceBuilder.IsTracingActive)
					traceNotes.Add("Product does not have a valid unfactored compression parallel to grain strength. 150,000 lb/ft^2 will be used.");
				axialOnlyDesignPropsValid = false;
				Fc = 150000;
			}

			if (Double.IsNaN(Ft) || Ft < minimumAllowedDbValuePsf)
			{
				if (DesignTraceBuilder.IsTracingActive)
					traceNotes.Add("Product does not have a valid unfactored tension parallel to grain strength. 50,000 lb/ft^2 will be used.");
				axialOnlyDesignPropsValid = false;
				Ft = 50000;
			}
		}

		/// <summary>
		/// False once any shared property has been replaced, even though the fallback values may
		/// let the member pass its checks.
		/// </summary>
		internal bool IsValidForSpanningDesign
		{
			[XmlElement]
			get { return sharedDesignPropsValid; }
		}

		/// <summary>
		/// Axial design also needs valid compression and tension parallel to grain. I-joists never
		/// clear the axial flag because their branch skips that check.
		/// </summary>
		internal bool IsValidForAxialDesign
		{
			[XmlElement]
			get { return sharedDesignPropsValid && axialOnlyDesignPropsValid; }
		}
		#endregion

		#region Properties
		/// <summary>
		/// Set first in Init; Plies, SingleDepth, SingleWidth and all the material-type tests read
		/// it.
		/// </summary>
		internal IProduct Product
		{
			[XmlElement]
			get;
			private set;
		}

		internal double Depth
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.0000} ft")]
			get;
			private set;
		}

		internal double Width
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.0000} ft")]
			get;
			private set;
		}

		internal double A
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.0000} ft2")]
			get;
			private set;
		}

		internal double I
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.00000} ft4")]
			get;
			private set;
		}

		internal double S
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.000} ft3")]
			get;
			private set;
		}

		/// <summary>
		/// Read from the product on each call rather than stored.
		/// </summary>
		internal int Plies
		{
			[XmlElement]
			get { return Product.Plies; }
		}

		/// <summary>
		/// On-centre spacing in feet. RepetitiveConditionsExist treats more than 2 ft as
		/// non-repetitive, and the composite EI uses spacing as the deck width carried by each
		/// member.
		/// </summary>
		internal float Spacing
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.000} ft")]
			get;
			private set;
		}

		/// <summary>
		/// Undoes the ply multiplication from InitializeGeometry: rotated products divide the depth
		/// by plies, unrotated ones divide the width.
		/// </summary>
		internal double SingleDepth
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.0000} ft")]
			get { return Product.IsRotated ? Depth / Product.Plies : Depth; }
		}

		internal double SingleWidth
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.0000} ft")]
			get { return Product.IsRotated ? Width : Width / Product.Plies; }
		}

		/// <summary>
		/// Chosen by the constructor; in this class it only changes which values
		/// InitializeRectangularEwpStrengths picks.
		/// </summary>
		internal AxisOrientation AxisDesignValues
		{
			[XmlElement]
			get;
			private set;
		}

		/// <summary>
		/// Reads one table entry. Materials that are not IEwpInfo get NaN for both outputs, and EWP
		/// entries that were never written read 0.
		/// </summary>
		internal void SupportLengthAndStrength(SupportLocation endLoc, SupportLengthClassification length, WebStiffenerAtSupport webStiff, out double supportLength, out double maxForce)
		{
			if (Product.MaterialDetails is IEwpInfo)
			{
				supportLength = lengthAndMaxReaction[(int)endLoc, (int)length, (int)webStiff, (int)SupportProperty.Length];
				maxForce = lengthAndMaxReaction[(int)endLoc, (int)length, (int)webStiff, (int)SupportProperty.MaxForce];
			}
			else
			{
				supportLength = maxForce = Double.NaN;
			}
		}

		/// <summary>
		/// When an I-joist's with-stiffener force is exactly 0, the without-stiffener force stands
		/// in before normal validation.
		/// </summary>
		private void SetSupportLengthAndMaxForce(SupportLocation endLoc, SupportLengthClassification length, WebStiffenerAtSupport webStiff, double supportLengthFromDB, double forceFromDB, double forceWithoutWebStiffenersFromDB, List<string> traceNotes)
		{
			double maxForceFromDB = forceFromDB;
			if (Product.MaterialDetails is IJoistEwpInfo && maxForceFromDB == 0.0 && webStiff == WebStiffenerAtSupport.With)
				maxForceFromDB = forceWithoutWebStiffenersFromDB;
			SetSupportLengthAndMaxForce(endLoc, length, webStiff, supportLengthFromDB, maxForceFromDB, traceNotes);
		}

		/// <summary>
		/// Converts and validates one entry, for I-joists only; other materials leave the table
		/// untouched. The local named maxForce holds the converted length in feet and supportLength
		/// holds the force in pounds, stored into the Length and MaxForce slots respectively. A
		/// zero or NaN length, or a NaN force or one under 10 lb, makes the entry invalid.
		/// </summary>
		private void SetSupportLengthAndMaxForce(SupportLocation endLoc, SupportLengthClassification length, WebStiffenerAtSupport webStiff, double supportLengthFromDB, double maxForceFromDB, List<string> traceNotes)
		{
			if (Product.MaterialDetails is IJoistEwpInfo)
			{
				double maxForce = UnitsAPI.ConvertToExternal<LengthMeasurementUnit, double>(supportLengthFromDB, LengthMeasurementUnit.Feet);
				double supportLength = UnitsAPI.ConvertToExternal<ForceMeasurementUnit, double>(maxForceFromDB, ForceMeasurementUnit.Pounds);
				if (Double.IsNaN(maxForce) || maxForce == 0.0 || Double.IsNaN(supportLength) || supportLength < minimumAllowedDbValueLbs)
				{
					// A missing medium entry is allowed: it becomes 0 length and 0 force without
					// clearing validity, and the interpolation methods skip the medium point when
					// its length is 0.
					if (length == SupportLengthClassification.Medium)
					{
						maxForce = supportLength = 0.0;
					}
					else
					{
						sharedDesignPropsValid = false;
						// Fallbacks are 0.25 ft (3 in) with 1000 lb for short and 0.41666666 ft (5
						// in) with 2000 lb for long. The trace note multiplies the length by 12 to
						// report inches.
						maxForce = length == SupportLengthClassification.Short ? 0.25f : 0.41666666f;
						supportLength = length == SupportLengthClassification.Short ? 1000f : 2000f;
						if (DesignTraceBuilder.IsTracingActive)
						{
							string note = String.Format("Product does not have a valid bearing length or support strength. {0} Support {1} web stiffener is {2} inches - {3} lbs", Enum.GetName(typeof(SupportLengthClassification), length), Enum.GetName(typeof(WebStiffenerAtSupport), webStiff), maxForce * 12.0, supportLength);
							traceNotes.Add(note);
						}
					}
				}
				lengthAndMaxReaction[(int)endLoc, (int)length, (int)webStiff, (int)SupportProperty.Length] = maxForce;
				lengthAndMaxReaction[(int)endLoc, (int)length, (int)webStiff, (int)SupportProperty.MaxForce] = supportLength;
			}
		}

		/// <summary>
		/// Lazy iterator for the trace. For I-joists it yields one formatted line per location,
		/// stiffener and length combination, in that loop order; otherwise it yields a single
		/// message line. GetLengthAndStrengthString never returns an empty string, so the filter
		/// skips nothing.
		/// </summary>
		internal IEnumerable<string> LengthsAndMaxReactions
		{
			[XmlEnumerableElement(Name = "LengthsAndMaxReactions", ChildName = "Value")]
			get
			{
				if (Product.MaterialDetails is IJoistEwpInfo)
				{
					foreach (SupportLocation supportLoc in Enum.GetValues(typeof(SupportLocation)))
					{
						foreach (WebStiffenerAtSupport webStiff in Enum.GetValues(typeof(WebStiffenerAtSupport)))
						{
							foreach (SupportLengthClassification lengthClassification in Enum.GetValues(typeof(SupportLengthClassification)))
							{
								string lengthPlusReactionString = GetLengthAndStrengthString(supportLoc, lengthClassification, webStiff);
								if (!String.IsNullOrEmpty(lengthPlusReactionString))
									yield return lengthPlusReactionString;
							}
						}
					}
				}
				else
					yield return "Product does not have look up values for bearing lengths and corresponding strengths.";
			}
		}

		/// <summary>
		/// Produces, for example, "[End][With WebStiff][Short]" padded to 45 characters, then "--
		/// Length: 0.25ft, Strength: 1000.00lbs".
		/// </summary>
		private string GetLengthAndStrengthString(SupportLocation endLoc, SupportLengthClassification lengthClassification, WebStiffenerAtSupport webStiff)
		{
			double supportLength;
			double maxForce;
			SupportLengthAndStrength(endLoc, lengthClassification, webStiff, out supportLength, out maxForce);
			string line = String.Format("[{0}][{1} WebStiff][{2}]", Enum.GetName(typeof(SupportLocation), endLoc), Enum.GetName(typeof(WebStiffenerAtSupport), webStiff), Enum.GetName(typeof(SupportLengthClassification), lengthClassification));
			string lineValue = String.Format("Length: {0:0.00}ft, Strength: {1:0.00}lbs", supportLength, maxForce);
			return line.PadRight(45) + "--  " + lineValue;
		}


		/// <summary>
		/// Minimum bearing lengths in feet. GetRequiredIJoistBearingLengthForForce never returns
		/// less than the matching one, and both are 0 for dimensional lumber.
		/// </summary>
		internal double MinimumEndSupportLength
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.000} ft")]
			get;
			private set;
		}

		internal double MinimumIntermediateSupportLength
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.000} ft")]
			get;
			private set;
		}

		internal double WeightPerUnitLength
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.000} lb/ft")]
			get;
			private set;
		}

		internal bool IsGlulam
		{
			[XmlElement]
			get;
			private set;
		}

		internal bool IsLVL
		{
			[XmlElement]
			get;
			private set;
		}

		internal bool IsLSL
		{
			[XmlElement]
			get;
			private set;
		}

		//Parallam is funny - It is an LVL so it should follow the LVL rules.  However, it can be quite heavy so it cannot use the cm factor anywhere
		internal bool IsParallam
		{
			[XmlElement]
			get;
			private set;
		}

		internal bool IsWet
		{
			[XmlElement]
			get;
			private set;
		}

		internal bool IsGreen
		{
			[XmlElement]
			get;
			private set;
		}

		internal bool IsMachineRatedDimensionalLumber
		{
			[XmlElement]
			get;
			private set;
		}

		/// <summary>
		/// Trace-only view: E is stored in lb/ft² and converted to lb/in² for the XML output. The
		/// other XML_ properties follow the same pattern.
		/// </summary>
		internal double XML_E_PSI
		{
			[XmlElement(Name = "E")]
			[XmlElementFormatter("{0:0.00} lb/in2")]
			get { return MemberDesignUtilities.TRACE_PsfToPsi(E); }
		}

		/// <summary>
		/// Stress and modulus values are held in lb/ft² because every database value is converted
		/// with PoundsPerSquareFootReference.
		/// </summary>
		internal double E
		{
			get;
			private set;
		}

		internal double XML_Emin_PSI
		{
			[XmlElement(Name = "Emin")]
			[XmlElementFormatter("{0:0.00} lb/in2")]
			get { return MemberDesignUtilities.TRACE_PsfToPsi(Emin); }
		}

		internal double Emin
		{
			get;
			private set;
		}

		internal double XML_Fb_PSI
		{
			[XmlElement(Name = "Fb")]
			[XmlElementFormatter("{0:0.00} lb/in2")]
			get { return MemberDesignUtilities.TRACE_PsfToPsi(FbNegative); }
		}

		/// <summary>
		/// Bending value chosen for the design axis; the trace reports this one as Fb.
		/// </summary>
		internal double FbNegative
		{
			get;
			private set;
		}

		internal double FbPositive
		{
			get;
			private set;
		}

		internal double XML_Fv_PSI
		{
			[XmlElement(Name = "Fv")]
			[XmlElementFormatter("{0:0.00} lb/in2")]
			get { return MemberDesignUtilities.TRACE_PsfToPsi(Fv); }
		}

		internal double Fv
		{
			get;
			private set;
		}

		internal double XML_Fcp_PSI
		{
			[XmlElement(Name = "Fcp")]
			[XmlElementFormatter("{0:0.00} lb/in2")]
			get { return MemberDesignUtilities.TRACE_PsfToPsi(Fcp); }
		}

		internal double Fcp
		{
			get;
			private set;
		}

		internal double Fc
		{
			get;
			private set;
		}

		/// <summary>
		/// Maximum ply count reported by the material properties; it is not compared with Plies in
		/// this class.
		/// </summary>
		internal int MaxPlies
		{
			get;
			private set;
		}

		internal double XML_Fc_PSI
		{
			[XmlElement(Name = "Fc")]
			[XmlElementFormatter("{0:0.00} lb/in2")]
			get { return MemberDesignUtilities.TRACE_PsfToPsi(Fc); }
		}

		internal double Ft
		{
			get;
			private set;
		}

		internal double XML_Ft_PSI
		{
			[XmlElement(Name = "Ft")]
			[XmlElementFormatter("{0:0.00} lb/in2")]
			get { return MemberDesignUtilities.TRACE_PsfToPsi(Ft); }
		}

		internal double XML_G_PSI
		{
			[XmlElement(Name = "G")]
			[XmlElementFormatter("{0:0.00} lb/in2")]
			get { return MemberDesignUtilities.TRACE_PsfToPsi(G); }
		}

		internal double G
		{
			get;
			private set;
		}

		internal double ShearResistanceIJoist
		{
			[XmlElement]
			get;
			private set;
		}

		internal double MomentResistanceIJoist
		{
			[XmlElement]
			get;
			private set;
		}

		internal double ConcentratedLoadCapacity
		{
			[XmlElement]
			get;
			private set;
		}

		internal double UniformLoadCapacity
		{
			[XmlElement]
			get;
			private set;
		}

		internal bool AreHolesAllowed
		{
			[XmlElement]
			get;
			private set;
		}

		internal double SpecificGravity
		{
			[XmlElement]
			get;
			private set;
		}

		/// <summary>
		/// I-joists use 1/16 in (about 0.0052 ft) as the offset; other products use their full
		/// depth.
		/// </summary>
		internal virtual double OffsetForShearConsideration
		{
			get
			{
				return Product.MaterialDetails is IJoistEwpInfo ? UnitsAPI.Convert<LengthMeasurementUnit, float>(0.0625f, LengthMeasurementUnit.Inches, LengthMeasurementUnit.Feet) : Depth;
			}
		}

		/// <summary>
		/// Base factor of 1. TotalEI and TotalEA both scale by it, so an override changes both.
		/// </summary>
		internal virtual double ModulusOfElasticityFactor
		{
			get { return 1.0; }
		}

		internal double ProductEI
		{
			get { return E * I; } //still in terms of ft2
		}

		/// <summary>
		/// Set by the horizontal constructor and by SetCompositeEI; TotalEI multiplies it by
		/// ModulusOfElasticityFactor.
		/// </summary>
		internal double CompositeEI
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.00} lb*ft2")]
			get;
			private set;
		}

		internal double TotalEI
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.00} lb*ft2")]
			get { return ModulusOfElasticityFactor * CompositeEI; }
		}

		internal double TotalEA
		{
			[XmlElement]
			[XmlElementFormatter("{0:0.00} lb")]
			get { return ModulusOfElasticityFactor * E * A; }
		}

		/// <summary>
		/// Computed once in Init through the virtual CalculateRepetitiveMemberFactors; the base
		/// implementation returns NullRepetitiveFactors.
		/// </summary>
		internal RepetitiveMemberFactors RepetitiveMemberFactors
		{
			[XmlElement]
			get;
			private set;
		}

		/// <summary>
		/// 1500 for I-joists, float.MaxValue for all other materials.
		/// </summary>
		internal float WebStiffenerCriticalLoad
		{
			get { return WebStiffenerCriticalLoad_NoAssert; }
		}

		internal float WebStiffenerCriticalLoad_NoAssert
		{
			[XmlElement(Name = "WebStiffenerCriticalLoad")]
			get { return Product.MaterialDetails is IJoistEwpInfo ? 1500f : Single.MaxValue; }
		}

		/// <summary>
		/// double.MaxValue in the base means no vibration-controlled span limit unless a subclass
		/// overrides these.
		/// </summary>
		internal virtual double VibrationControlledSpanShort { get { return double.MaxValue; } }

		internal virtual double VibrationControlledSpanLong { get { return double.MaxValue; } }
		
		#endregion

		#region timber factors

		/// <summary>
		/// For I-joists, the maximum force without web stiffeners, interpolated at the given
		/// bearing width; double.MaxValue for all other materials.
		/// </summary>
		internal double WebStiffenerCriticalReaction(float supportWidth, SupportLocation supportLocation)
		{
			return Product.MaterialDetails is IJoistEwpInfo ? GetMaxForceForIJoistBearingLength(supportWidth, supportLocation, WebStiffenerAtSupport.Without) : double.MaxValue;
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Treats the table as a piecewise-linear curve of force against bearing length. If the
		/// medium point is absent (0 or NaN) or has the same length as the long point, only short
		/// and long are used. Otherwise, lengths above the medium length use the medium–long
		/// segment and the rest use short–medium. Lengths outside the table clamp to its end
		/// forces, and non-I-joists get double.MaxValue.
		/// </summary>
		internal double GetMaxForceForIJoistBearingLength(float supportLength, SupportLocation supportLocation, WebStiffenerAtSupport webStiff)
		{
			double maxForceForInterpolatedBearingLength = double.MaxValue;
			if (Product.MaterialDetails is IJoistEwpInfo)
			{
				double shortSupportLength, shortSupportCritForce;
				SupportLengthAndStrength(supportLocation, SupportLengthClassification.Short, webStiff, out shortSupportLength, out shortSupportCritForce);
				double mediumSupportLength, mediumSupportCritForce;
				SupportLengthAndStrength(supportLocation, SupportLengthClassification.Medium, webStiff, out mediumSupportLength, out mediumSupportCritForce);
				double longSupportLength, longSupportCritForce;
				SupportLengthAndStrength(supportLocation, SupportLengthClassification.Long, webStiff, out longSupportLength, out longSupportCritForce);
				if (mediumSupportLength == 0 || Double.IsNaN(mediumSupportLength) || mediumSupportLength == longSupportLength)
				{
					maxForceForInterpolatedBearingLength = InterpolateBearingLengthOrForce((double)supportLength, shortSupportLength, longSupportLength, shortSupportCritForce, longSupportCritForce);
				}
				else
				{
					if ((double)supportLength > mediumSupportLength)
						maxForceForInterpolatedBearingLength = InterpolateBearingLengthOrForce((double)supportLength, mediumSupportLength, longSupportLength, mediumSupportCritForce, longSupportCritForce);
					else
						maxForceForInterpolatedBearingLength = InterpolateBearingLengthOrForce((double)supportLength, shortSupportLength, mediumSupportLength, shortSupportCritForce, mediumSupportCritForce);
				}
			}
			return maxForceForInterpolatedBearingLength;
		}

		/// <summary>
		/// Inverse of GetMaxForceForIJoistBearingLength: interpolates length against force under
		/// the same medium rules, picks the segment by comparing the force with the medium force,
		/// then raises the result to the minimum end or intermediate length. For example, short
		/// 0.25 ft/1000 lb and long 0.4167 ft/2000 lb with no medium give 0.3333 ft for 1500 lb,
		/// unless the minimum is larger. Non-I-joists get 0.
		/// </summary>
		internal double GetRequiredIJoistBearingLengthForForce(float reactionForce, SupportLocation supportLocation, WebStiffenerAtSupport webStiff)
		{
			double requiredBearingLength = 0.0;
			if (Product.MaterialDetails is IJoistEwpInfo)
			{
				double shortSupportLength, shortSupportCritForce;
				SupportLengthAndStrength(supportLocation, SupportLengthClassification.Short, webStiff, out shortSupportLength, out shortSupportCritForce);
				double mediumSupportLength, mediumSupportCritForce;
				SupportLengthAndStrength(supportLocation, SupportLengthClassification.Medium, webStiff, out mediumSupportLength, out mediumSupportCritForce);
				double longSupportLength, longSupportCritForce;
				SupportLengthAndStrength(supportLocation, SupportLengthClassification.Long, webStiff, out longSupportLength, out longSupportCritForce);
				double minSupportLength = supportLocation == SupportLocation.End ? MinimumEndSupportLength : MinimumIntermediateSupportLength;
				double minSupportLengthInterpolated;
				if (mediumSupportLength == 0 || Double.IsNaN(mediumSupportLength) || mediumSupportLength == longSupportLength)
				{
					minSupportLengthInterpolated = InterpolateBearingLengthOrForce((double)reactionForce, shortSupportCritForce, longSupportCritForce, shortSupportLength, longSupportLength);
				}
				else
				{
					if ((double)reactionForce > mediumSupportCritForce)
						minSupportLengthInterpolated = InterpolateBearingLengthOrForce((double)reactionForce, mediumSupportCritForce, longSupportCritForce, mediumSupportLength, longSupportLength);
					else
						minSupportLengthInterpolated = InterpolateBearingLengthOrForce((double)reactionForce, shortSupportCritForce, mediumSupportCritForce, shortSupportLength, mediumSupportLength);
				}
				requiredBearingLength = Math.Max(minSupportLengthInterpolated, minSupportLength);
			}
			return requiredBearingLength;
		}

		// Linear interpolation created to maintain backwards compatibility with analysis engine GetRequiredForceForStiffenedWebValue method.
		// x - is in terms of longitudinal length. y - is in terms of force.
		private double InterpolateBearingLengthOrForce(double x, double x1, double x2, double y1, double y2)
		{
			// forceValue is computed by linear interpolation: Found with 2 points to make a line.
			double y = 0.0;
			// Inside [x1, x2] the result is linear: x1 0.25, x2 0.4167, y1 1000, y2 2000 and x
			// 0.3333 give 1500. Below x1 it returns y1 and above x2 it returns y2, so results stay
			// within the table's values.
			if (x1 <= x && x <= x2)
			{
				y = y1 + ((x - x1) * (y2 - y1)) / (x2 - x1);
			}
			else if (x < x1)
			{
				y = y1;
			}
			else
			{
				y = y2;
			}
			return y;
		}


		private double CalculateEffectiveCompositeEI(IHorizontalMemberPayload payload)
		{
			if (!RepetitiveConditionsExist(payload) || payload.Performance.DeckingAttachment != DeckingAttachmentType.GlueAndScrews)
				return E * I;

			//THIS IMPLEMENTATION IS COMPLICATED BY THE FACT THAT THE WP DECKING IS OFFSET FROM THE CENTER OF THE HORIZONTAL MEMBER AND THE REPETITIVE FACTORS AFFECT THE BM USED IN ANALYSIS SO WE CANNOT SIMPLY RETURN E * IComposite.  WE NEED TO DETERMINE THE MOMENT OF INERTIA THAT GIVES US THE CORRECT DEFLECTION OF A REPETITIVE WITH SHEAR, BENDING AND WP DECKING MEMBER.

			// Initial implementation of decking.
			// First one attempts to rectify the imaginary joist to a composite bending modulus (originally thought to be for LVL)
			// but applies modulus factors for deck direction depending on orientation and doesn't rotate the decking.

			//http://www.bentleyhunt.com/composite_member_sections/Steel_Wood_Composite_p1.htm Method for calculating the neutral axis of a composite with positive moment.


			double hDeck = payload.Performance.DeckingThickness(LengthMeasurementUnit.Feet);
			double modE_Ratio = 72000000 / E; //bp 9 - 72,000,000 WP E is specified in 'bending performance condition 9' of the 'Wood Plastic Composite Lumber' standard.  Structural use category for decking is pretty much 9.
			// Deck thickness times this value is the deck's area transformed into wood of modulus
			// E for each member. For example, 1.333 ft spacing with a ratio of 0.3 gives an
			// effective deck width of 0.4 ft.
			double modularRatioOfWP = modE_Ratio * Spacing;
			// Centroid height measured from the bottom of the member, with the wood centroid at
			// Depth/2 and the deck centroid at Depth + hDeck/2.
			double newCenterOfGavity = (A * (Depth * 0.5) + modularRatioOfWP * hDeck * (Depth + hDeck * 0.5f)) / (A + modularRatioOfWP * hDeck);
			double dWood = newCenterOfGavity - Depth * 0.5;
			double dDeck = newCenterOfGavity - Depth - hDeck * 0.5f;
			// Parallel-axis sum for both parts, multiplied by E, so iComposite is already a
			// stiffness in lb·ft² rather than a moment of inertia. dDeck is negative but only
			// appears squared.
			double iComposite = E * (I + A * dWood * dWood + (modularRatioOfWP * hDeck * hDeck * hDeck / 12 + modularRatioOfWP * hDeck * dDeck * dDeck));
			double weightFactor = 0.45;

			// From CWC 2005 testing, the average EI measured from 
			// deflection was about 48.01% of the transformed gross EI of the bare floor,
			// based only on the gross transformed section properties, the EI, 
			// and the shear factors - they didn't factor in the g.
			return weightFactor * iComposite + (1 - weightFactor) * E * I;
		}

		/// <summary>
		/// False when spacing exceeds 2 ft, when the member is neither horizontal nor sloped, or
		/// when a horizontal payload marks the joist as acting as a supporter; true otherwise.
		/// </summary>
		protected bool RepetitiveConditionsExist(IMemberPayload payload)
		{
			// 12"oc or 16 "the repetitive member usage is when the two ends have the same reaction.
			// If we have different reactions, then it is actually an I-joist with blocking and the second end reaction is not affected by the first.
			if (Spacing > 2 ||
				(payload.MemberType != DesignEngineMemberType.Horizontal && payload.MemberType != DesignEngineMemberType.Sloped) ||
				(payload is IHorizontalMemberPayload && ((IHorizontalMemberPayload)payload).Performance.IsJoistActingAsASupporter))
			{
				return false;
			}
			return true;
		}

		internal void SetCompositeEI(bool withDecking, IHorizontalMemberPayload payload)
		{
			if (!withDecking)
				CompositeEI = ProductEI;
			else
				CompositeEI = CalculateEffectiveCompositeEI(payload);
		}

		/// <summary>
		/// Called from Init inside the base constructor, so an override runs before the derived
		/// constructor body and can rely only on state Init has already set.
		/// </summary>
		protected virtual RepetitiveMemberFactors CalculateRepetitiveMemberFactors(IMemberPayload payload)
		{
			return RepetitiveMemberFactors.NullRepetitiveFactors;
		}

		/// <summary>
		/// A null hole gives the solid rectangle W·D²/6, which for I-joists differs from S.
		/// Otherwise the local memberWidth holds Depth, and the hole is centred at mid-depth
		/// because holeCenter is 0. It sums the solid strips above and below the hole about their
		/// common centroid and divides by half the depth. Depth 1 ft, width 0.25 ft and a 0.5 ft
		/// hole give two 0.25 ft strips, I ≈ 0.0182 ft⁴ and a result ≈ 0.0365 ft³, against 0.0417
		/// ft³ solid.
		/// </summary>
		internal double CalculateSectionModulus(IHole hole, bool atTop)
		{
			if (hole == null)
				return Width * Depth * Depth / 6.0;

			double holeCenter = 0;
			double memberWidth = Depth;
			double holeHeight = hole.Height(LengthMeasurementUnit.Feet);

			double n = 0.5 * memberWidth + holeCenter + 0.5 * holeHeight;
			double n1 = memberWidth;
			double n2 = n1 - n;
			double n3 = 0.5 * (n1 + n);

			double m = 0.5 * memberWidth + holeCenter - 0.5 * holeHeight;
			double m1 = 0;
			double m2 = m - m1;
			double m3 = 0.5 * (m + m1);
			// Area-weighted centroid of the two strips; the width cancels because both strips
			// share it.
			double t = (n2 * n3 + m2 * m3) / (n2 + m2);
			double a1 = t - n3;
			double a2 = t - m3;

			double memberThickness = Width;

			double a3 = memberThickness * n2;
			double a4 = memberThickness * m2;

			// Each strip contributes its own h²/12 plus its squared offset from the centroid,
			// times its area.
			double super = a3 * (n2 * n2 / 12.0 + a1 * a1) + a4 * (m2 * m2 / 12.0 + a2 * a2);

			double memberHalfDepth = memberWidth / 2.0;
			return (super / memberHalfDepth);
		}
		#endregion
	}
}
