/*
 * Checks a horizontal spanning member against its loads, first for a default product and then for
 * each other product in the payload's consider list, and gathers the results into one member
 * design solution. DesignMember validates the input and the slope, then calls
 * CreateSpanningSolution once per valid product. That method runs shear, moment, deflection, hole,
 * web stiffener, support, Cvc and ply-to-ply connection checks in turn, and adds their results and
 * notes to the HorizontalSpanningSolutionBuilder held by the shared SpanningDesignParameters.
 * Controlling load combinations are kept in a ControllingLoadCombinations object. When an entry is
 * already set, a check re-evaluates only that combination; otherwise it scans the candidate
 * combinations and may store the one it finds. The deflection checks share helpers that pick the
 * worst cantilever and span cases, rescale them by an EI ratio and add shear deflection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using LormeNix.Analysis;
using LormeNix.CombinedSectionFactorLoading;
using LormeNix.CSharpWrapper;
using Lormenix.Design;
using Lormenix.Design.Resources;
using Lormenix.Design.Utilities;
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties.NorthAmerica;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Xml;
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.LoadingDefinitions;
using LormeNix.Settings;
using LormeNix.SingleMemberAnalysis.NorthAmerica;
using LormeNix.SingleMemberDesignEngine.NorthAmerica.Payload.Objects;
using LormeNix.Structure;
using LormeNix.Structure.SingleMemberAnalysis;
using LormeNix.Support;
using LormeNix.Utilities;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
	/// <summary>
	/// The class holds no state besides the constant below, and all members are static, so calls
	/// share data only through their arguments and the objects those arguments hold.
	/// </summary>
	internal static class SpanningMemberDesign
	{
		#region Private Member Fields

		/// <summary>
		/// Loads the are combined if they are within 3 inches of each other.
		/// </summary>
		private const float CombineConcentratedLoadTolerance = 3.0f / 12.0f;

		#endregion // Private Member Fields

		#region Internal Methods

		/// <summary>
		/// Entry point. The returned solution holds either notes alone (for failed input or too
		/// steep a slope) or one product design solution per valid product, with the default
		/// product first. Whatever the passed builder holds when CreateMemberDesignSolution runs is
		/// what the caller gets.
		/// </summary>
		internal static MemberDesignSolution DesignMember(IHorizontalMemberPayload payload, DesignStandard designStandard, SolutionBuilder solutionBuilder)
		{
			var notes = new List<Note>();
			// Any note from the input check stops the design before SpanningDesignParameters is
			// built, because those parameters need a defined material.
			MemberDesignUtilities.CheckDesignInput(payload, out notes);

			if (notes.Any())
			{
				// if there are notes, the material is undefined and none of the other calculations will work
				foreach (var note in notes)
				{
					solutionBuilder.AddNote(note);
				}

				return solutionBuilder.CreateMemberDesignSolution();
			}

			var parameters = new SpanningDesignParameters(payload, designStandard);
			// The limit is 45 degrees (PI/4 radians) plus the shared angle tolerance, so a member
			// sloped at exactly 45 degrees is still designed.
			if (parameters.Slope > (FragmentUtility.ToleranceAngle_Radians + Math.PI / 4))
			{
				solutionBuilder.AddNote(DesignEngine.AllowedSlopeExceededNote);
				return solutionBuilder.CreateMemberDesignSolution();
			}

			// These trace elements record the default product and both sets of analysis results
			// before any check runs.
			DesignTraceBuilder.AddTraceElement("DefaultProduct", parameters.DefaultProperties);
			DesignTraceBuilder.AddTraceElement("FragmentedAnalysisSolutions", parameters.AnalysisSolutionFragments);
			DesignTraceBuilder.AddTraceElement("LoadCombinationAnalysisSolutions", parameters.AnalysisSolutionCombinations);

			// The support utility is built from the default product. It carries the
			// controlling-combination identifiers, the dead weight factor, the load duration
			// factors and the dead combination that CreateSpanningSolution reads.
			SupportSolutionUtility supportSolutionUtility = MemberDesignUtilities.GetSupportSolutionUtility(payload, parameters, designStandard);

			// isEvs is true when the default product's material is an IJoistEwpInfo, and it is
			// passed on when unfactored support reactions are added.
			bool isEvs = (parameters.DefaultProperties.Product.MaterialDetails) is IJoistEwpInfo;

			SupportSolutionUtility.AddSupportsUnfactoredReactions(parameters, solutionBuilder, isEvs);

			// Web stiffener loads are built once from the payload loads and reused for every
			// product. They are the concentrated loads not over a support, combined when close
			// together, each reduced to its worst combination's load object.
			var wsLoads = GetCombinedConcentratedLoadsForWebStiffeners(payload.Loads, designStandard, parameters.Provider, parameters.CosSlope, parameters.SortedSupports, parameters.PassThruSupports).Select(loadResult => loadResult.LoadObject).ToList();

			HorizontalSpanningSolution solution = null;
			// The default product is designed with an EI ratio of 1.0 and the original support
			// utility. Its solution is built even when its properties are invalid, but it is added
			// only when IsValidForSpanningDesign holds.
			solution = CreateSpanningSolution(parameters, parameters.DefaultProperties, supportSolutionUtility, wsLoads, 1.0f, payload);

			if (parameters.DefaultProperties.IsValidForSpanningDesign)
			{
				solutionBuilder.AddProductDesignSolution(solution);
			}
			else
			{
				solutionBuilder.AddNote(DesignEngine.MissingStrengthValuesNote);
			}

			bool isSloped = FragmentUtility.IsSloped(parameters.Slope);

			// Considered products equal to the default are skipped. Any other product is designed
			// only if its properties are valid; an invalid one leaves only a trace element.
			foreach (var product in payload.ConsiderList)
			{
				if (!product.Equals(parameters.DefaultProperties.Product))
				{
					var consideredProperties = ProductProperties.NewInstance(product, payload);
					DesignTraceBuilder.AddTraceElement("Product", consideredProperties);

					if (consideredProperties.IsValidForSpanningDesign)
					{
						// The EI ratio rescales deflections from the default product's analysis to
						// this product. For example, a TotalEI of 1.2e6 against a default of 1.0e6
						// gives 1.2.
						float eiRatio = (float)(consideredProperties.TotalEI / parameters.DefaultProperties.TotalEI);
						// A support utility for this product is derived from the default one,
						// using the considered product's properties.
						var smdSupportSolutionUtility = new SupportSolutionUtility(supportSolutionUtility, consideredProperties);

						solutionBuilder.AddProductDesignSolution(CreateSpanningSolution(parameters, consideredProperties, smdSupportSolutionUtility, wsLoads, eiRatio, payload));
					}
				}
			}

			MemberDesignSolution memberDesignSolution = solutionBuilder.CreateMemberDesignSolution();
			return memberDesignSolution;
		}

		#endregion

		/// <summary>
		/// Runs the limit checks for one product and returns the built solution. All results go
		/// into parameters.SpanningBuilder, which is the same builder object for the default
		/// product and every considered product, so the product and bracing lengths are set on it
		/// at the start of each call. weightRatio and spacingRatio make the assembler rebuild load
		/// combinations for this product, and eiRatio rescales deflections.
		/// </summary>
		private static HorizontalSpanningSolution CreateSpanningSolution(SpanningDesignParameters parameters, ProductProperties productProperties, SupportSolutionUtility supportSolutionUtility, IList<OrientedConcentratedLoad> webStiffenerLoads, float eiRatio, IHorizontalMemberPayload payload)
		{
			DesignStandard designStandard = parameters.DesignStandard;
			ProductProperties defaultProperties = parameters.DefaultProperties;
			HorizontalSpanningSolutionBuilder builder = parameters.SpanningBuilder;
			// Unbraced lengths for the top and bottom edges are taken in feet.
			builder.SetTopUnbracedLength(payload.Bracing.UnbracedLengthAtTop(LengthMeasurementUnit.FOOT));
			builder.SetBottomUnbracedLength(payload.Bracing.UnbracedLengthAtBottom(LengthMeasurementUnit.FOOT));
			// identifiers belongs to the support utility. The moment, deflection and hole checks
			// below read it and, when an entry is empty, write the combination they find, so later
			// checks that read the same object reuse it.
			ControllingLoadCombinations identifiers = supportSolutionUtility.Identifiers;
			float wfDead = supportSolutionUtility.WfDead;
			LoadDurationFactors loadDurationFactors = supportSolutionUtility.LoadDurationFactors;
			LoadingResult<LoadCombinationIdentifier, AnalysisSolution> deadCombination = supportSolutionUtility.DeadCombination;

			if (payload.Performance.ApplyGarageFloorLoad)
			{
				builder.AddNote(DesignEngine.GarageFloorLoadWarning);
			}

			// Removed supports are reported by their 1-based position in the sorted support list,
			// joined with commas, for example "2, 4".
			List<int> removedSupportIndices = GetRemovedSupportIndices(parameters);

			if (removedSupportIndices.Any())
			{
				string idIndicesString = string.Join(", ", removedSupportIndices.Select(i => i.ToString()));
				Note removedSupportNode = Note.NewInstance(string.Format(Strings.Text(MemberDesignStrings.RemovedSupportNodesNotConsidered), idIndicesString), true, true, DesignNoteMessageType.Warning);
				builder.AddNote(removedSupportNode);
			}

			var designStandardAsCsa = designStandard as CsaDesignStandard;
			// The rafter slope note applies only to a CsaDesignStandard and a rafter member. With
			// more than two supports, the continuous-support text is appended, filled with Kspan
			// and ContinuousSpanCVC times 100 (0.05 becomes 5).
			if (designStandardAsCsa != null && payload.MemberType == DesignEngineMemberType.Rafter)
			{
				string csaRafterNote = Strings.Text(MemberDesignStrings.CSARafterSlopeNote);
				if (payload.Supports.Count() > 2)
				{
					float kspan = designStandardAsCsa.Kspan;
					float cvc = payload.ContinuousSpanCVC * 100;
					string csaRafterContinousSupportNote = Strings.Text(MemberDesignStrings.CSARafterSlopeContinousSupportNote);

					csaRafterContinousSupportNote = string.Format(csaRafterContinousSupportNote, kspan, cvc);
					csaRafterNote += csaRafterContinousSupportNote;
				}

				builder.AddNote(Note.NewInstance(csaRafterNote, true, true, DesignNoteMessageType.Info));
			}

			builder.SetProduct(productProperties.Product);

			float weightRatio;
			float spacingRatio;
			// The two ratios compare this product to the default one. They are passed to every
			// assembler call below, so load combinations are rebuilt for this product's weight and
			// spacing.
			MemberDesignUtilities.GetRatiosToDefaultProduct(productProperties, defaultProperties, out weightRatio, out spacingRatio);
			// This comparison of the two products decides which hole notes are added later.
			bool productIsDefault = productProperties.Product == defaultProperties.Product;

			#region Calculate Shear

			// The shear check also decides any cantilever reinforcement at either end. Those two
			// out values are used later for accessory details, reinforcement notes and support
			// solutions.
			Shear shear = MemberDesignUtilities.CreateShearSolutionConsideringCantileverReinforcement(parameters, payload, productProperties, designStandard, weightRatio, spacingRatio, wfDead, identifiers, loadDurationFactors, parameters.SpanningBuilder, out var cantileverLeftReinforcement, out var cantileverRightReinforcement);

			if (shear != null)
			{
				// The controlling shear combination is stored so that later readers of
				// identifiers.Shear reuse it.
				identifiers.Shear = shear.ControllingCombination;
				builder.AddShear(shear);

				// Taper cut at either end: with neither flag set, the meets-criteria warning is
				// added. Otherwise each flag that is set adds its own warning, so both can appear
				// together.
				if (payload.StartEndCutCondition == EndCutCondition.TAPERCUTROOF || payload.EndEndCutCondition == EndCutCondition.TAPERCUTROOF)
				{
					if (!shear.TaperNoteForReviewRequired & !shear.TaperNoteNotMeetingCriteria)
					{
						builder.AddNote(Note.NewInstance(Strings.Text(MemberDesignStrings.TaperCutMeetsCriteria), true, true, DesignNoteMessageType.Warning));
					}

					if (shear.TaperNoteNotMeetingCriteria)
					{
						builder.AddNote(Note.NewInstance(Strings.Text(MemberDesignStrings.TaperCutDoesNotMeetCriteria), true, true, DesignNoteMessageType.Warning));
					}

					if (shear.TaperNoteForReviewRequired)
					{
						builder.AddNote(Note.NewInstance(Strings.Text(MemberDesignStrings.TaperCutForReview), true, true, DesignNoteMessageType.Warning));
					}
				}
			}

			#endregion

			#region Calculate Moment

			bool slendernessExceeded;
			Moment positiveMomentSolution;
			Moment negativeMomentSolution;
			double minMomentCapacityFactor;
			double maxMomentCapacityFactor;
			// The moment check returns the controlling moment. Separate worst positive and
			// negative moments are produced only when all ultimate combinations were scanned. The
			// two capacity factors come back as -1 when no factor was used.
			Moment controllingMoment = CreateMomentSolution(productProperties, designStandard, parameters.Assembler, weightRatio, spacingRatio, wfDead, parameters.PassThruSupports, parameters.CosSlope, identifiers, loadDurationFactors, parameters.SpanningBuilder, out slendernessExceeded, out positiveMomentSolution, out negativeMomentSolution, out minMomentCapacityFactor, out maxMomentCapacityFactor);

			if (controllingMoment != null)
			{
				builder.AddMoment(controllingMoment);
			}

			if (positiveMomentSolution != null)
			{
				builder.AddPositiveMoment(positiveMomentSolution);

				// A factor above 0 is printed with two decimals in the invariant culture (1.1234
				// becomes "1.12"). The note uses the NdsDesignStandard wording for that standard
				// and the other wording for any other standard.
				if (maxMomentCapacityFactor > 0)
				{
					string calculatedLSF = maxMomentCapacityFactor.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
					string note = designStandard is NdsDesignStandard ? string.Format(Strings.Text(MemberDesignStrings.LsfUsedNote_NDS), calculatedLSF) : string.Format(Strings.Text(MemberDesignStrings.LsfUsedNote_CSA), calculatedLSF);
					builder.AddNote(Note.NewInstance(note, true, true, DesignNoteMessageType.Info));
				}
			}

			if (negativeMomentSolution != null)
			{
				builder.AddNegativeMoment(negativeMomentSolution);

				// ratioBm is the negative solution's DesignMoment divided by its ControlMoment,
				// both in inch-pounds. The negative factor note is added only when this exceeds
				// 0.5 and a factor was used.
				float ratioBm = Math.Abs(negativeMomentSolution.DesignMoment(MomentMeasurementUnit.INCHPOUND) / negativeMomentSolution.ControlMoment(MomentMeasurementUnit.INCHPOUND));
				if (minMomentCapacityFactor > 0 && ratioBm > 0.5f)
				{
					string calculatedLSF = minMomentCapacityFactor.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
					string note = designStandard is NdsDesignStandard ? string.Format(Strings.Text(MemberDesignStrings.LsfUsedNote_NDS_Negative), calculatedLSF) : string.Format(Strings.Text(MemberDesignStrings.LsfUsedNote_CSA_Negative), calculatedLSF);

					builder.AddNote(Note.NewInstance(note, true, true, DesignNoteMessageType.Info));
				}
			}

			if (slendernessExceeded)
			{
				builder.AddNote(DesignStandard.SlendernessRatioExceededNote);
			}

			#endregion

			#region Calculate Non-LRFD Deflection

			// These diagrams are null when there is no dead combination. The live and bare joist
			// checks then measure the full combination diagrams instead of subtracting dead load.
			Diagram<Polynomial> deadDeflectionDiagram = deadCombination?.LoadObject.Deflection;
			Diagram<Polynomial> deadShearDiagram = deadCombination?.LoadObject.Shear;
			Diagram<Polynomial> deadMomentDiagram = deadCombination?.LoadObject.Moment;

			// cantileverExcluded turns true when any deflection check dropped a cantilever case
			// for being under the allowable cantilever deflection. needToCheckCantilever turns
			// false once a check had the cantilever as its worst case and that case failed. The
			// closing warning needs the first to be true and the second to be still true.
			bool cantileverExcluded = false;
			bool needToCheckCantilever = true;

			// The allowable cantilever deflection is in feet. A value near zero selects the
			// generic criteria warning instead of the formatted one.
			float allowableCantileverDeflection = payload.AllowableCantileverDeflection(LengthMeasurementUnit.FOOT);

			// The permanent deflection check runs only when the standard asks for it and a dead
			// combination exists. It uses its own fixed limit and ratio, and it also feeds the
			// cantilever flags.
			if (designStandard.ConsiderPermanentDeflection && deadCombination != null)
			{
				CantilieverNoteInformation permInfo;
				DeflectionResults deadSolution = CreatePermanentDeflectionSolution(productProperties, deadCombination, eiRatio, parameters.SortedSupports, parameters.HorizontalLength, parameters.CosSlope, out permInfo, parameters.Assembler, weightRatio, spacingRatio, parameters.PassThruSupports, null, wfDead, parameters.DesignStandard, loadDurationFactors, allowableCantileverDeflection);

				if (deadSolution != null)
				{
					builder.SetPermanentDeflection(deadSolution);

					if (permInfo != null)
					{
						needToCheckCantilever &= (!permInfo.CantileverIsWorstCase || deadSolution.Pass);
						cantileverExcluded |= permInfo.NoteDesired;
					}
				}
			}

			// Total-load deflection is evaluated three times, once each as Total, Positive and
			// Negative. Only the Total run's note information feeds the cantilever flags, and each
			// scanning run may also store per-combination results on the builder.
			DeflectionResults locationSolution = CreateDeflectionSolution(parameters, productProperties, weightRatio, spacingRatio, eiRatio, identifiers, DeflectionConsideration.LOCATION, deadDeflectionDiagram, deadShearDiagram, deadMomentDiagram, out CantilieverNoteInformation locationNoteInformation, wfDead, loadDurationFactors, allowableCantileverDeflection, DeflectionType.Total);
			DeflectionResults locationPositiveSolution = CreateDeflectionSolution(parameters, productProperties, weightRatio, spacingRatio, eiRatio, identifiers, DeflectionConsideration.LOCATION, deadDeflectionDiagram, deadShearDiagram, deadMomentDiagram, out CantilieverNoteInformation _, wfDead, loadDurationFactors, allowableCantileverDeflection, DeflectionType.Positive);
			DeflectionResults locationNegativeSolution = CreateDeflectionSolution(parameters, productProperties, weightRatio, spacingRatio, eiRatio, identifiers, DeflectionConsideration.LOCATION, deadDeflectionDiagram, deadShearDiagram, deadMomentDiagram, out CantilieverNoteInformation _, wfDead, loadDurationFactors, allowableCantileverDeflection, DeflectionType.Negative);

			if (locationSolution != null)
			{
				builder.AddTotalLoadDeflection(locationSolution);

				if (locationNoteInformation != null)
				{
					needToCheckCantilever &= (!locationNoteInformation.CantileverIsWorstCase || locationSolution.Pass);
					cantileverExcluded |= locationNoteInformation.NoteDesired;
				}
			}

			if (locationPositiveSolution != null)
			{
				builder.AddPositiveTotalLoadDeflection(locationPositiveSolution);
			}

			if (locationNegativeSolution != null)
			{
				builder.AddNegativeTotalLoadDeflection(locationNegativeSolution);
			}

			// The cantilever run uses the same total-load criteria, but its result comes only from
			// the cantilever cases.
			DeflectionResults cantileverSolution = CreateDeflectionSolution(parameters, productProperties, weightRatio, spacingRatio, eiRatio, identifiers, DeflectionConsideration.CANTILEVER, deadDeflectionDiagram, deadShearDiagram, deadMomentDiagram, out CantilieverNoteInformation _, wfDead, loadDurationFactors, allowableCantileverDeflection, DeflectionType.Total);

			if (cantileverSolution != null)
			{
				builder.AddCantileverLoadDeflection(cantileverSolution);
			}

			// Bare joist live load deflection: a second SpanningDesignParameters is built with its
			// third argument set to true, and the check runs only if that yields analysis
			// fragments. It uses live-only combinations and a span ratio of 360.
			if (productProperties is CsaProductProperties && payload.MemberType == DesignEngineMemberType.Rafter)
			{
				// Getting data for special Rafter Bare Joist Live Load deflection verification.
				var parametersFragments = new SpanningDesignParameters(payload, designStandard, true);
				if (parametersFragments.AnalysisSolutionFragments.Any())
				{
					DeflectionResults solution = CreateDeflectionSolution(parametersFragments, productProperties, weightRatio, spacingRatio, eiRatio, identifiers, DeflectionConsideration.BARELL, deadDeflectionDiagram, deadShearDiagram, deadMomentDiagram, out var _, wfDead, loadDurationFactors, allowableCantileverDeflection, DeflectionType.Total);
					if (solution != null)
					{
						builder.AddBareJoistLoadDeflection(solution);
					}
				}
			}
			#endregion

			#region Calculate LRFD Deflection

			// When a total-load result exists, it is reused with its flexural and shear parts,
			// location, ratio and combination, but with 10 as the allowed deflection and 180 as
			// the allowed ratio. Only the fallback computation produces note information for the
			// cantilever flags.
			if (designStandard.ConsiderElasticDeflection)
			{
				DeflectionResults elasticSolution;
				CantilieverNoteInformation deflectionNoteInfo = null;

				if (locationSolution != null)
				{
					const LengthMeasurementUnit deflectionMeasurementInternalUnit = LengthMeasurementUnit.FOOT;
					elasticSolution = DeflectionResults.NewInstance(locationSolution.FlexuralDeflection(deflectionMeasurementInternalUnit), locationSolution.ShearDeflection(deflectionMeasurementInternalUnit), 10, locationSolution.Location(deflectionMeasurementInternalUnit), deflectionMeasurementInternalUnit, locationSolution.CalculatedRatio, 180, locationSolution.ControllingCombination);
				}
				else
				{
					elasticSolution = CreateDeflectionSolution(parameters, productProperties, weightRatio, spacingRatio, eiRatio, identifiers, DeflectionConsideration.ELASTICLOCATION, deadDeflectionDiagram, deadShearDiagram, deadMomentDiagram, out deflectionNoteInfo, wfDead, loadDurationFactors, allowableCantileverDeflection, DeflectionType.Total);
				}

				if (elasticSolution != null)
				{
					builder.SetElasticDeflection(elasticSolution);

					if (deflectionNoteInfo != null)
					{
						needToCheckCantilever &= (!deflectionNoteInfo.CantileverIsWorstCase || elasticSolution.Pass);
						cantileverExcluded |= deflectionNoteInfo.NoteDesired;
					}
				}

			}

			#endregion

			#region Calculate Live Deflection

			// The live-load checks subtract the factored dead load from each combination before
			// measuring deflection, and they strip a leading "D + " from the reported combination
			// name.
			DeflectionResults locationLiveSolution = CreateDeflectionSolution(parameters, productProperties, weightRatio, spacingRatio, eiRatio, identifiers, DeflectionConsideration.LLOCATION, deadDeflectionDiagram, deadShearDiagram, deadMomentDiagram, out CantilieverNoteInformation locationLiveNoteInformation, wfDead, loadDurationFactors, allowableCantileverDeflection, DeflectionType.Total);
			DeflectionResults locationLivePositiveSolution = CreateDeflectionSolution(parameters, productProperties, weightRatio, spacingRatio, eiRatio, identifiers, DeflectionConsideration.LLOCATION, deadDeflectionDiagram, deadShearDiagram, deadMomentDiagram, out CantilieverNoteInformation _, wfDead, loadDurationFactors, allowableCantileverDeflection, DeflectionType.Positive);
			DeflectionResults locationLiveNegativeSolution = CreateDeflectionSolution(parameters, productProperties, weightRatio, spacingRatio, eiRatio, identifiers, DeflectionConsideration.LLOCATION, deadDeflectionDiagram, deadShearDiagram, deadMomentDiagram, out CantilieverNoteInformation _, wfDead, loadDurationFactors, allowableCantileverDeflection, DeflectionType.Negative);


			if (locationLiveSolution != null)
			{
				builder.AddLiveLoadDeflection(locationLiveSolution);

				if (locationLiveNoteInformation != null)
				{
					needToCheckCantilever &= (!locationLiveNoteInformation.CantileverIsWorstCase || locationLiveSolution.Pass);
					cantileverExcluded |= locationLiveNoteInformation.NoteDesired;
				}
			}

			if (locationLivePositiveSolution != null)
			{
				builder.AddPositiveLiveLoadDeflection(locationLivePositiveSolution);
			}

			if (locationLiveNegativeSolution != null)
			{
				builder.AddNegativeLiveLoadDeflection(locationLiveNegativeSolution);
			}

			// The warning is added once, when some check dropped a cantilever case and no check
			// had a failing cantilever as its worst case. Its text depends on whether an allowable
			// cantilever deflection was given.
			if (cantileverExcluded && needToCheckCantilever)
			{
				if (Math.Abs(allowableCantileverDeflection) < FragmentUtility.ToleranceDistance_Feet)
				{
					builder.AddNote(Note.NewInstance(Strings.Text(MemberDesignStrings.CantileverDeflectionCriteriaCheckWarning), true, true, DesignNoteMessageType.Warning));
				}
				else
				{
					builder.AddNote(Note.NewInstance(GetCantileverDeflectionNote(payload), true, true, DesignNoteMessageType.Warning));
				}
			}

			#endregion

			// Hole notes come first. Then each hole with reduced capacity gets its own shear and
			// moment check, and the dimension-exceeded note is added at most once.
			parameters.HoleUtility.AddHoleConsiderationNotes(productProperties, productIsDefault, FragmentUtility.IsSloped(parameters.Slope), builder, parameters.SortedSupports.ToList());

			bool holeDimensionExceeded = false;
			foreach (IHole hole in parameters.HoleUtility.GetHolesWithReducedCapacity())
			{
				bool holeDimensionExceededEffectiveDiameter = false;

				var solution = CreateHoleSolution(hole, parameters.HoleUtility, productProperties, designStandard, parameters.Assembler, weightRatio, spacingRatio, wfDead, identifiers, defaultProperties, loadDurationFactors, builder, out holeDimensionExceededEffectiveDiameter);

				if (solution != null)
				{
					if (!holeDimensionExceeded && holeDimensionExceededEffectiveDiameter)
					{
						holeDimensionExceeded = true;
						builder.AddNote(HoleNotes.HoleDimensionExceeds);
					}

					builder.AddHoleSolution(solution);
				}
			}

			// Web Stiffeners for EVS
			var maxReactions = MemberDesignUtilities.GetMaxReactions(parameters.Assembler, identifiers.MaximumReactionAtLocations, parameters.PassThruSupports, parameters.HorizontalLength, parameters.CosSlope, weightRatio, spacingRatio).ToList();

			// Accessories are set only for I-joist materials. Web stiffeners at critical reactions
			// are listed before those at critical loads.
			if (productProperties.Product.MaterialDetails is IJoistEwpInfo)
			{
				AccessoryDetails accessory = AccessoryDetails.NewInstance(CreateWebStiffeners(productProperties, designStandard, parameters.Assembler, parameters.SortedSupports, identifiers, webStiffenerLoads, maxReactions, parameters.HorizontalLength, parameters.CosSlope, supportSolutionUtility), cantileverLeftReinforcement, cantileverRightReinforcement);

				if (accessory != null)
				{
					builder.SetAccessories(accessory);
				}
			}

			// A reinforcement note is added for each end whose type is not None, with the length
			// passed in inches.
			if (cantileverLeftReinforcement.Type != CantileverReinforcementType.None)
			{
				AddCantileverReinforcementNote(builder, cantileverLeftReinforcement.Type, true, cantileverLeftReinforcement.Length(LengthMeasurementUnit.INCH));
			}

			if (cantileverRightReinforcement.Type != CantileverReinforcementType.None)
			{
				AddCantileverReinforcementNote(builder, cantileverRightReinforcement.Type, false, cantileverRightReinforcement.Length(LengthMeasurementUnit.INCH));
			}

			IList<MemberCapacityInformation> memberCapacityInformationList = new List<MemberCapacityInformation>();

			// The support solutions fill memberCapacityInformationList, and AddCriticalLoads reads
			// that list next, so these two calls must stay in this order.
			MemberDesignUtilities.AddSupportSolutionsAndNotes(
				payload,
				supportSolutionUtility,
				builder,
				parameters,
				maxReactions,
				weightRatio,
				spacingRatio,
				supportSolutionUtility.WfDead,
				supportSolutionUtility.LoadDurationFactors,
				cantileverLeftReinforcement,
				cantileverRightReinforcement,
				supportSolutionUtility.DeadLoadQPrimeR,
				memberCapacityInformationList);

			var isCsa = designStandard is CsaDesignStandard;
			parameters.CapacityConsiderations.AddCriticalLoads(productProperties, builder, memberCapacityInformationList, supportSolutionUtility.LoadDurationFactors, supportSolutionUtility.WfDead, isCsa);

			#region Vibration Calc

			// The Cvc ratio and the payload limit are both multiplied by 100 before they are
			// stored, so 0.85 becomes 85. vibSpan comes back from CvcRatioCalculation.
			if (designStandard.ConsiderCvcCheck)
			{
				float vibSpan;
				float cvcRatio = designStandard.CvcRatioCalculation(productProperties, payload.IsCSA086_14, out vibSpan);
				CvcSolution cvcSolution = CvcSolution.NewInstance(vibSpan, (cvcRatio * 100), LengthMeasurementUnit.FOOT, payload.MaxVibrationLimit*100);

				if (cvcSolution != null)
				{
					builder.SetCvcSolution(cvcSolution);
				}
			}

			#endregion

			// Ply-to-ply connectors are designed from the maximum side-load sections of the
			// support utility. The multiple-ply concentrated load check and the maximum plies
			// check run after that, and they can clear pass flags on the builder before
			// CreateSolution.
			CreatePlyToPlyLaminationSolutionsForZones(parameters.SpanningBuilder, designStandard, productProperties, payload, supportSolutionUtility.MaximumSideLoadDifferenceSections);
			builder.SetDesignCalculations(DesignEngine.SmdeDesignCalcs);

			CheckConcentratedLoadForMultiplePly(builder, productProperties, payload, parameters, designStandard);
			CheckMaxPlies(productProperties, builder);
			HorizontalSpanningSolution createSolution = builder.CreateSolution();

			return createSolution;
		}

		/// <summary>
		/// Only multi-ply I-joists collect loads; for any other product both lists stay empty and
		/// no note results. Loads at locations other than Top and Bottom are ignored. The top face
		/// is checked first, and if it fails the bottom face is not checked, so at most one note is
		/// added.
		/// </summary>
		private static void CheckConcentratedLoadForMultiplePly(HorizontalSpanningSolutionBuilder builder, ProductProperties productProperties, IHorizontalMemberPayload payload, SpanningDesignParameters designParameters, DesignStandard designStandard)
		{
			var topLoads = new List<IConcentratedLoad>();
			var botLoads = new List<IConcentratedLoad>();

			if (productProperties.Product.MaterialDetails is IJoistEwpInfo && productProperties.Plies > 1)
			{
				foreach (var load in payload.Loads.GetConcentratedLoads())
				{
					if (load.LoadApplication.LoadLocation == MemberLoadLocation.Bottom)
					{
						botLoads.Add(load);
					}
					else if (load.LoadApplication.LoadLocation == MemberLoadLocation.Top)
					{
						topLoads.Add(load);
					}
				}
			}

			if (!CheckLoadsOnFaceOfMember(builder, topLoads, designParameters, designStandard, productProperties))
			{
				return;
			}
			
			CheckLoadsOnFaceOfMember(builder, botLoads, designParameters, designStandard, productProperties);
		}

		/// <summary>
		/// Combines the given loads the same way as for web stiffeners, using a container that
		/// holds only these concentrated loads with a factor of 1.0. Returns false at the first
		/// combined load whose force is below minus the side-load capacity: -1700 against 1620
		/// fails, while -1500 passes.
		/// </summary>
		private static bool CheckLoadsOnFaceOfMember(HorizontalSpanningSolutionBuilder builder, List<IConcentratedLoad> loads, SpanningDesignParameters designParameters, DesignStandard designStandard, ProductProperties productProperties)
		{
			var combinedLoads = GetCombinedConcentratedLoadsForWebStiffeners(
				new LoadingContainer(loads, new List<IDistributedLoad>(), new List<IAxialLoad>(), new List<IConcentratedLoad>(), 
					new List<IDistributedLoad>(), 1.0f, LengthMeasurementUnit.FOOT),
				designStandard, designParameters.Provider, designParameters.CosSlope,
				designParameters.SortedSupports, designParameters.PassThruSupports).Select(
				loadResult => loadResult.LoadObject).ToList();

			LormeNix.EngineeringInterfaces.DesignStandard designEngine;
			float sideLoadCapacity;
			// The default capacity depends on whether the properties are CsaProductProperties. A
			// positive MaxSideLoad from the I-joist properties for the matching standard replaces
			// it.
			if (productProperties is CsaProductProperties)
			{
				designEngine = LormeNix.EngineeringInterfaces.DesignStandard.Canada;
				sideLoadCapacity = 135 * 12; // 1620 lbs
			}
			else
			{
				designEngine = LormeNix.EngineeringInterfaces.DesignStandard.UnitedStates;
				sideLoadCapacity = 160 * 8; // 1280 lbs
			}

			if (productProperties.Product.MaterialDetails is IJoistEwpInfo evs)
			{
				var evsProperties = evs.GetIShapeEWPProperties(designEngine);
				sideLoadCapacity = evsProperties.MaxSideLoad > 0 ? evsProperties.MaxSideLoad : sideLoadCapacity;
			}

			foreach (var load in combinedLoads)
			{
				if (load.Force < -sideLoadCapacity)
				{
					// A failure clears PassMultiplePlyCheck and adds an error note, and the loop
					// stops at the first failing load.
					builder.PassMultiplePlyCheck = false;
					builder.AddNote(MultiplePlyConcentratedLoadExceededs(load.Source, load.Location, sideLoadCapacity));
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Builds the error note. The location is read as feet and converted to the current
		/// scheme's "Small" display unit, and " lbs" is appended to the load, so 1620 becomes "1620
		/// lbs".
		/// </summary>
		internal static Note MultiplePlyConcentratedLoadExceededs(string label, float location, float load)
		{
			var inUnitDisplay = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LengthMeasurementUnit>("Small");
			var locInUnitDisplay = UnitsAPI.ConvertToExternal(UnitsAPI.ConvertToInternal(location, LengthMeasurementUnit.FOOT), inUnitDisplay);

			return Note.NewInstance(string.Format(Strings.Text(MemberDesignStrings.ConcentratedLoadForMultiplePlyExceeds), label, locInUnitDisplay, load + " lbs"), true, true, DesignNoteMessageType.Error);
		}

		/// <summary>
		/// Picks one of three note strings by reinforcement type. The dropping types use the
		/// lateral bracing text with only the end and the length; BOTH uses "both sides"; any other
		/// type uses the single-side text with "one side". The length is formatted through the
		/// "DashedFIS" unit format.
		/// </summary>
		private static void AddCantileverReinforcementNote(HorizontalSpanningSolutionBuilder builder, CantileverReinforcementType cantReinforcementType, bool atLeftEnd, float reinforcementLength)
		{
			ExternalUnit<LengthMeasurementUnit> externalUnit = new ExternalUnit<LengthMeasurementUnit>("FIS", LengthMeasurementUnit.FOOT, UnitsAPI.Instance.GetUnitFormat("DashedFIS"));

			// determine how many sides to indicate in string
			var reinforcementSides = cantReinforcementType == CantileverReinforcementType.BOTH ? "both sides" : "one side";
			var loc = atLeftEnd ? "left" : "right";
			var reinforcementLengthInDisplayUnit = UnitsAPI.ConvertToExternal(reinforcementLength, externalUnit);

			string note;
			if (cantReinforcementType == CantileverReinforcementType.DROPPINGEAVE || cantReinforcementType == CantileverReinforcementType.DROPPINGROOF)
			{
				note = string.Format(Strings.Text(MemberDesignStrings.LateralBracingDroppingString), loc, reinforcementLengthInDisplayUnit);
			}
			else if (cantReinforcementType == CantileverReinforcementType.BOTH)
			{
				note = string.Format(Strings.Text(MemberDesignStrings.CantileverReinforcementString), reinforcementSides, loc, reinforcementLengthInDisplayUnit);
			}
			else
			{
				note = string.Format(Strings.Text(MemberDesignStrings.SingleSidesCantileverReinforcementString), reinforcementSides, loc, reinforcementLengthInDisplayUnit);
			}

			builder.AddNote(Note.NewInstance(note, true, true, DesignNoteMessageType.Info));
		}

		/// <summary>
		/// Single-ply members return with no check. A MaxPlies of 0 means no limit was given, so
		/// one is chosen from the material: I-joists under 2.5 in wide allow 3, wider ones allow 2,
		/// and rectangular and dimensional lumber allow 4 with a width limit of 7/12 ft. For any
		/// other material the limit stays 0, so any multi-ply member fails.
		/// </summary>
		[SuppressMessage(Constants.GlobalizationRuleCategory, Constants.CA1305AlwaysSuppress, Justification = Constants.InvariantStringJustification)]
		private static void CheckMaxPlies(ProductProperties productProperties, HorizontalSpanningSolutionBuilder builder)
		{
			if (productProperties.Plies == 1)
			{
				return;
			}

			int maxPlies = productProperties.MaxPlies;
			float minWidth = 0.0f;

			if (maxPlies == 0)
			{
				var material = productProperties.Product.MaterialDetails;

				if (material is IJoistEwpInfo)
				{
					// Narrow i-joists (less than 2.5") allow up to 3 plies, wider ones up to 2.
					if ((material as IJoistEwpInfo).MaterialWidth(LengthMeasurementUnit.INCH) < 2.5f)
					{
						maxPlies = 3;
					}
					else
					{
						maxPlies = 2;
					}
				}
				else if (material is IRectangularEwpInfo || material is IDimensionalLumberInfo)
				{
					maxPlies = 4;
					minWidth = 7f / 12f;
				}
			}

			// A total Width above 7/12 ft fails rectangular or dimensional lumber whatever its ply
			// count. The ply count is compared only when this width test does not apply.
			if (minWidth > 0 && minWidth < productProperties.Width)
			{
				builder.PassMaxPliesCheck = false;
				builder.AddNote(Note.NewInstance(Strings.Text(MemberDesignStrings.MaximumPliesExceeded), true, true, DesignNoteMessageType.Error));
			}
			else if (productProperties.Plies > maxPlies)
			{
				builder.PassMaxPliesCheck = false;
				builder.AddNote(Note.NewInstance(Strings.Text(MemberDesignStrings.MaximumPliesExceeded), true, true, DesignNoteMessageType.Error));
			}
		}

		/// <summary>
		/// Designs the fasteners that join the plies for each side-load zone and stores the results
		/// per zone segment on the builder. Single-ply members return at once. I-joists, and
		/// payloads not valid for connection design, get a warning and no solutions.
		/// </summary>
		private static void CreatePlyToPlyLaminationSolutionsForZones(HorizontalSpanningSolutionBuilder builder, DesignStandard designStandard, ProductProperties productProperties, IHorizontalMemberPayload payload, LoadLineList zones)
		{
			if (productProperties.Plies < 2)
			{
				return;
			}

			// EVS:  Do not generate connectors for EVS.
			if (productProperties.Product.MaterialDetails is IJoistEwpInfo)
			{
				builder.AddNote(DesignEngine.PlyConnectorWarning_IJoist);
				return;
			}

			if (!MemberDesignUtilities.ValidForPlyToPlyConnectionDesign(payload))
			{
				builder.AddNote(DesignEngine.PlyConnectorWarning);
				return;
			}

			LoadLineList loadLineList;
			// With MaxUniqueSolutions of 1, all zones collapse into one segment. It runs from the
			// smallest start to the largest end and carries the largest load with that zone's
			// duration factor: zones 0-4 ft at 150 and 4-12 ft at 220 become 0-12 ft at 220.
			if (payload.MaxUniqueSolutions == 1 && zones.Count > 1)
			{
				float begin = float.MaxValue;
				float end = float.MinValue;
				float maxSideLoad = float.MinValue;
				float duration = 1.0f;

				foreach (var zone in zones)
				{
					var section = zone.LineSeg;
					float load = zone.Load;

					begin = section.Start.X < begin ? section.Start.X : begin;
					end = section.End.X > end ? section.End.X : end;

					if (load > maxSideLoad)
					{
						maxSideLoad = load;
						duration = zone.LoadDurationFactor;
					}
				}

				loadLineList = new LoadLineList();
				loadLineList.Add(new LoadLineSeg(new LineSeg2D(new Point2D(begin, 0), new Point2D(end, 0)), maxSideLoad, duration));
			}
			else if (zones.Count == 0)
			{
				loadLineList = new LoadLineList();
				loadLineList.Add(new LoadLineSeg(new LineSeg2D(new Point2D(0, 0), new Point2D(payload.Length(LengthMeasurementUnit.FOOT), 0)), 0, 1.0f));
			}
			else
			{
				loadLineList = new LoadLineList(zones);
			}

			// There is one entry per segment, keyed by its line segment. validFasteners turns
			// false if any segment ends with no selectable regular solution.
			var sectionSolutions = new Dictionary<LineSeg2D, ConnectorResultsPerFastenerTypeCollection>();
			var validFasteners = true;
			var isFirstLoadLineSeg = true;

			// The depth in inches picks the minimum row counts: 11.875 in gives 2 nail rows and 2
			// screw rows.
			var depth = (float)UnitsAPI.Convert(productProperties.Depth, LengthMeasurementUnit.FOOT, LengthMeasurementUnit.INCH);
			var minimumNumberOfRowsForNails = GetMinimumNumberOfRowsForNails(depth);
			var minimumNumberOfRowsForScrews = GetMinimumNumberOfRowsForScrews(depth);
			foreach (LoadLineSeg loadLineSeg in loadLineList)
			{
				var currentZoneSolutions = false;
				var currentZoneLxlScrewSolutions = false;
				var realSolutionExists = false;
				var loadDurationFactor = loadLineSeg.LoadDurationFactor;
				// The load that must pass between plies is the side load times (plies - 1) /
				// plies, so 300 plf on 3 plies gives 200 plf.
				var transferLoad = loadLineSeg.Load * (productProperties.Plies - 1) / productProperties.Plies;

				var connectorResultsPerFastenerTypeCollectionTemp = new ConnectorResultsPerFastenerTypeCollection();
				var connectorResultsPerFastenerTypeCollectionTempLxlScrews = new ConnectorResultsPerFastenerTypeCollection();

				IList<IFastener> fastenerList = new List<IFastener>();
				// auto is true when screws for larger loads are enabled and the load reaches the
				// payload threshold less a force tolerance, or when screws for three or more plies
				// are enabled and there are more than two plies. It makes LAG results also go into
				// a separate collection.
				var auto = (payload.AutomaticallyUseScrewsForLargerLoads && loadLineSeg.Load > (payload.ForLoadsGreaterThan(LineLoadMeasurementUnit.POUNDPERFOOT) - FragmentUtility.ToleranceForce_Pounds)) || (payload.AutomaticallyUseScrewsForThreeOrMore && productProperties.Plies > 2);

				foreach (var fastener in payload.PlyToPlyFastenerConsiderList)
				{
					// Fasteners that are invalid for this single-ply width, ply count and standard
					// are skipped and left out of the traced list.
					var singleWidth = (float)UnitsAPI.Convert(productProperties.SingleWidth, LengthMeasurementUnit.FOOT, LengthMeasurementUnit.INCH);
					var isCsa = designStandard is CsaDesignStandard;
					if (MemberDesignUtilities.IsFastenerInvalid(fastener, singleWidth, productProperties.Plies, isCsa))
					{
						continue;
					}

					fastenerList.Add(fastener);

					GetPlyToPlySpacingInfoBasedOnLumber(productProperties, fastener, out float fastenerMinSpacing, out float fastenerSpacingPerp, out float fastenerEndDistance, out float fastenerEdgeDistance);

					if (fastener.TypeFastener == PreferredFastener.Nail && productProperties.Plies > 2)
					{
						// Nails through more than two plies need twice the minimum spacing.
						fastenerMinSpacing *= 2;
					}

					int rows = fastener.TypeFastener == PreferredFastener.Nail ? minimumNumberOfRowsForNails : minimumNumberOfRowsForScrews;
					// The maximum row count is the number of rows that fit between the two edge
					// distances at the perpendicular spacing, and nails are then limited to 70
					// percent of it. For example, a depth of 11.875 in with a 1.25 in edge
					// distance and a 2.5 in spacing gives 9.375/2.5 + 1 = 4.75 rows, which is
					// 3.325 for nails and truncates to 3. Any value at or below 1 becomes 1.
					float maxRows = fastener.TypeFastener == PreferredFastener.Nail ? 7f / 10f * ((depth - 2 * fastenerEdgeDistance) / fastenerSpacingPerp + 1) : ((depth - 2 * fastenerEdgeDistance) / fastenerSpacingPerp + 1f);
					int maxRowsInt = maxRows > 1 ? (int)maxRows : 1;

					// The row counts tried run from the minimum to the maximum, for example 2 and
					// 3. The spacing cap is 12 in for nails and 24 in for other fasteners.
					int[] rowsVariations = Enumerable.Range(rows, maxRowsInt - rows + 1).ToArray();
					float maxSpacing = fastener.TypeFastener == PreferredFastener.Nail ? 12 : 24;

					foreach (var rowCount in rowsVariations)
					{
						// The per-fastener capacity is scaled by the segment's duration factor,
						// and a near-zero capacity skips this row count. The capacity call does
						// not take rowCount; only the spacing changes with it.
						double fastenerCapacityOneRow = designStandard.GetPlyToPlyFastenerCapacity(fastener, productProperties, payload, ForceMeasurementUnit.POUND);
						double fastenerCapacity = (loadDurationFactor * fastenerCapacityOneRow);

						if (fastenerCapacity < FragmentUtility.ToleranceForce_Pounds)
						{
							continue;
						}

						// The inverse of the fastener capacity represents how many unique fasteners are needed per foot
						float uniqueFastenersNeededPerFoot = (float)(transferLoad / fastenerCapacity);

						// The inverse of uniqueFastenersPerFoot represents how many feet is one fastener good for, so that
						// 12 divided by that number represents how many fasteners we need, the x group quantity, for every 12 inches
						float xGroupQuantity = 12 / (uniqueFastenersNeededPerFoot / rowCount);

						// The spacing is capped at the maximum spacing of the fastener type.
						xGroupQuantity = (float)Math.Floor(xGroupQuantity);
						if (xGroupQuantity > maxSpacing)
						{
							xGroupQuantity = maxSpacing;
						}

						// uniqueFastenersPerFoot represents how many unique fasteners there are for a width of a foot.  To
						// find the number per 12 inch group, we need to muliply this by @rows
						float uniqueFastenersPerXNumberOfFeet = rowCount * 12 / xGroupQuantity;
						// Spacings below the minimum are rejected. For example, a 200 plf transfer
						// with a 100 lb capacity and 2 rows gives 2 fasteners per foot, 12/(2/2) =
						// 12 in spacing, and 2*12/12 = 2 fasteners per foot, which is kept against
						// a 2.5 in minimum.
						if (xGroupQuantity >= fastenerMinSpacing) // Do not calculate for anything that has an x-quantity less than the minSpacing
						{
							// The group quantity counts fasteners over this segment and every
							// other segment with the same load, using lengths along the slope.
							int groupZoneQuantity = CalculateGroupZoneQuantityForPlyToPly(zones: loadLineList, currentZone: loadLineSeg, fastener: fastener, plies: productProperties.Plies, actualQuantity: uniqueFastenersPerXNumberOfFeet, rows: rowCount, cosSlope: (float)Math.Cos(payload.Slope(AngleMeasurementUnit.RADIAN)));

							CreateAndAddFastenerSolutionToCollection(connectorResultsPerFastenerTypeCollectionTemp, fastener, rowCount, xGroupQuantity, groupZoneQuantity, transferLoad, loadDurationFactor, (float)fastenerCapacity, fastenerSpacingPerp, fastenerEndDistance, fastenerEdgeDistance, ref currentZoneSolutions);
							// With auto on, LAG results are also added to the separate collection.
							// Each collection marks the first result added to it as selected.
							if (fastener.TypeFastener == PreferredFastener.LAG && auto)
							{
								CreateAndAddFastenerSolutionToCollection(connectorResultsPerFastenerTypeCollectionTempLxlScrews, fastener, rowCount, xGroupQuantity, groupZoneQuantity, transferLoad, loadDurationFactor, (float)fastenerCapacity, fastenerSpacingPerp, fastenerEndDistance, fastenerEdgeDistance, ref currentZoneLxlScrewSolutions);
							}

							realSolutionExists = true;
						}
					}
				}

				if (!realSolutionExists)
				{
					// Fall back to an empty nail result when no fastener gives a valid spacing
					FastenerResults noResultsFastenerResults = FastenerResults.NewInstance(null, 0, 0, LengthMeasurementUnit.INCH, FastenerPattern.NoPattern, 0, transferLoad, loadDurationFactor, 0, 0, 0, 0, LineLoadMeasurementUnit.POUNDPERFOOT, ForceMeasurementUnit.POUND);
					connectorResultsPerFastenerTypeCollectionTemp.AddPlyToPlySolutions(PreferredFastener.Nail, PreferredManufacturer.MATCH, noResultsFastenerResults);
				}

				if (!currentZoneSolutions)
				{
					validFasteners = false;
				}

				// If any LAG results were collected under auto, they replace the regular results
				// for this segment.
				if (connectorResultsPerFastenerTypeCollectionTempLxlScrews.ConnectorResults.Any())
				{
					sectionSolutions.Add(loadLineSeg.LineSeg, connectorResultsPerFastenerTypeCollectionTempLxlScrews);
				}
				else
				{
					sectionSolutions.Add(loadLineSeg.LineSeg, connectorResultsPerFastenerTypeCollectionTemp);
				}

				// The fastener validity trace is written once, from the first segment's list. The
				// list is the same for every segment, because the filter does not depend on the
				// segment.
				if (isFirstLoadLineSeg)
				{
					var singleWidth = (float)UnitsAPI.Convert(productProperties.SingleWidth, LengthMeasurementUnit.FOOT, LengthMeasurementUnit.INCH);
					MemberDesignUtilities.PlyToPlyValidFastenersTrace(fastenerList, singleWidth, productProperties.Plies);

					isFirstLoadLineSeg = false;
				}
			}

			// A note is added when there are no segments or any segment lacked a selectable
			// solution. The hanger note follows only when AvoidLaminationAtHangerLocation is set.
			if (!sectionSolutions.Any() || !validFasteners)
			{
				builder.AddNote(Note.NewInstance(Strings.Text(MemberDesignStrings.NoValidFastenersFound), true, true, DesignNoteMessageType.Info));
				
				if (payload.AvoidLaminationAtHangerLocation)
				{
					builder.AddNote(Note.NewInstance(Strings.Text(MemberDesignStrings.NotRecommendedWhenLessThanOneWidth), true, true, DesignNoteMessageType.Info));
				}
			}

			builder.SetPlyToPlySolutions(sectionSolutions);
		}

		/// <summary>
		/// Returns the minimum spacing, perpendicular spacing, end distance and edge distance in
		/// inches. For rectangular EWP material, LAG fasteners from a manufacturer other than the
		/// one excluded use fixed values chosen by name and return without rounding; a name
		/// matching neither pattern leaves all four at zero. All other cases use multiples of the
		/// fastener diameter, chosen by specific gravity.
		/// </summary>
		private static void GetPlyToPlySpacingInfoBasedOnLumber(ProductProperties productProperties, IFastener fastener, out float minSpacing, out float spacingPerp, out float endDistance, out float edgeDistance)
		{
			minSpacing = 0f;
			spacingPerp = 0f;
			endDistance = 0f;
			edgeDistance = 0f;

			if (productProperties.Product.MaterialDetails is IRectangularEwpInfo)
			{
				if (fastener.TypeFastener == PreferredFastener.LAG && fastener.ManufacturerFastener != PreferredManufacturer.SIMPSON)
				{
					if (fastener.Name.Contains("WS"))
					{
						minSpacing = 5f;
						spacingPerp = 3f;
						endDistance = 3f * 1.25f;
						edgeDistance = 3f / 2f;
					}
					else if (fastener.Name.Contains("MIFLK") || fastener.Name.Contains("FMFL"))
					{
						// Minimum Main Member Thickness with an included side member of 1 ½ inches is 2 ½ inches.
						minSpacing = 6f;

						// Minimum Spacing perp to he grain 3 ½ inches.
						spacingPerp = 3.5f;
						endDistance = 6;
						edgeDistance = 1.75f;
					}

					return;
				}
			}

			// For example, a specific gravity of 0.42 or less with a 0.148 in diameter gives
			// 2.368, 1.184, 1.776 and 0.592 in before rounding.
			if (productProperties.SpecificGravity <= 0.42)
			{
				minSpacing = 16f * fastener.Diameter(LengthMeasurementUnit.INCH);
				spacingPerp = 8f * fastener.Diameter(LengthMeasurementUnit.INCH);
				endDistance = 12f * fastener.Diameter(LengthMeasurementUnit.INCH);
				edgeDistance = 4 * fastener.Diameter(LengthMeasurementUnit.INCH);
			}
			else
			{
				minSpacing = 20f * fastener.Diameter(LengthMeasurementUnit.INCH);
				spacingPerp = 10f * fastener.Diameter(LengthMeasurementUnit.INCH);
				endDistance = 15f * fastener.Diameter(LengthMeasurementUnit.INCH);
				edgeDistance = 5f * fastener.Diameter(LengthMeasurementUnit.INCH);
			}

			// Have a quarter inch resolution.  If we do not do this, we can get a result that says the uniform spacing is
			// 1.3333333333 inches when it needs to be 2.5 inches.  If this were to happen, it would not be a valid design per our standards.
			minSpacing = (float)Math.Ceiling(minSpacing * 4f) / 4f;
			spacingPerp = (float)Math.Ceiling(spacingPerp * 4f) / 4f;
			endDistance = (float)Math.Ceiling(endDistance * 4f) / 4f;
			edgeDistance = (float)Math.Ceiling(edgeDistance * 4f) / 4f;
		}

		/// <summary>
		/// For example, 11.875 in gives 2 rows and 14 in gives 3; a depth of exactly 12 in still
		/// gives 2.
		/// </summary>
		private static int GetMinimumNumberOfRowsForNails(float lumberDepth)
		{
			// NailRowsMin = (lumberDepth <= 5") ? 1 : (lumberDepth <= 12") ? 2 : (lumberDepth <= 18") ? 3 : 4
			if (lumberDepth <= 5f)
			{
				return 1;
			}
			else if (lumberDepth <= 12f)
			{
				return 2;
			}
			else if (lumberDepth <= 18f)
			{
				return 3;
			}
			else
			{
				return 4;
			}
		}

		/// <summary>
		/// For example, 11.875 in and 14 in both give 2 rows; exactly 16 in still gives 2, while
		/// 16.5 in gives 3.
		/// </summary>
		private static int GetMinimumNumberOfRowsForScrews(float lumberDepth)
		{
			// ScrewRowsMin = (lumberDepth <= 6") ? 1 : (lumberDepth <= 16") ? 2 : 3
			if (lumberDepth <= 6f)
			{
				return 1;
			}
			else if (lumberDepth <= 16f)
			{
				return 2;
			}
			else
			{
				return 3;
			}
		}

		/// <summary>
		/// Adds the fastener counts of this segment and every other segment with an equal load,
		/// compared as exact floats. Horizontal lengths are divided by the slope cosine, so 10 ft
		/// at a cosine of 0.8 counts as 12.5 ft.
		/// </summary>
		private static int CalculateGroupZoneQuantityForPlyToPly(LoadLineList zones, LoadLineSeg currentZone, IFastener fastener, int plies, float actualQuantity, int rows, float cosSlope)
		{
			int groupZoneQuantity = CalculateSingleZoneQuantityForPlyToPly(fastener, plies, actualQuantity, currentZone.LineSeg.Length / cosSlope, rows);

			foreach (LoadLineSeg loadLineSeg in zones)
			{
				if (!loadLineSeg.Equals(currentZone) && loadLineSeg.Load == currentZone.Load)
				{
					groupZoneQuantity += CalculateSingleZoneQuantityForPlyToPly(fastener, plies, actualQuantity, loadLineSeg.LineSeg.Length / cosSlope, rows);
				}
			}

			return groupZoneQuantity;
		}

		/// <summary>
		/// Counts the fasteners for one segment, rounded up to a whole number and then up to a
		/// multiple of rows. Nails through more than two plies are multiplied by plies - 1. For
		/// example, 2 per foot over 3.65 ft gives 7.3, which rounds up to 8, already a multiple of
		/// 2 rows; a count of 9 with 2 rows becomes 10.
		/// </summary>
		private static int CalculateSingleZoneQuantityForPlyToPly(IFastener fastener, int plies, float actualQuantity, float zoneLength, int rows)
		{
			float current;
			if (plies > 2 && fastener.TypeFastener == PreferredFastener.Nail)
			{
				current = actualQuantity * zoneLength * (plies - 1);
			}
			else
			{
				current = actualQuantity * zoneLength;
			}

			return (((int)Math.Ceiling(current) + rows - 1) / rows) * rows;
		}

		/// <summary>
		/// Wraps the values in a FastenerResults (inches, pounds per foot and pounds) and files it
		/// under the fastener's type and manufacturer. solutionSelected is shared by one collection
		/// within one segment, so only the first result added there is marked as selected.
		/// </summary>
		private static void CreateAndAddFastenerSolutionToCollection(ConnectorResultsPerFastenerTypeCollection fastenerSolutionsCollection, IFastener fastener, int rows, float requiredSpacing, int groupZoneQuantity, float transferLoad, float loadDurationFactor, float fastenerCapacity, float spacingPerp, float endDistance, float edgeDistance, ref bool solutionSelected /* By Reference */)
		{
			FastenerResults resultsForFastener = FastenerResults.NewInstance(fastener, rows, requiredSpacing, LengthMeasurementUnit.INCH, FastenerPattern.NoPattern, groupZoneQuantity, transferLoad, loadDurationFactor, fastenerCapacity, spacingPerp, endDistance, edgeDistance, LineLoadMeasurementUnit.POUNDPERFOOT, ForceMeasurementUnit.POUND);
			if (!solutionSelected)
			{
				resultsForFastener.Selected = true;
				solutionSelected = true;
			}

			fastenerSolutionsCollection.AddPlyToPlySolutions(fastener.TypeFastener, fastener.ManufacturerFastener, resultsForFastener);
		}

		/// <summary>
		/// Reads the allowable cantilever deflection in inches, formats it through the display
		/// settings' "Small" unit with the "FractionalInches" format and the unit symbol, and
		/// inserts it into the ignored-deflection warning text.
		/// </summary>
		private static string GetCantileverDeflectionNote(IHorizontalMemberPayload payload)
		{
			ExternalUnit<LengthMeasurementUnit> externalUnit = ApplicationDisplaySettings.DisplayUnits.GetExternalUnit<LengthMeasurementUnit>("Small");
			UnitFormatHint<LengthMeasurementUnit> displayHint = new UnitFormatHint<LengthMeasurementUnit>() { UnitDisplayFormat = DisplayFormat.ValueWithMeasurementUnitSymbol };
			displayHint.UnitFormatId = "FractionalInches";

			ExternalUnit<LengthMeasurementUnit> defaultWholeUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LengthMeasurementUnit>("Small");
			string deflectionIgnored = UnitsAPI.ConvertToExternal(payload.AllowableCantileverDeflection(LengthMeasurementUnit.INCH), externalUnit, displayHint);

			return string.Format(DesignEngine.CantileverDeflectionIgnoredWarning.Text, deflectionIgnored);
		}

		/// <summary>
		/// Finds the controlling bending moment and its capacity for a product. With
		/// identifiers.Moment set, only that combination is rebuilt and checked, and the positive
		/// and negative outputs stay null. Otherwise every ultimate limit combination is checked,
		/// per-combination moments are stored on the builder, the worst ratio is kept for each sign
		/// and overall, and the overall winner is written back to identifiers.Moment. Returns null
		/// when no combination was chosen.
		/// </summary>
		[SuppressMessage(Constants.GlobalizationRuleCategory, Constants.CA1303AlwaysSuppress, Justification = Constants.NonTranslatableLiteralJustification)]
		private static Moment CreateMomentSolution(ProductProperties product, DesignStandard designStandard, LoadCombinationAssembler<AnalysisSolution> assembler, float weightRatio, float spacingRatio, float wfDead, IEnumerable<ISupport> passThruLoadingSupports, float cosSlope, ControllingLoadCombinations identifiers, LoadDurationFactors loadDurationFactors, HorizontalSpanningSolutionBuilder spanningBuilder, out bool slendernessExceeded, out Moment positiveMoment, out Moment negativeMoment, out double minFactor, out double maxFactor)
		{
			float worstLoadDurationFactor;
			float maximum;
			double worstMomentAllowed;
			float worstLocation;
			LoadCombinationIdentifier controllingCombination = null;
			LoadCombinationIdentifier maximumMomentCombination = null;
			LoadCombinationIdentifier minimumMomentCombination = null;

			float maximumLocation = 0f;
			float minimumLocation = 0f;
			float maximumWeightRatio = 0f;
			float minimumWeightRatio = 0f;
			// These starting values make the first candidate win. MinValue over MaxValue gives -1,
			// so any positive moment ratio beats it; MaxValue over MaxValue gives 1, so any
			// negative ratio beats it.
			float worstPositiveMomentMaximum = float.MinValue;
			float worstNegativeMomentMinimum = float.MaxValue;
			double worstPositiveMomentDesignValue = float.MaxValue;
			double worstNegativeMomentDesignValue = float.MaxValue;

			// -1 marks an unused capacity factor; the callers print factors only when they are
			// above 0.
			maxFactor = minFactor = -1;
			slendernessExceeded = false;

			if (identifiers.Moment != null)
			{
				controllingCombination = identifiers.Moment;
				AnalysisSolution solution = assembler.GetLoadCombination(controllingCombination, weightRatio, spacingRatio);

				float minMoment;
				float minimumLocationTemp;
				float maxMoment;
				float maxLocation;

				// The extreme moments and their locations are read from the stored combination's
				// moment diagram.
				AnalysisResultInspection.DetermineMaximumMoment(solution.Moment, passThruLoadingSupports, cosSlope, out minMoment, minLocation: out minimumLocationTemp, out maxMoment, maxLocation: out maxLocation);

				worstLoadDurationFactor = loadDurationFactors.GetLoadDurationFactor(controllingCombination, wfDead, false);

				double worstMinMomentCapacity;
				double worstMaxMomentCapacity;
				FindWorstOfMinAndMaxMoments(minMoment, minimumLocationTemp, maxMoment, maxLocation, designStandard, product, worstLoadDurationFactor, solution, loadDurationFactors, out maximum, out worstLocation, out worstMomentAllowed, out worstMinMomentCapacity, out worstMaxMomentCapacity, out slendernessExceeded, out minFactor, out maxFactor);
			}
			else
			{
				// The overall search starts from zero moment over MaxValue capacity, a ratio of 0.
				// A combination whose worst moment is 0 never wins, so a member with no moment
				// gets no controlling combination and a null result.
				maximum = 0f;
				worstMomentAllowed = float.MaxValue;
				worstLoadDurationFactor = 1.0f;
				worstLocation = 0f;

				var momentCombinations = designStandard.CombinationsUsedForUltimateLimitChecks(assembler);
				foreach (var loadResult in momentCombinations)
				{
					float minMoment;
					float maxMoment;
					float minimumLocationTemp;
					float maxLocation;
					AnalysisResultInspection.DetermineMaximumMoment(loadResult.LoadObject.Moment, passThruLoadingSupports, cosSlope, out minMoment, minLocation: out minimumLocationTemp, out maxMoment, maxLocation: out maxLocation);

					float loadDurationFactor = loadDurationFactors.GetLoadDurationFactor(loadResult.LoadIdentifier, wfDead, false);
					float worstMoment;
					float worstMomentLocation;
					double worstMomentCapacity;
					double worstMinMomentCapacity;
					double worstMaxMomentCapacity;
					bool slenderness;

					// minFactor and maxFactor are overwritten for each combination, so after the
					// loop they hold the values from the last combination scanned.
					FindWorstOfMinAndMaxMoments(minMoment, minimumLocationTemp, maxMoment, maxLocation, designStandard, product, loadDurationFactor, loadResult.LoadObject, loadDurationFactors, out worstMoment, out worstMomentLocation, out worstMomentCapacity, out worstMinMomentCapacity, out worstMaxMomentCapacity, out slenderness, out minFactor, out maxFactor);

					// Find largest positive Moment value and the Moment Capacity at that point.
					if (maxMoment > 0)
					{
						if ((maxMoment / worstMaxMomentCapacity) > (worstPositiveMomentMaximum / worstPositiveMomentDesignValue))
						{
							worstPositiveMomentMaximum = maxMoment;
							worstPositiveMomentDesignValue = worstMaxMomentCapacity;
							maximumLocation = maxLocation;
							// The positive solution records this combination's load duration
							// factor.
							maximumWeightRatio = loadDurationFactor;
							maximumMomentCombination = loadResult.LoadIdentifier;
						}
					}

					// Find largest negative Moment value and the Moment Capacity at that point.
					if (minMoment < 0)
					{
						if ((minMoment / worstMinMomentCapacity) < (worstNegativeMomentMinimum / worstNegativeMomentDesignValue))
						{
							worstNegativeMomentMinimum = minMoment;
							worstNegativeMomentDesignValue = worstMinMomentCapacity;
							minimumLocation = minimumLocationTemp;
							minimumWeightRatio = loadDurationFactor;
							minimumMomentCombination = loadResult.LoadIdentifier;
						}
					}

					// Find largest Moment ratiod and the Moment Capacity at that point.
					if ((worstMoment / worstMomentCapacity) > (maximum / worstMomentAllowed))
					{
						worstLocation = worstMomentLocation;
						maximum = worstMoment;
						worstLoadDurationFactor = loadDurationFactor;
						worstMomentAllowed = worstMomentCapacity;
						controllingCombination = loadResult.LoadIdentifier;
					}

					// Slenderness is reported as exceeded if any scanned combination exceeded it.
					slendernessExceeded = slendernessExceeded || slenderness;

					Moment currentPositiveMomentSolution = Moment.NewInstance((float)worstMaxMomentCapacity, maxMoment, MomentMeasurementUnit.FOOTPOUND, loadResult.LoadIdentifier, loadDurationFactor, maxLocation, LengthMeasurementUnit.FOOT);
					Moment currentNegativeMomentSolution = Moment.NewInstance((float)worstMinMomentCapacity, minMoment, MomentMeasurementUnit.FOOTPOUND, loadResult.LoadIdentifier, loadDurationFactor, minimumLocationTemp, LengthMeasurementUnit.FOOT);

					// Every scanned combination's positive and negative moments are stored on the
					// builder, not just the controlling ones.
					spanningBuilder.SetMomentSolutionsForLoadCombination(currentPositiveMomentSolution, currentNegativeMomentSolution, loadResult.LoadIdentifier);
				}

				if (controllingCombination != null)
				{
					identifiers.Moment = controllingCombination;
				}
			}

			positiveMoment = null;
			negativeMoment = null;

			if (maximumMomentCombination != null)
			{
				positiveMoment = Moment.NewInstance((float)worstPositiveMomentDesignValue, worstPositiveMomentMaximum, MomentMeasurementUnit.FOOTPOUND, maximumMomentCombination, maximumWeightRatio, maximumLocation, LengthMeasurementUnit.FOOT);
			}

			if (minimumMomentCombination != null)
			{
				negativeMoment = Moment.NewInstance((float)worstNegativeMomentDesignValue, worstNegativeMomentMinimum, MomentMeasurementUnit.FOOTPOUND, minimumMomentCombination, minimumWeightRatio, minimumLocation, LengthMeasurementUnit.FOOT);
			}

			if (controllingCombination != null)
			{
				return Moment.NewInstance((float)worstMomentAllowed, maximum, MomentMeasurementUnit.FOOTPOUND, controllingCombination, worstLoadDurationFactor, worstLocation, LengthMeasurementUnit.FOOT);
			}

			return null;
		}

		/// <summary>
		/// Picks whichever sign of moment is closer to failure for one combination; moments within
		/// 1.0 of zero count as absent. The capacities for both signs are always returned through
		/// the min and max capacity outs, and the chosen capacity, location, slenderness and factor
		/// go to the other outs. The Fb value of the chosen sign is traced for glulam.
		/// </summary>
		private static void FindWorstOfMinAndMaxMoments(float minMoment, float minimumLocation, float maxMoment, float maximumLocation, DesignStandard designStandard, ProductProperties product, float loadDurationFactor, AnalysisSolution analysis, LoadDurationFactors loadDurationFactors, out float moment, out float worstMomentLocation, out double worstMomentCapacity, out double worstMinMomentCapacity, out double worstMaxMomentCapacity, out bool slendernessExceeded, out double minFactor, out double maxFactor)
		{
			const float posMomentZero = 1.0f;
			bool maxSlend, minSlend;
			double minFactorUsed;
			double maxFactorUsed;

			worstMinMomentCapacity = designStandard.GetMomentCapacity(product, true, loadDurationFactor, analysis, out minSlend, out minFactorUsed);
			worstMaxMomentCapacity = designStandard.GetMomentCapacity(product, false, loadDurationFactor, analysis, out maxSlend, out maxFactorUsed);

			minFactor = maxFactor = -1;

			// if we have some positive and some negative
			if (maxMoment > posMomentZero && minMoment < -posMomentZero)
			{
				// use whichever is closer to failure
				if ((-minMoment / worstMinMomentCapacity) > (maxMoment / worstMaxMomentCapacity))
				{
					moment = -minMoment;
					worstMomentLocation = minimumLocation;
					worstMomentCapacity = worstMinMomentCapacity;
					ControllingFbValueToTrace(product.FbNegative, product);
				}
				else
				{
					moment = maxMoment;
					worstMomentLocation = maximumLocation;
					worstMomentCapacity = worstMaxMomentCapacity;
					ControllingFbValueToTrace(product.FbPositive, product);
				}

				minFactor = minFactorUsed;
				maxFactor = maxFactorUsed;
				slendernessExceeded = minSlend || maxSlend;
			}
			else if (maxMoment > posMomentZero)
			{
				// if we only have positive, use the max bending moment values
				moment = maxMoment;
				worstMomentLocation = maximumLocation;
				worstMomentCapacity = designStandard.GetMomentCapacity(product, false, loadDurationFactor, analysis, out slendernessExceeded, out maxFactor);
				ControllingFbValueToTrace(product.FbPositive, product);
			}
			else if (minMoment < -posMomentZero)
			{
				// if we only have negative, use the min bending moment values
				moment = -minMoment;
				worstMomentLocation = minimumLocation;
				worstMomentCapacity = designStandard.GetMomentCapacity(product, true, loadDurationFactor, analysis, out slendernessExceeded, out minFactor);
				ControllingFbValueToTrace(product.FbNegative, product);
			}
			else
			{
				// With neither sign, the moment is 0, the positive-side capacity is reported and
				// slenderness is forced to false.
				moment = 0f;
				worstMomentLocation = maximumLocation;
				worstMomentCapacity = designStandard.GetMomentCapacity(product, false, loadDurationFactor, analysis, out slendernessExceeded, out maxFactor);
				slendernessExceeded = false;
				ControllingFbValueToTrace(product.FbPositive, product);
			}
		}

		/// <summary>
		/// Writes the controlling Fb, converted by TRACE_PsfToPsi, as a trace element, but only for
		/// glulam while tracing is active.
		/// </summary>
		private static void ControllingFbValueToTrace(double controllingFbValue, ProductProperties product)
		{
			if (DesignTraceBuilder.IsTracingActive && product.IsGlulam)
			{
				var xmlBuilder = new XmlRepresentationBuilder();
				var nameString = "ControllingFbValue";
				var valueString = MemberDesignUtilities.TRACE_PsfToPsi(controllingFbValue).ToString();
				xmlBuilder.CreateElement(nameString, valueString);
				DesignTraceBuilder.AddTraceElement(nameString, valueString);
			}
		}

		/// <summary>
		/// Dead-load deflection check, using a fixed limit of 10 and a ratio of 360 for both the
		/// cantilever and span cases. No total moment diagram is given, so for products that are
		/// not I-joists the shear deflection comes out as 0. Returns null without a dead
		/// combination or a worst case.
		/// </summary>
		private static DeflectionResults CreatePermanentDeflectionSolution(ProductProperties productProperties, LoadingResult<LoadCombinationIdentifier, AnalysisSolution> deadCombination, float eiRatio, List<ISupport> sortedSupports, float horizontalLength, float cosSlope, out CantilieverNoteInformation noteInfo, LoadCombinationAssembler<AnalysisSolution> assembler, float weightRatio, float spacingRatio, IEnumerable<ISupport> passThruLoadingSupports, Diagram<Polynomial> momentDiagram, float wfDead, DesignStandard designStandard, LoadDurationFactors loadDurationFactors, float allowableCantileverDeflection)
		{
			float cantileverLimit = 10f;
			float cantileverRatio = 360f;
			noteInfo = null;

			if (deadCombination != null)
			{
				AnalysisResultInspection.WorstCaseDeflection deadCantileverSpan = null;
				AnalysisResultInspection.WorstCaseDeflection deadCantileverRatio = null;
				AnalysisResultInspection.WorstCaseDeflection deadNonCantileverSpan = null;
				AnalysisResultInspection.WorstCaseDeflection deadNonCantileverRatio = null;
				AnalysisResultInspection.DetermineMaximumDeflection(deadCombination.LoadObject.Deflection, sortedSupports, horizontalLength, cosSlope, cantileverLimit, cantileverRatio, cantileverLimit, cantileverRatio, out deadCantileverRatio, out deadCantileverSpan, out deadNonCantileverRatio, out deadNonCantileverSpan, false, false);

				AnalysisResultInspection.WorstCaseDeflection deadCwc = CalculateShearDeflectionAndFindWorstCase(deadCantileverSpan, deadCantileverRatio, deadNonCantileverSpan, deadNonCantileverRatio, eiRatio, productProperties,
					sortedSupports, cosSlope, out noteInfo, assembler, weightRatio, spacingRatio, passThruLoadingSupports, momentDiagram, null, wfDead, designStandard, loadDurationFactors, allowableCantileverDeflection);

				if (deadCwc != null)
				{
					return DeflectionResults.NewInstance(deadCwc.Deflection, deadCwc.ShearDeflection, deadCwc.AllowedDeflection, deadCwc.Location, LengthMeasurementUnit.FOOT, deadCwc.FlexuralDeflectionRatio, deadCwc.AllowedRatio, deadCombination.LoadIdentifier);
				}
			}

			return null;
		}

		/// <summary>
		/// Applies the EI ratio to each non-null case, then sets its shear deflection, and lets
		/// FindWorstCaseDeflection choose. The cases are changed in place, so callers that keep
		/// references see the modified values.
		/// </summary>
		private static AnalysisResultInspection.WorstCaseDeflection CalculateShearDeflectionAndFindWorstCase(AnalysisResultInspection.WorstCaseDeflection cantileverSpan, AnalysisResultInspection.WorstCaseDeflection cantileverRatio, AnalysisResultInspection.WorstCaseDeflection nonCantileverSpan, AnalysisResultInspection.WorstCaseDeflection nonCantileverRatio, float eiRatio, ProductProperties productProperties, List<ISupport> sortedSupports, float cosSlope, out CantilieverNoteInformation cantileverInfo, LoadCombinationAssembler<AnalysisSolution> assembler, float weightRatio, float spacingRatio, IEnumerable<ISupport> passThruLoadingSupports, Diagram<Polynomial> momentDiagram, Diagram<Polynomial> totalMomentDiagram, float wfDead, DesignStandard designStandard, LoadDurationFactors loadDurationFactors, float allowableCantileverDeflection)
		{
			cantileverInfo = null;
			if (cantileverSpan != null)
			{
				cantileverSpan.ModifyDeflection(eiRatio);
				PerformShearDeflectionCalculations(cantileverSpan.ShearDiagram, productProperties, sortedSupports, cosSlope, cantileverSpan, assembler, weightRatio, spacingRatio, passThruLoadingSupports, momentDiagram, totalMomentDiagram, wfDead, designStandard, loadDurationFactors);
			}
			if (cantileverRatio != null)
			{
				cantileverRatio.ModifyDeflection(eiRatio);
				PerformShearDeflectionCalculations(cantileverRatio.ShearDiagram, productProperties, sortedSupports, cosSlope, cantileverRatio, assembler, weightRatio, spacingRatio, passThruLoadingSupports, momentDiagram, totalMomentDiagram, wfDead, designStandard, loadDurationFactors);
			}
			if (nonCantileverSpan != null)
			{
				nonCantileverSpan.ModifyDeflection(eiRatio);
				PerformShearDeflectionCalculations(nonCantileverSpan.ShearDiagram, productProperties, sortedSupports, cosSlope, nonCantileverSpan, assembler, weightRatio, spacingRatio, passThruLoadingSupports, momentDiagram, totalMomentDiagram, wfDead, designStandard, loadDurationFactors);
			}
			if (nonCantileverRatio != null)
			{
				nonCantileverRatio.ModifyDeflection(eiRatio);
				PerformShearDeflectionCalculations(nonCantileverRatio.ShearDiagram, productProperties, sortedSupports, cosSlope, nonCantileverRatio, assembler, weightRatio, spacingRatio, passThruLoadingSupports, momentDiagram, totalMomentDiagram, wfDead, designStandard, loadDurationFactors);
			}

			return FindWorstCaseDeflection(cantileverSpan, cantileverRatio, nonCantileverSpan, nonCantileverRatio, allowableCantileverDeflection, out cantileverInfo);
		}

		/// <summary>
		/// The worst cantilever case is taken from the ratio and length cases. If its flexural plus
		/// shear deflection is below both the allowable cantilever deflection and the case's own
		/// allowed value, it is dropped and a note is requested: 0.010 + 0.002 = 0.012 ft against
		/// limits of 0.02 and 0.03 is dropped. The overall worst case then comes from the remaining
		/// cantilever case and the worse span case.
		/// </summary>
		private static AnalysisResultInspection.WorstCaseDeflection FindWorstCaseDeflection(AnalysisResultInspection.WorstCaseDeflection cantileverSpan, AnalysisResultInspection.WorstCaseDeflection cantileverRatio, AnalysisResultInspection.WorstCaseDeflection nonCantileverSpan, AnalysisResultInspection.WorstCaseDeflection nonCantileverRatio, float allowableCantileverDeflection, out CantilieverNoteInformation cantileverInfo)
		{
			var cantileverWC = AnalysisResultInspection.WorstCaseDeflection.GetWorstCase(cantileverRatio, cantileverSpan);

			bool noteDesired = false;
			if (cantileverWC != null && (cantileverWC.Deflection + cantileverWC.ShearDeflection) < Math.Min(allowableCantileverDeflection, cantileverWC.AllowedDeflection))
			{
				noteDesired = true;
				cantileverWC = null;
			}

			var nonCantileverWC = AnalysisResultInspection.WorstCaseDeflection.GetWorstCase(nonCantileverRatio, nonCantileverSpan);
			var overallWC = AnalysisResultInspection.WorstCaseDeflection.GetWorstCase(cantileverWC, nonCantileverWC);
			// CantileverIsWorstCase is a reference comparison, so it is also true when both cases
			// are null.
			cantileverInfo = new CantilieverNoteInformation(noteDesired, overallWC == cantileverWC);

			return overallWC;
		}

		/// <summary>
		/// Makes the same selection as FindWorstCaseDeflection, but with the EI ratio adjusted by
		/// ScaledEIRatio and no shear deflection computed. With scaleForMissingShear true, the
		/// cantilever drop test ignores shear deflection.
		/// </summary>
		private static AnalysisResultInspection.WorstCaseDeflection FindWorstCaseDeflectionWithScaling(AnalysisResultInspection.WorstCaseDeflection cantileverSpan, AnalysisResultInspection.WorstCaseDeflection cantileverRatio, AnalysisResultInspection.WorstCaseDeflection nonCantileverSpan, AnalysisResultInspection.WorstCaseDeflection nonCantileverRatio, float eiRatio, ProductProperties productProperties, List<ISupport> sortedSupports, float cosSlope, out CantilieverNoteInformation cantileverInfo, float allowableCantileverDeflection, bool scaleForMissingShear)
		{
			cantileverInfo = null;
			if (cantileverSpan != null)
			{
				cantileverSpan.ModifyDeflection(ScaledEIRatio(eiRatio, productProperties, scaleForMissingShear));
			}
			if (cantileverRatio != null)
			{
				cantileverRatio.ModifyDeflection(ScaledEIRatio(eiRatio, productProperties, scaleForMissingShear));
			}
			if (nonCantileverSpan != null)
			{
				nonCantileverSpan.ModifyDeflection(ScaledEIRatio(eiRatio, productProperties, scaleForMissingShear));
			}
			if (nonCantileverRatio != null)
			{
				nonCantileverRatio.ModifyDeflection(ScaledEIRatio(eiRatio, productProperties, scaleForMissingShear));
			}
			var cantileverWC = AnalysisResultInspection.WorstCaseDeflection.GetWorstCase(cantileverRatio, cantileverSpan);
			var notConsideringShearDeflection = scaleForMissingShear;

			bool noteDesired = false;
			float shearDeflection = cantileverWC != null && !notConsideringShearDeflection ? cantileverWC.ShearDeflection : 0f;
			if (cantileverWC != null && (cantileverWC.Deflection + shearDeflection) < Math.Min(allowableCantileverDeflection, cantileverWC.AllowedDeflection))
			{
				noteDesired = true;
				cantileverWC = null;
			}

			var nonCantileverWC = AnalysisResultInspection.WorstCaseDeflection.GetWorstCase(nonCantileverRatio, nonCantileverSpan);
			var overallWC = AnalysisResultInspection.WorstCaseDeflection.GetWorstCase(cantileverWC, nonCantileverWC);
			cantileverInfo = new CantilieverNoteInformation(noteDesired, overallWC == cantileverWC);

			return overallWC;
		}

		/// <summary>
		/// Adjusts the EI ratio by material. Rectangular EWP of the named wood group with a nonzero
		/// ModulusOfElasticityEx returns that property itself, not a multiple of eiRatio. Glulam
		/// multiplies by 0.95, and the glulam test comes before the scaling flag. Otherwise, when
		/// scaling for missing shear, the ratio is divided by 1.03 (1.0 becomes about 0.971); if
		/// not, it is returned unchanged.
		/// </summary>
		private static float ScaledEIRatio(float eiRatio, ProductProperties productProperties, bool scaleForMissingShear)
		{
			if (productProperties.Product.MaterialDetails is IRectangularEwpInfo)
			{
				var rect = productProperties.Product.MaterialDetails as IRectangularEwpInfo;
				var designStandard = LormeNix.EngineeringInterfaces.DesignStandard.UnitedStates;

				if (productProperties is CsaProductProperties)
				{
					designStandard = LormeNix.EngineeringInterfaces.DesignStandard.Canada;
				}

				var lumberProperties = rect.GetLumberProperties(designStandard);

				const int spLevelLvlWoodGroup = 512;
				if (lumberProperties != null && lumberProperties.WoodGroup == spLevelLvlWoodGroup)
				{
					var eiSpecified = rect.GetRectangularShapeEWPProperties(designStandard).ModulusOfElasticityEx;
					if (eiSpecified != 0)
					{
						// We only want to use the specified EI value for the EI ratio for the SP level LVL.  All other
						// LVL should define their deflection ratios off of the 100 percentile
						return eiSpecified;
					}
				}
			}

			if (productProperties.IsGlulam)
			{
				return eiRatio * 0.95f;
			}
			else if (scaleForMissingShear)
			{
				return eiRatio / 1.03f;
			}

			return eiRatio;
		}

		/// <summary>
		/// Calculates the Shear deflection to be used in the LRFD Total Deflection calculations if needed.
		/// </summary>
		/// <param name="productProperties">The properties of the new product solution.</param>
		/// <param name="location">The location we are calculating the deflection from support to support.</param>
		/// <param name="sortedSupports">The sorted supports.</param>
		/// <param name="shearDiagram">The <see cref="LormeNix.Utilities.Diagram{T}"/> of Shear Polynomials</param>
		/// <param name="cosSlope">The cos slope.</param>
		/// <param name="span">The span of the cantilever or non-cantilever deflection calculation.</param>
		/// <returns>The calculated shear deflection</returns>
		private static float CalculateShearDeflection(ProductProperties productProperties, float location, List<ISupport> sortedSupports, Diagram<Polynomial> shearDiagram, float cosSlope, out float span,
			LoadCombinationAssembler<AnalysisSolution> assembler, float weightRatio, float spacingRatio, IEnumerable<ISupport> passThruLoadingSupports, Diagram<Polynomial> momentDiagram, Diagram<Polynomial> totalMomentDiagram, LoadCombinationIdentifier identifier, float wfDead, DesignStandard designStandard, LoadDurationFactors loadDurationFactors)
		{
			// Returns 0 with a NaN span when there are no supports or the location lies on a
			// support, because FindLocationsSpan only accepts points strictly between supports or
			// beyond the end supports.
			float spanStart;
			float spanEnd;
			bool isCantilever;
			if (sortedSupports.Count > 0 && FindLocationsSpan(location, sortedSupports, shearDiagram, out spanStart, out spanEnd, out isCantilever))
			{
				// The span ends are divided by the slope cosine to get lengths along the member.
				spanStart /= cosSlope;
				spanEnd /= cosSlope;
				span = spanEnd - spanStart;

				// I-joists use a shear stiffness K, giving 8 times the largest moment divided by
				// plies times K. The moment comes from the given moment diagram when there is one,
				// or else from rebuilding the case's combination; with neither, it is 0.
				if (productProperties.Product.MaterialDetails is IJoistEwpInfo)
				{
					var joist = productProperties.Product.MaterialDetails as IJoistEwpInfo;
					var engineeringStandard = LormeNix.EngineeringInterfaces.DesignStandard.UnitedStates;

					if (productProperties is CsaProductProperties)
					{
						engineeringStandard = LormeNix.EngineeringInterfaces.DesignStandard.Canada;
					}

					var k = joist.GetIShapeEWPProperties(engineeringStandard).ShearStiffnessCoeffK;
					float location2;
					float minMoment;
					float maxMoment;
					float maxLocation;
					float maximumQuantity = 0;

					if (momentDiagram != null)
					{
						AnalysisResultInspection.DetermineMaximumMomentBasedOnSupports(momentDiagram, passThruLoadingSupports, sortedSupports, (float)productProperties.Depth, cosSlope, out minMoment, out location2, out maximumQuantity, out maxLocation);

						// The largest magnitude of either sign is used.
						if (Math.Abs(minMoment) > maximumQuantity)
						{
							maximumQuantity = Math.Abs(minMoment);
						}
					}
					else if (identifier != null)
					{
						var analysisSolution = assembler.GetLoadCombination(identifier, weightRatio, spacingRatio);
						float location3;
						double worstMomentCapacity;
						double worstMinMomentCapacity;
						double worstMaxMomentCapacity;
						double worstMinMomentCapacityFactor;
						double worstMaxMomentCapacityFactor;
						bool slendernessExceeded;

						AnalysisResultInspection.DetermineMaximumMomentBasedOnSupports(analysisSolution.Moment, passThruLoadingSupports, sortedSupports, (float)productProperties.Depth, cosSlope, out minMoment, out location2, out maximumQuantity, out maxLocation);

						float loadDurationFactor = loadDurationFactors.GetLoadDurationFactor(identifier, wfDead, false);
						// This call replaces maximumQuantity with the larger magnitude of the two
						// signs for this combination.
						FindWorstOfMinAndMaxMoments(minMoment, location2, maximumQuantity, maxLocation, designStandard, productProperties, loadDurationFactor, analysisSolution, loadDurationFactors, out maximumQuantity, out location3, out worstMomentCapacity, out worstMinMomentCapacity, out worstMaxMomentCapacity, out slendernessExceeded, out worstMinMomentCapacityFactor, out worstMaxMomentCapacityFactor);
					}

					if (k > 0)
					{
						return (float)UnitsAPI.ConvertToExternal(ShearDeflectionCalculation(UnitsAPI.ConvertToInternal(maximumQuantity, MomentMeasurementUnit.FOOTPOUND), productProperties.Plies, k), LengthMeasurementUnit.FOOT);
					}

					// Without a positive K from the properties, a table keyed by exact joist depth
					// in inches supplies one. Other depths leave K unset and fall through to the
					// general formula.
					float joistDepth = joist.MaterialDepth(LengthMeasurementUnit.INCH);
					float internalMoment = UnitsAPI.ConvertToInternal(maximumQuantity, MomentMeasurementUnit.FOOTPOUND);

					if (joistDepth == 9.5f)
					{
						k = UnitsAPI.ConvertToInternal(21973f, ForceMeasurementUnit.KIP);
					}

					if (joistDepth == 11.875f)
					{
						k = UnitsAPI.ConvertToInternal(27489f, ForceMeasurementUnit.KIP);
					}

					if (joistDepth == 14f)
					{
						k = UnitsAPI.ConvertToInternal(32381f, ForceMeasurementUnit.KIP);
					}

					if (joistDepth == 16f)
					{
						k = UnitsAPI.ConvertToInternal(37007f, ForceMeasurementUnit.KIP);
					}

					if (k > 0)
					{
						return (float)UnitsAPI.ConvertToExternal(ShearDeflectionCalculation(internalMoment, productProperties.Plies, k), LengthMeasurementUnit.FOOT);
					}
				}

				// General case: with a total moment diagram, the shear deflection is 6M/(5AG). M
				// is read at the location for spans and scanned over the last support's bearing
				// for cantilevers. For I-joists A is web thickness times depth times 5/6;
				// otherwise it is width times depth.
				if (totalMomentDiagram != null)
				{
					double maximumMoment;
					if (isCantilever)
					{
						maximumMoment = FindMaxMomentValueOverBearing(sortedSupports.Last(), totalMomentDiagram);
					}
					else
					{
						maximumMoment = totalMomentDiagram.GetEquationAtX(location).Y(location);
					}

					double area;
					if (productProperties.Product.MaterialDetails is IJoistEwpInfo)
					{
						double webThickness = ((IJoistEwpInfo)productProperties.Product.MaterialDetails).EffectiveWebThickness(LengthMeasurementUnit.FOOT);
						double depth = productProperties.Depth;
						area = webThickness * depth * 5.0 / 6.0;
					}
					else
					{
						area = productProperties.Width * productProperties.Depth;
					}

					return (float)(6.0 * maximumMoment / (5.0 * area * productProperties.G));
				}

				// Without a total moment diagram, no shear deflection is added.
				return 0f;
			}

			span = float.NaN;
			return 0f;
		}

		/// <summary>
		/// Samples the moment across the bearing in 1 in steps and keeps the value farthest from
		/// zero, in the sign of the value at the bearing start. For example, a bearing from 143.5
		/// to 147 in is read at 143.5 and then at 144, 145, 146 and 147 in, each divided by 12 to
		/// get feet.
		/// </summary>
		private static double FindMaxMomentValueOverBearing(ISupport bearing, Diagram<Polynomial> totalMomentDiagram)
		{
			const float resolution = 1.0f; // 1.0 inch
			var begin = bearing.Start(LengthMeasurementUnit.INCH);
			var value = totalMomentDiagram.GetEquationAtX(begin / 12).Y(begin / 12);

			begin = (float)Math.Ceiling(begin);
			for (; begin <= bearing.End(LengthMeasurementUnit.INCH); begin += resolution)
			{
				var newValue = totalMomentDiagram.GetEquationAtX(begin / 12).Y(begin / 12);
				if (value < 0)
				{
					if (newValue < value)
					{
						value = newValue;
					}
				}
				else
				{
					if (newValue > value)
					{
						value = newValue;
					}
				}
			}

			return value;
		}

		/// <summary>
		/// Computes 8M/(plies*K). For example, M of 10000 with 2 plies and K of 400000 gives 0.1.
		/// </summary>
		private static float ShearDeflectionCalculation(float maxMoment, int plies, float stiffnessCoeff)
		{
			return (float)(8f * maxMoment / (plies * stiffnessCoeff));
		}

		/// <summary>
		/// Finds the clear span that contains a location. Before the first support's start, it is a
		/// cantilever from 0 to that start. Beyond the last support's end, it is a cantilever from
		/// that end to the diagram extent. Otherwise it is the gap between one support's end and
		/// the next support's start, tested strictly. For example, supports at 0-0.5 and 12-12.5 ft
		/// with a location of 6 give 0.5 to 12, while a location of 0.3 returns false with NaN
		/// ends. At least one support is needed.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1507:UseNamedArgumentsForReadabilityInCalls", Justification = "Not clearer.")]
		private static bool FindLocationsSpan(float location, List<ISupport> sortedSupports, Diagram<Polynomial> diagram, out float start, out float end, out bool isCantilever)
		{
			var firstSupport = sortedSupports[0].Start(LengthMeasurementUnit.FOOT);
			if (location < firstSupport)
			{
				isCantilever = true;
				start = 0;
				end = firstSupport;
				return true;
			}

			var lastSupport = sortedSupports[sortedSupports.Count - 1].End(LengthMeasurementUnit.FOOT);
			if (location > lastSupport)
			{
				isCantilever = true;
				start = lastSupport;
				end = diagram.DiagramExtent;
				return true;
			}

			isCantilever = false;

			for (int i = 0; i < sortedSupports.Count - 1; i++)
			{
				var beginding = sortedSupports[i].End(LengthMeasurementUnit.FOOT);
				var ending = sortedSupports[i + 1].Start(LengthMeasurementUnit.FOOT);
				if (location > beginding && location < ending)
				{
					start = beginding;
					end = ending;
					return true;
				}
			}

			start = float.NaN;
			end = float.NaN;
			return false;
		}

		/// <summary>
		/// Builds a diagram equal to the diagram minus deadFactor times deadDiagram. The
		/// breakpoints of both are merged and sorted, gaps no wider than the distance tolerance are
		/// skipped, and each kept interval uses the equations found at its midpoint. For example,
		/// bounds 0,10 and 0,4,10 merge to 0,4,10 with two pieces. Returns null when neither
		/// diagram has bounds.
		/// </summary>
		private static Diagram<Polynomial> RemoveDeadFromDiagram(Diagram<Polynomial> diagram, Diagram<Polynomial> deadDiagram, float deadFactor)
		{
			List<float> bounds = new List<float>(diagram.Bounds);

			bounds.AddRange(deadDiagram.Bounds);

			bounds.Sort();

			if (bounds.Count == 0)
			{
				return null;
			}

			List<float> newBounds = new List<float>();
			List<Polynomial> newEquations = new List<Polynomial>();
			float currentBound = bounds[0];
			newBounds.Add(currentBound);

			float tolerance = FragmentUtility.ToleranceDistance_Feet;

			for (int i = 1; i < bounds.Count; i++)
			{
				float bound = bounds[i];
				if ((bound - currentBound) > tolerance)
				{
					float mid = .5f * (currentBound + bound);
					Polynomial equation;
					// A factor of exactly 1 skips the multiplication.
					if (deadFactor != 1)
					{
						equation = diagram.GetEquationAtX(mid) - (deadDiagram.GetEquationAtX(mid) * deadFactor);
					}
					else
					{
						equation = diagram.GetEquationAtX(mid) - deadDiagram.GetEquationAtX(mid);
					}

					newEquations.Add(equation);
					newBounds.Add(bound);
					currentBound = bound;
				}
			}

			return new Diagram<Polynomial>(newBounds, newEquations);
		}

		/// <summary>
		/// Returns the worst deflection for one consideration and deflection type, or null. The
		/// switch sets the cantilever and span limits and ratios; a limit of 0 from the criteria is
		/// replaced by 10 and flags that length case to be discarded later, which leaves only the
		/// ratio check. With a stored controlling identifier, only that combination is checked;
		/// otherwise all serviceability combinations are scanned and per-combination results go to
		/// the builder.
		/// </summary>
		[SuppressMessage(Constants.MaintainabilityRuleCategory, Constants.CA1502AlwaysSuppress, Justification = Constants.SwitchStatementIsCleanerJustification)]
		private static DeflectionResults CreateDeflectionSolution(SpanningDesignParameters parameters,
																  ProductProperties productProperties,
																  float weightRatio,
																  float spacingRatio,
																  float eiRatio,
																  ControllingLoadCombinations identifiers,
																  DeflectionConsideration consideration,
																  Diagram<Polynomial> deadDeflection,
																  Diagram<Polynomial> deadShear,
																  Diagram<Polynomial> deadMoment,
																  out CantilieverNoteInformation noteInfo,
																  float wfDead,
																  LoadDurationFactors loadDurationFactors,
																  float allowableCantileverDeflection,
																  DeflectionType deflectionType)
		{
			float lengthLimit;
			float lengthRatio;
			float span90Limit;
			float span90Ratio;
			var cantileverModification180 = false;
			var spanModification180 = false;
			noteInfo=null;

			switch (consideration)
			{
				// The elastic location check uses fixed values instead of the criteria.
				case DeflectionConsideration.ELASTICLOCATION:
					lengthLimit = 10f; //Archaic Code
					lengthRatio = 180f; //Archaic Code
					span90Limit = 10f; //Archaic Code
					span90Ratio = 180f; //Archaic Code
					break;

				case DeflectionConsideration.LLOCATION:
					lengthLimit = parameters.Criteria.CantileverLiveLoadLimit(LengthMeasurementUnit.FOOT);
					lengthRatio = parameters.Criteria.CantileverLiveLoadRatio;
					span90Limit = parameters.Criteria.SpanLiveLoadLimit(LengthMeasurementUnit.FOOT);
					span90Ratio = parameters.Criteria.SpanLiveLoadRatio;

					if (lengthLimit == 0)
					{
						cantileverModification180 = true;
						lengthLimit = 10f; //Archaic Code
					}
					if (span90Limit == 0)
					{
						spanModification180 = true;
						span90Limit = 10f; //Archaic Code
					}

					break;

				case DeflectionConsideration.LOCATION:
				case DeflectionConsideration.CANTILEVER:
				case DeflectionConsideration.BARELL:
					lengthLimit = parameters.Criteria.CantileverTotalLoadLimit(LengthMeasurementUnit.FOOT);
					lengthRatio = parameters.Criteria.CantileverTotalLoadRatio;
					span90Limit = parameters.Criteria.SpanTotalLoadLimit(LengthMeasurementUnit.FOOT);
					span90Ratio = parameters.Criteria.SpanTotalLoadRatio;

					// Bare joist checks always use a span ratio of 360.
					if (consideration == DeflectionConsideration.BARELL)
					{
						span90Ratio = 360f;
					}

					if (lengthLimit == 0)
					{
						cantileverModification180 = true;
						lengthLimit = 10f; //Archaic Code
					}
					if (span90Limit == 0)
					{
						spanModification180 = true;
						span90Limit = 10f; //Archaic Code
					}

					break;

				default:
					return null;
			}

			AnalysisResultInspection.WorstCaseDeflection curWorstCantileverSpan = null;
			AnalysisResultInspection.WorstCaseDeflection curWorstCantileverRatio = null;
			AnalysisResultInspection.WorstCaseDeflection curWorstNonCantileverSpan = null;
			AnalysisResultInspection.WorstCaseDeflection curWorstNonCantileverRatio = null;
			// An identifier that is already set was stored by an earlier call for this
			// consideration, or set elsewhere on the shared object.
			LoadCombinationIdentifier controllingDeflectionIdentifier = identifiers.GetDeflection(consideration);

			bool identifierIsNull = false;
			LoadCombinationIdentifier identifierFromDefaultProduct = null;
			if (controllingDeflectionIdentifier != null)
			{
				AnalysisSolution solution = parameters.Assembler.GetLoadCombination(controllingDeflectionIdentifier, weightRatio, spacingRatio);
				Diagram<Polynomial> effectiveDeflectionDiagram;
				Diagram<Polynomial> effectiveShearDiagram;
				List<ISupport> removedSupports;
				// Live and bare joist checks subtract the dead part from deflection and shear when
				// dead diagrams exist, scaled by this combination's dead factor.
				if (consideration == DeflectionConsideration.LLOCATION || consideration == DeflectionConsideration.BARELL)
				{
					if (deadDeflection != null)
					{
						float deadFactor = controllingDeflectionIdentifier.Definition.LoadCaseFactor(LoadCase.Dead);
						effectiveDeflectionDiagram = RemoveDeadFromDiagram(solution.Deflection, deadDeflection, deadFactor);
						effectiveShearDiagram = RemoveDeadFromDiagram(solution.Shear, deadShear, deadFactor);
					}
					else
					{
						effectiveDeflectionDiagram = solution.Deflection;
						effectiveShearDiagram = solution.Shear;
					}
				}
				else
				{
					effectiveDeflectionDiagram = solution.Deflection;
					effectiveShearDiagram = solution.Shear;
				}

				// Positive measures against all sorted supports with both flags true. Negative and
				// Total measure against the supports that are not fully removed.
				removedSupports = GetNonRemovedSupports(parameters);
				if (deflectionType == DeflectionType.Positive)
				{
					AnalysisResultInspection.DetermineMaximumDeflection(effectiveDeflectionDiagram, parameters.SortedSupports, parameters.HorizontalLength, parameters.CosSlope, lengthLimit, lengthRatio, span90Limit, span90Ratio, out curWorstCantileverRatio, out curWorstCantileverSpan, out curWorstNonCantileverRatio, out curWorstNonCantileverSpan, true, true);
				}
				else if (deflectionType == DeflectionType.Negative)
				{
					AnalysisResultInspection.DetermineMaximumDeflection(effectiveDeflectionDiagram, removedSupports, parameters.HorizontalLength, parameters.CosSlope, lengthLimit, lengthRatio, span90Limit, span90Ratio, out curWorstCantileverRatio, out curWorstCantileverSpan, out curWorstNonCantileverRatio, out curWorstNonCantileverSpan, false, true);
				}
				else
				{
					AnalysisResultInspection.DetermineMaximumDeflection(effectiveDeflectionDiagram, removedSupports, parameters.HorizontalLength, parameters.CosSlope, lengthLimit, lengthRatio, span90Limit, span90Ratio, out curWorstCantileverRatio, out curWorstCantileverSpan, out curWorstNonCantileverRatio, out curWorstNonCantileverSpan, false, false);
				}

				// Each case is tagged with the combination and with the shear diagram used later
				// for shear deflection.
				if (curWorstCantileverSpan != null)
				{
					curWorstCantileverSpan.Identifier = controllingDeflectionIdentifier;	
					curWorstCantileverSpan.ShearDiagram = effectiveShearDiagram;
				}
				if (curWorstCantileverRatio != null)
				{
					curWorstCantileverRatio.Identifier = controllingDeflectionIdentifier;
					curWorstCantileverRatio.ShearDiagram = effectiveShearDiagram;
				}
				if (curWorstNonCantileverSpan != null)
				{
					curWorstNonCantileverSpan.Identifier = controllingDeflectionIdentifier;
					curWorstNonCantileverSpan.ShearDiagram = effectiveShearDiagram;
				}
				if (curWorstNonCantileverRatio != null)
				{
					curWorstNonCantileverRatio.Identifier = controllingDeflectionIdentifier;
					curWorstNonCantileverRatio.ShearDiagram = effectiveShearDiagram;
				}
			}
			else
			{
				identifierIsNull = true;
				float maxDeflectionLengthInverseRatio = float.MinValue;
				float maxDeflectionSpanInverseRatio = float.MaxValue;
				float maxDeflectionInverseRatio = float.MinValue;

				// The scan covers the serviceability combinations; for bare joist checks only
				// live-only combinations are taken.
				foreach (var loadResult in parameters.DesignStandard.CombinationsUsedForServicabilityChecks(parameters.Assembler))
				{
					if (consideration == DeflectionConsideration.BARELL && !IsLiveLoadOnly(loadResult))
					{
						continue;
					}

					Diagram<Polynomial> solutionDeflection = loadResult.LoadObject.Deflection;
					Diagram<Polynomial> solutionShear = loadResult.LoadObject.Shear;
					Diagram<Polynomial> positiveMomentDiagram = null;
					Diagram<Polynomial> negativeMomentDiagram = null;

					// For live and bare joist checks with dead data, the dead part is removed from
					// the deflection, shear and moment diagrams. The moment extremes (a positive
					// one above 0.001, a negative one below -0.001) then choose the moment
					// diagrams given to shear deflection and the combination named in the result.
					if ((consideration == DeflectionConsideration.BARELL || consideration == DeflectionConsideration.LLOCATION) && deadDeflection != null)
					{
						float deadFactor = loadResult.LoadIdentifier.Definition.LoadCaseFactor(LoadCase.Dead);
						solutionDeflection = RemoveDeadFromDiagram(loadResult.LoadObject.Deflection, deadDeflection, deadFactor);
						solutionShear = RemoveDeadFromDiagram(loadResult.LoadObject.Shear, deadShear, deadFactor);
						Diagram<Polynomial> tempMomentDiagram = RemoveDeadFromDiagram(loadResult.LoadObject.Moment, deadMoment, deadFactor);
						LoadCombinationIdentifier finalLoadIdentifier = loadResult.LoadIdentifier;
						float minimum;
						float minimumLocation;
						float maximum;
						float maximumLocation;
						FindMaximumAndMinimum(tempMomentDiagram, out minimum, out minimumLocation, out maximum, out maximumLocation);
						if ((maximum > 0.001) && (maximum > maxDeflectionLengthInverseRatio))
						{
							maxDeflectionLengthInverseRatio = maximum;
							positiveMomentDiagram = tempMomentDiagram;
							identifierFromDefaultProduct = finalLoadIdentifier;
						}
						
						if ((minimum < -0.001) && (minimum < maxDeflectionSpanInverseRatio))
						{
							maxDeflectionSpanInverseRatio = minimum;
							negativeMomentDiagram = tempMomentDiagram;
							identifierFromDefaultProduct = finalLoadIdentifier;
						}

						if (maximum > maxDeflectionInverseRatio)
						{
							maxDeflectionInverseRatio = maximum;
							identifierFromDefaultProduct = finalLoadIdentifier;
						}
						if (Math.Abs(minimum) > maxDeflectionInverseRatio)
						{
							maxDeflectionInverseRatio = Math.Abs(minimum);
							identifierFromDefaultProduct = finalLoadIdentifier;
						}
					}

					AnalysisResultInspection.WorstCaseDeflection tempCurWorstCantileverSpan1;
					AnalysisResultInspection.WorstCaseDeflection tempCurWorstCantileverRatio1;
					AnalysisResultInspection.WorstCaseDeflection tempCurWorstNonCantileverSpan1;
					AnalysisResultInspection.WorstCaseDeflection tempCurWorstNonCantileverRatio1;

					// 10 is passed as the value treated as no limit; it is reported as 0 in the
					// results.
					GetDeflectionResultsForLoadCombination(loadResult, parameters, productProperties, consideration, deflectionType, weightRatio, spacingRatio, eiRatio, wfDead, loadDurationFactors, lengthLimit, lengthRatio, span90Limit, span90Ratio, 10f, allowableCantileverDeflection, solutionDeflection, solutionShear, positiveMomentDiagram, negativeMomentDiagram, out tempCurWorstCantileverSpan1, out tempCurWorstCantileverRatio1, out tempCurWorstNonCantileverSpan1, out tempCurWorstNonCantileverRatio1);

					// Each scanned combination's cases are merged into running worst cases, using
					// true as the comparison flag for length cases and false for ratio cases.
					curWorstCantileverSpan = AnalysisResultInspection.WorstCaseDeflection.GetWorstCase(curWorstCantileverSpan, tempCurWorstCantileverSpan1, true);
					curWorstNonCantileverSpan = AnalysisResultInspection.WorstCaseDeflection.GetWorstCase(curWorstNonCantileverSpan, tempCurWorstNonCantileverSpan1, true);
					curWorstCantileverRatio = AnalysisResultInspection.WorstCaseDeflection.GetWorstCase(curWorstCantileverRatio, tempCurWorstCantileverRatio1, false);
					curWorstNonCantileverRatio = AnalysisResultInspection.WorstCaseDeflection.GetWorstCase(curWorstNonCantileverRatio, tempCurWorstNonCantileverRatio1, false);

					// The combination of the worst span ratio case overrides the one picked from
					// the moment extremes.
					if (curWorstNonCantileverRatio != null)
					{
						identifierFromDefaultProduct = curWorstNonCantileverRatio.Identifier;
					}
				}
			}

			// Cases whose length limit was replaced by the placeholder are dropped here.
			if (cantileverModification180)
			{
				curWorstCantileverSpan = null;
			}
			if (spanModification180)
			{
				curWorstNonCantileverSpan = null;
			}

			// The chosen combination is applied to every remaining case, so the result reports a
			// single combination.
			if (identifierFromDefaultProduct != null)
			{
				if (curWorstNonCantileverSpan != null)
				{
					curWorstNonCantileverSpan.Identifier = identifierFromDefaultProduct;
				}
				if (curWorstCantileverSpan != null)
				{
					curWorstCantileverSpan.Identifier = identifierFromDefaultProduct;
				}
				if (curWorstCantileverRatio != null)
				{
					curWorstCantileverRatio.Identifier = identifierFromDefaultProduct;
				}
				if (curWorstNonCantileverRatio != null)
				{
					curWorstNonCantileverRatio.Identifier = identifierFromDefaultProduct;
				}
			}

			AnalysisResultInspection.WorstCaseDeflection worstCase=null;
			// Dimensional lumber scales EI for missing shear and reports no shear deflection.
			// Rectangular EWP scales without that flag. Other materials compute shear deflection.
			if (productProperties.Product.MaterialDetails is IDimensionalLumberInfo)
			{
				worstCase = FindWorstCaseDeflectionWithScaling(curWorstCantileverSpan, curWorstCantileverRatio, curWorstNonCantileverSpan, curWorstNonCantileverRatio, eiRatio, productProperties, parameters.SortedSupports, parameters.CosSlope, out noteInfo, allowableCantileverDeflection, scaleForMissingShear: true);
			}
			else if (productProperties.Product.MaterialDetails is IRectangularEwpInfo)
			{
				worstCase = FindWorstCaseDeflectionWithScaling(curWorstCantileverSpan, curWorstCantileverRatio, curWorstNonCantileverSpan, curWorstNonCantileverRatio, eiRatio, productProperties, parameters.SortedSupports, parameters.CosSlope, out noteInfo, allowableCantileverDeflection, scaleForMissingShear: false);
			}
			else
			{
				worstCase = FindWorstCaseDeflection(curWorstCantileverSpan, curWorstCantileverRatio, curWorstNonCantileverSpan, curWorstNonCantileverRatio, allowableCantileverDeflection, out noteInfo);
			}

			if (worstCase != null)
			{
				// Only results found by scanning are stored back, so the next call for this
				// consideration checks just that combination.
				if (identifierIsNull && worstCase.Identifier != null)
				{
					identifiers.SetDeflection(consideration, worstCase.Identifier);
				}
				CleanIdentifier(worstCase, consideration);
				float allowedDeflection = worstCase.AllowedDeflection;
				// The placeholder value of 10 is reported as an allowed deflection of 0.
				if (allowedDeflection == 10f)
				{
					allowedDeflection = 0;
				}

				// The cantilever consideration reports only the worse cantilever case, even when a
				// span case was worse overall, and returns null when there is none.
				if (consideration == DeflectionConsideration.CANTILEVER)
				{
					worstCase = AnalysisResultInspection.WorstCaseDeflection.GetWorstCase(curWorstCantileverRatio, curWorstCantileverSpan);

					if (worstCase != null)
					{
						if (productProperties.Product.MaterialDetails is IDimensionalLumberInfo)
						{
							// Results without a combination identifier are dropped, and
							// dimensional lumber results omit shear deflection.
							return worstCase.Identifier == null ? null : DeflectionResults.NewInstance(worstCase.Deflection, allowedDeflection, worstCase.Location, LengthMeasurementUnit.FOOT, worstCase.TotalDeflectionRatio, worstCase.AllowedRatio, worstCase.Identifier);
						}
						else
						{
							return worstCase.Identifier == null ? null : DeflectionResults.NewInstance(worstCase.Deflection, worstCase.ShearDeflection, allowedDeflection, worstCase.Location, LengthMeasurementUnit.FOOT, worstCase.TotalDeflectionRatio, worstCase.AllowedRatio, worstCase.Identifier);
						}
					}

					return null;
				}
				else
				{
					if (productProperties.Product.MaterialDetails is IDimensionalLumberInfo)
					{
						return worstCase.Identifier == null ? null : DeflectionResults.NewInstance(worstCase.Deflection, allowedDeflection, worstCase.Location, LengthMeasurementUnit.FOOT, worstCase.TotalDeflectionRatio, worstCase.AllowedRatio, worstCase.Identifier);
					}
					else
					{
						return worstCase.Identifier == null ? null : DeflectionResults.NewInstance(worstCase.Deflection, worstCase.ShearDeflection, allowedDeflection, worstCase.Location, LengthMeasurementUnit.FOOT, worstCase.TotalDeflectionRatio, worstCase.AllowedRatio, worstCase.Identifier);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// True when the live factor is at least 0.01 and the dead, snow, wind and live roof
		/// factors are each at most 0.01. For example, L 1.0 with D 0 passes, while L 1.0 with D
		/// 1.0 fails.
		/// </summary>
		private static bool IsLiveLoadOnly(LoadingResult<LoadCombinationIdentifier, AnalysisSolution> loadResult)
		{
			var definition = loadResult.LoadIdentifier.Definition;

			return !(definition.LoadCaseFactor(LoadCase.Live) < 0.01)
				&& !(definition.LoadCaseFactor(LoadCase.Dead) > 0.01)
				&& !(definition.LoadCaseFactor(LoadCase.Snow) > 0.01)
				&& !(definition.LoadCaseFactor(LoadCase.Wind) > 0.01)
				&& !(definition.LoadCaseFactor(LoadCase.LiveRoof) > 0.01);
		}

		/// <summary>
		/// Checks one combination twice: against all sorted supports with both flags true, and
		/// against the supports not fully removed with the first flag false. Three per-combination
		/// results go to the builder: the worst case with all supports, the worst with the
		/// remaining supports, and the worse cantilever case of the first set. Total and Positive
		/// return the first set's cases and Negative returns the second set's; a null deflection
		/// diagram returns four nulls.
		/// </summary>
		private static void GetDeflectionResultsForLoadCombination(LoadingResult<LoadCombinationIdentifier, AnalysisSolution> loadingResult, SpanningDesignParameters parameters, ProductProperties productProperties, DeflectionConsideration consideration, DeflectionType deflectionType, float weightRatio, float spacingRatio, float eiRatio, float wfDead, LoadDurationFactors loadDurationFactors, float cantileverLimit, float cantileverRatio, float spanLimit, float spanRatio, float hugeDeflection, float allowableCantileverDeflection, Diagram<Polynomial> deflectionDiagram, Diagram<Polynomial> shearDiagram, Diagram<Polynomial> positiveMomentDiagram, Diagram<Polynomial> negativeMomentDiagram, out AnalysisResultInspection.WorstCaseDeflection curWorstCantileverSpan, out AnalysisResultInspection.WorstCaseDeflection curWorstCantileverRatio, out AnalysisResultInspection.WorstCaseDeflection curWorstNonCantileverSpan, out AnalysisResultInspection.WorstCaseDeflection curWorstNonCantileverRatio)
		{
			curWorstCantileverSpan = null;
			curWorstCantileverRatio = null;
			curWorstNonCantileverSpan = null;
			curWorstNonCantileverRatio = null;

			if (deflectionDiagram != null)
			{
				AnalysisResultInspection.WorstCaseDeflection cantileverSpan = null;
				AnalysisResultInspection.WorstCaseDeflection cantileverRatioCase = null;
				AnalysisResultInspection.WorstCaseDeflection nonCantileverSpan = null;
				AnalysisResultInspection.WorstCaseDeflection nonCantileverRatio = null;

				AnalysisResultInspection.WorstCaseDeflection removedSupportsCantileverSpan = null;
				AnalysisResultInspection.WorstCaseDeflection removedSupportsCantileverRatio = null;
				AnalysisResultInspection.WorstCaseDeflection removedSupportsNonCantileverSpan = null;
				AnalysisResultInspection.WorstCaseDeflection removedSupportsNonCantileverRatio = null;
				AnalysisResultInspection.DetermineMaximumDeflection(deflectionDiagram, parameters.SortedSupports, parameters.HorizontalLength, parameters.CosSlope, cantileverLimit, cantileverRatio, spanLimit, spanRatio, out cantileverRatioCase, out cantileverSpan, out nonCantileverRatio, out nonCantileverSpan, true, true);

				List<ISupport> removedSupports = GetNonRemovedSupports(parameters);
				AnalysisResultInspection.DetermineMaximumDeflection(deflectionDiagram, removedSupports, parameters.HorizontalLength, parameters.CosSlope, cantileverLimit, cantileverRatio, spanLimit, spanRatio, out removedSupportsCantileverRatio, out removedSupportsCantileverSpan, out removedSupportsNonCantileverRatio, out removedSupportsNonCantileverSpan, false, true);
				SetDeflectionIdentifierAndShear(loadingResult, shearDiagram, cantileverSpan, cantileverRatioCase, nonCantileverSpan, nonCantileverRatio);
				SetDeflectionIdentifierAndShear(loadingResult, shearDiagram, removedSupportsCantileverSpan, removedSupportsCantileverRatio, removedSupportsNonCantileverSpan, removedSupportsNonCantileverRatio);

				DeflectionResults cantileverLengthDeflectionSolution = null;
				DeflectionResults cantileverSpanDeflectionSolution = null;
				DeflectionResults cantileverDeflectionSolution = null;
				AnalysisResultInspection.WorstCaseDeflection earlyReturn;

				CantilieverNoteInformation noteInfo;
				if (productProperties.Product.MaterialDetails is IDimensionalLumberInfo)
				{
					earlyReturn = FindWorstCaseDeflectionWithScaling(cantileverSpan, cantileverRatioCase, nonCantileverSpan, nonCantileverRatio, eiRatio, productProperties, parameters.SortedSupports, parameters.CosSlope, out noteInfo, allowableCantileverDeflection, scaleForMissingShear: true);

					var equalRemovedSupport = FindWorstCaseDeflectionWithScaling(removedSupportsCantileverSpan, removedSupportsCantileverRatio, removedSupportsNonCantileverSpan, removedSupportsNonCantileverRatio, eiRatio, productProperties, parameters.SortedSupports, parameters.CosSlope, out noteInfo, allowableCantileverDeflection, scaleForMissingShear: true);
					var equalNonCantileverSpan = AnalysisResultInspection.WorstCaseDeflection.GetWorstCase(cantileverRatioCase, cantileverSpan);

					if (earlyReturn != null)
					{
						// An allowed deflection equal to hugeDeflection is reported as 0.
						float allowedDeflection = earlyReturn.AllowedDeflection == hugeDeflection ? 0 : earlyReturn.AllowedDeflection;
						cantileverLengthDeflectionSolution = earlyReturn.Identifier == null ? null : DeflectionResults.NewInstance(earlyReturn.Deflection, allowedDeflection, earlyReturn.Location, LengthMeasurementUnit.FOOT, earlyReturn.TotalDeflectionRatio, earlyReturn.AllowedRatio, earlyReturn.Identifier);
					}
					if (equalRemovedSupport != null)
					{
						var allowedDeflection = equalRemovedSupport.AllowedDeflection == hugeDeflection ? 0 : equalRemovedSupport.AllowedDeflection;
						cantileverSpanDeflectionSolution = equalRemovedSupport.Identifier == null ? null : DeflectionResults.NewInstance(equalRemovedSupport.Deflection, allowedDeflection, equalRemovedSupport.Location, LengthMeasurementUnit.FOOT, equalRemovedSupport.TotalDeflectionRatio, equalRemovedSupport.AllowedRatio, equalRemovedSupport.Identifier);
					}
					if (equalNonCantileverSpan != null)
					{
						float allowedDeflection = equalNonCantileverSpan.AllowedDeflection == hugeDeflection ? 0 : equalNonCantileverSpan.AllowedDeflection;
						cantileverDeflectionSolution = equalNonCantileverSpan.Identifier == null ? null : DeflectionResults.NewInstance(equalNonCantileverSpan.Deflection, allowedDeflection, equalNonCantileverSpan.Location, LengthMeasurementUnit.FOOT, equalNonCantileverSpan.TotalDeflectionRatio, equalNonCantileverSpan.AllowedRatio, equalNonCantileverSpan.Identifier);
					}
				}
				else
				{
					// Non-dimensional materials get shear deflection. The all-support set uses the
					// positive moment diagram and the other set uses the negative one, both with
					// the combination's full moment diagram as the total.
					earlyReturn = CalculateShearDeflectionAndFindWorstCase(cantileverSpan, cantileverRatioCase, nonCantileverSpan, nonCantileverRatio, eiRatio, productProperties, parameters.SortedSupports, parameters.CosSlope, out noteInfo, parameters.Assembler, weightRatio, spacingRatio, parameters.PassThruSupports, positiveMomentDiagram, loadingResult.LoadObject.Moment, wfDead, parameters.DesignStandard, loadDurationFactors, allowableCantileverDeflection);

					var equalRemovedSupport = CalculateShearDeflectionAndFindWorstCase(removedSupportsCantileverSpan, removedSupportsCantileverRatio, removedSupportsNonCantileverSpan, removedSupportsNonCantileverRatio, eiRatio, productProperties, parameters.SortedSupports, parameters.CosSlope, out noteInfo, parameters.Assembler, weightRatio, spacingRatio, parameters.PassThruSupports, negativeMomentDiagram, loadingResult.LoadObject.Moment, wfDead, parameters.DesignStandard, loadDurationFactors, allowableCantileverDeflection);
					var equalNonCantileverSpan = AnalysisResultInspection.WorstCaseDeflection.GetWorstCase(cantileverRatioCase, cantileverSpan);

					if (earlyReturn != null)
					{
						var allowedDeflection = earlyReturn.AllowedDeflection == hugeDeflection ? 0 : earlyReturn.AllowedDeflection;
						cantileverLengthDeflectionSolution = earlyReturn.Identifier == null ? null : DeflectionResults.NewInstance(earlyReturn.Deflection, earlyReturn.ShearDeflection, allowedDeflection, earlyReturn.Location, LengthMeasurementUnit.FOOT, earlyReturn.TotalDeflectionRatio, earlyReturn.AllowedRatio, earlyReturn.Identifier);
					}
					if (equalRemovedSupport != null)
					{
						var allowedDeflection = equalRemovedSupport.AllowedDeflection == hugeDeflection ? 0 : equalRemovedSupport.AllowedDeflection;
						cantileverSpanDeflectionSolution = equalRemovedSupport.Identifier == null ? null : DeflectionResults.NewInstance(equalRemovedSupport.Deflection, equalRemovedSupport.ShearDeflection, allowedDeflection, equalRemovedSupport.Location, LengthMeasurementUnit.FOOT, equalRemovedSupport.TotalDeflectionRatio, equalRemovedSupport.AllowedRatio, equalRemovedSupport.Identifier);
					}
					if (equalNonCantileverSpan != null)
					{
						var allowedDeflection = equalNonCantileverSpan.AllowedDeflection == hugeDeflection ? 0 : equalNonCantileverSpan.AllowedDeflection;
						cantileverDeflectionSolution = equalNonCantileverSpan.Identifier == null ? null : DeflectionResults.NewInstance(equalNonCantileverSpan.Deflection, equalNonCantileverSpan.ShearDeflection, allowedDeflection, equalNonCantileverSpan.Location, LengthMeasurementUnit.FOOT, equalNonCantileverSpan.TotalDeflectionRatio, equalNonCantileverSpan.AllowedRatio, equalNonCantileverSpan.Identifier);
					}
				}

				parameters.SpanningBuilder.SetDeflectionSolutionsForLoadCombination(cantileverLengthDeflectionSolution, cantileverSpanDeflectionSolution, cantileverDeflectionSolution, loadingResult.LoadIdentifier, consideration);

				if (deflectionType == DeflectionType.Total || deflectionType == DeflectionType.Positive)
				{
					curWorstCantileverRatio = cantileverRatioCase;
					curWorstCantileverSpan = cantileverSpan;
					curWorstNonCantileverRatio = nonCantileverRatio;
					curWorstNonCantileverSpan = nonCantileverSpan;
				}
				else if (deflectionType == DeflectionType.Negative)
				{
					curWorstCantileverRatio = removedSupportsCantileverRatio;
					curWorstCantileverSpan = removedSupportsCantileverSpan;
					curWorstNonCantileverRatio = removedSupportsNonCantileverRatio;
					curWorstNonCantileverSpan = removedSupportsNonCantileverSpan;
				}
			}
		}

		/// <summary>
		/// Tags each non-null case with the combination and with the shear diagram used later for
		/// shear deflection.
		/// </summary>
		private static void SetDeflectionIdentifierAndShear(LoadingResult<LoadCombinationIdentifier, AnalysisSolution> loadingResult, Diagram<Polynomial> shearDiagram, AnalysisResultInspection.WorstCaseDeflection cantileverSpan, AnalysisResultInspection.WorstCaseDeflection cantileverRatio, AnalysisResultInspection.WorstCaseDeflection nonCantileverSpan, AnalysisResultInspection.WorstCaseDeflection nonCantileverRatio)
		{
			if (cantileverSpan != null)
			{
				cantileverSpan.Identifier = loadingResult.LoadIdentifier;
				cantileverSpan.ShearDiagram = shearDiagram;
			}
			if (cantileverRatio != null)
			{
				cantileverRatio.Identifier = loadingResult.LoadIdentifier;
				cantileverRatio.ShearDiagram = shearDiagram;
			}
			if (nonCantileverSpan != null)
			{
				nonCantileverSpan.Identifier = loadingResult.LoadIdentifier;
				nonCantileverSpan.ShearDiagram = shearDiagram;
			}
			if (nonCantileverRatio != null)
			{
				nonCantileverRatio.Identifier = loadingResult.LoadIdentifier;
				nonCantileverRatio.ShearDiagram = shearDiagram;
			}
		}

		/// <summary>
		/// Both helpers share one pass over the supports and keep only the list they need.
		/// </summary>
		private static List<int> GetRemovedSupportIndices(SpanningDesignParameters parameters)
		{
			GetRemovedSupportIndicesAndNonRemovedSupports(parameters, out List<int> removedSupportIndices, out List<ISupport> _);
			return removedSupportIndices;
		}

		private static List<ISupport> GetNonRemovedSupports(SpanningDesignParameters parameters)
		{
			GetRemovedSupportIndicesAndNonRemovedSupports(parameters, out List<int> _, out List<ISupport> nonRemovedSupports);
			return nonRemovedSupports;
		}

		//Determine the indices of the removed supports.
		private static void GetRemovedSupportIndicesAndNonRemovedSupports(SpanningDesignParameters parameters, out List<int> removedSupportIndices, out List<ISupport> nonRemovedSupports)
		{
			// Nodes are numbered from 1 across the supports in sorted order, and each support's
			// DefaultNodes take consecutive numbers; support numbers also start at 1. A support
			// with several nodes counts as removed only if all of its nodes are in
			// RemovedSupportNodes. For example, supports with 1, 2 and 1 nodes own nodes 1, 2-3
			// and 4; removing nodes 2 and 3 gives index 2, while removing only node 2 keeps the
			// second support.
			removedSupportIndices = new List<int>();
			nonRemovedSupports = new List<ISupport>();
			int count = 1;
			int indexCounter = 1;
			
			foreach (var supportSolution in parameters.SortedSupports)
			{
				if (supportSolution.DefaultNodes.Count() > 1)
				{
					var allNodesAreRemoved = true;
					foreach (var node in supportSolution.DefaultNodes)
					{
						if (!parameters.RemovedSupportNodes.Contains(count))
						{
							allNodesAreRemoved = false;
						}

						count++;
					}
					
					if (allNodesAreRemoved)
					{
						removedSupportIndices.Add(indexCounter);
					}
					else
					{
						nonRemovedSupports.Add(supportSolution);
					}
				}
				else
				{
					if (parameters.RemovedSupportNodes.Contains(count))
					{
						removedSupportIndices.Add(indexCounter);
					}
					else
					{
						nonRemovedSupports.Add(supportSolution);
					}

					count += 1;
				}
				
				indexCounter += 1;
			}
		}

		/// <summary>
		/// For live-load results only, drops everything up to and including the first "D + " in the
		/// combination name, so "D + L" becomes "L", and replaces the identifier with a new one of
		/// that name.
		/// </summary>
		private static void CleanIdentifier(AnalysisResultInspection.WorstCaseDeflection result, DeflectionConsideration consideration)
		{
			if (result != null && result.Identifier != null && consideration == DeflectionConsideration.LLOCATION)
			{
				int cutOff = result.Identifier.Name.IndexOf("D + ");
				if (cutOff > -1)
				{
					string cleanedName = result.Identifier.Name.Substring(cutOff + 4);
					result.Identifier = LoadCombinationIdentifier.NewInstance(cleanedName);
				}
			}
		}

		/// <summary>
		/// Shear deflection is set only when the case has a shear diagram. The case's own
		/// combination is used when no moment diagram is given.
		/// </summary>
		private static void PerformShearDeflectionCalculations(Diagram<Polynomial> shearDiagram, ProductProperties productProperties, List<ISupport> sortedSupports, float cosSlope, AnalysisResultInspection.WorstCaseDeflection currentCase, LoadCombinationAssembler<AnalysisSolution> assembler, float weightRatio, float spacingRatio, IEnumerable<ISupport> passThruLoadingSupports, Diagram<Polynomial> momentDiagram, Diagram<Polynomial> totalMomentDiagram, float wfDead, DesignStandard designStandard, LoadDurationFactors loadDurationFactors)
		{
			if (shearDiagram != null)
			{
				float span;
				currentCase.ShearDeflection = CalculateShearDeflection(productProperties, currentCase.Location, sortedSupports, shearDiagram, cosSlope, out span, assembler, weightRatio, spacingRatio, passThruLoadingSupports, momentDiagram, totalMomentDiagram, currentCase.Identifier, wfDead, designStandard, loadDurationFactors);
			}
		}

		/// <summary>
		/// Shear and moment check at a hole's position. Each check uses the combination cached for
		/// that hole in identifiers, or scans the ultimate combinations for the highest
		/// demand-to-capacity ratio and caches the winner. Returns null when neither check found a
		/// combination.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Splitting the method would reduce its clarity.")]
		private static HoleSolution CreateHoleSolution(IHole hole, HoleDesignUtility holeUtility, ProductProperties product, DesignStandard designStandard, LoadCombinationAssembler<AnalysisSolution> assembler, float weightRatio, float spacingRatio, float wfDead, ControllingLoadCombinations identifiers, ProductProperties defaultProperties, LoadDurationFactors loadDurationFactors, HorizontalSpanningSolutionBuilder builder, out bool holeDimensionExceededEffectiveDiameter)
		{
			float locationInternalUnit = hole.X(LengthMeasurementUnit.FOOT);
			holeDimensionExceededEffectiveDiameter = false;

			float maximumShear;
			float loadDurationFactor;
			double shearCapacity;
			LoadCombinationIdentifier identifier = null;
			if (identifiers.ShearAtHoleLocations.ContainsKey(hole))
			{
				identifier = identifiers.ShearAtHoleLocations[hole];
				AnalysisSolution loadCombination = assembler.GetLoadCombination(identifier, weightRatio, spacingRatio);

				maximumShear = Math.Abs(loadCombination.Shear.Y(locationInternalUnit));
				loadDurationFactor = loadDurationFactors.GetLoadDurationFactor(identifier, wfDead, false);
				shearCapacity = designStandard.GetShearCapacity(product, loadDurationFactor, loadCombination, hole);
			}
			else
			{
				maximumShear = 0f;
				shearCapacity = float.MaxValue;
				loadDurationFactor = 1.0f;

				var resultList = designStandard.CombinationsUsedForUltimateLimitChecks(assembler);
				foreach (LoadingResult<LoadCombinationIdentifier, AnalysisSolution> loadingResult in resultList)
				{
					float localShear = Math.Abs(loadingResult.LoadObject.Shear.Y(locationInternalUnit));
					float localLoadDurationFactor = loadDurationFactors.GetLoadDurationFactor(loadingResult.LoadIdentifier, wfDead, false);
					double localShearCapacity = designStandard.GetShearCapacity(product, localLoadDurationFactor, loadingResult.LoadObject, hole);

					// The starting ratio of 0/MaxValue is 0, so a combination needs nonzero shear
					// to be chosen; if none has any, the shear result is left out.
					if ((localShear / localShearCapacity) > (maximumShear / shearCapacity))
					{
						maximumShear = localShear;
						loadDurationFactor = localLoadDurationFactor;
						shearCapacity = localShearCapacity;
						identifier = loadingResult.LoadIdentifier;
					}
				}

				if (identifier != null)
				{
					identifiers.ShearAtHoleLocations.Add(hole, identifier);
				}
			}

			LoadCombinationIdentifier identifierMoment = null;
			float maximumMoment;
			double momentCapacity;
			float loadDurationFactor2;
			if (identifiers.MomentAtHoleLocations.ContainsKey(hole))
			{
				identifierMoment = identifiers.MomentAtHoleLocations[hole];
				AnalysisSolution loadCombination = assembler.GetLoadCombination(identifierMoment, weightRatio, spacingRatio);

				float momentTemp = loadCombination.Moment.Y(locationInternalUnit);
				maximumMoment = Math.Abs(momentTemp);
				loadDurationFactor2 = loadDurationFactors.GetLoadDurationFactor(identifierMoment, wfDead, false);

				// A negative moment at the hole is passed to the capacity lookup as bottom in
				// tension.
				bool bottomInTension = momentTemp < 0;
				momentCapacity = designStandard.GetMomentCapacity(product, bottomInTension, loadDurationFactor2, loadCombination, hole, out bool mockUsedInResult, out double mockValueDueToInterpolation);
			}
			else
			{
				maximumMoment = 0f;
				momentCapacity = float.MaxValue;
				loadDurationFactor2 = 1.0f;
				var resultList = designStandard.CombinationsUsedForUltimateLimitChecks(assembler);
				foreach (LoadingResult<LoadCombinationIdentifier, AnalysisSolution> loadingResult in resultList)
				{
					float localMoment = loadingResult.LoadObject.Moment.Y(locationInternalUnit);
					float localAbsMoment = Math.Abs(localMoment);
					float localLoadDurationFactor = loadDurationFactors.GetLoadDurationFactor(loadingResult.LoadIdentifier, wfDead, false);
					bool localBottomInTension = localMoment < 0;
					double localMomentCapacity = designStandard.GetMomentCapacity(product, localBottomInTension, localLoadDurationFactor, loadingResult.LoadObject, hole, out bool mockUsedInResult, out double mockValueDueToInterpolation);

					if ((localAbsMoment / localMomentCapacity) > (maximumMoment / momentCapacity))
					{
						maximumMoment = localAbsMoment;
						loadDurationFactor2 = localLoadDurationFactor;
						momentCapacity = localMomentCapacity;
						identifierMoment = loadingResult.LoadIdentifier;
					}
				}

				if (identifierMoment != null)
				{
					identifiers.MomentAtHoleLocations.Add(hole, identifierMoment);
				}
			}

			// An I-joist hole over the allowed length forces the reported shear capacity to 1, so
			// any shear above 1 exceeds it, and sets the out flag.
			if (HoleDimensionExceededMaxLength(hole, product))
			{
				shearCapacity = 1;
				holeDimensionExceededEffectiveDiameter = true;
			}

			Shear shear = identifier != null ? Shear.NewInstance((float)shearCapacity, maximumShear, ForceMeasurementUnit.POUND, identifier, loadDurationFactor, locationInternalUnit, LengthMeasurementUnit.FOOT) : null;
			Moment moment = identifierMoment != null ? Moment.NewInstance((float)momentCapacity, maximumMoment, MomentMeasurementUnit.FOOTPOUND, identifierMoment, loadDurationFactor2, locationInternalUnit, LengthMeasurementUnit.FOOT) : null;

			if (shear == null && moment == null)
			{
				return null;
			}

			return HoleSolution.NewInstance(shear, moment);
		}

		/// <summary>
		/// Only I-joists can exceed the limit. The limit is the material depth less twice the sum
		/// of the flange depth and 1/8 in: a depth of 11.875 in with 1.5 in flanges gives 11.875 -
		/// 2*1.625 = 8.625 in. The hole fails when EffectiveHoleDiameter_MaxPercentOfLongSide is
		/// above the limit or within the distance tolerance of it.
		/// </summary>
		private static bool HoleDimensionExceededMaxLength(IHole hole, ProductProperties product)
		{
			IMaterialInfo defaultMaterial = product.Product.MaterialDetails;
			if (!(defaultMaterial is IJoistEwpInfo))
			{
				return false;
			}

			var flangeDepth = ((IJoistEwpInfo)defaultMaterial).FlangeDepth(LengthMeasurementUnit.FOOT);
			var effectiveWebDepth = defaultMaterial.MaterialDepth(LengthMeasurementUnit.FOOT);

			const float OneEightWebClearance = (1.0f / 12.0f) / 8.0f;
			float maxHoleLength = effectiveWebDepth - (2 * (flangeDepth + OneEightWebClearance));

			var longSidePercent = HoleDesignUtility.EffectiveHoleDiameter_MaxPercentOfLongSide(hole);
			if (longSidePercent > maxHoleLength - FragmentUtility.ToleranceDistance_Feet)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Stiffeners at reactions are added first, then those at concentrated loads, both into one
		/// list in that order.
		/// </summary>
		private static List<WebStiffener> CreateWebStiffeners(ProductProperties materialProperties, DesignStandard designStandard, LoadCombinationAssembler<AnalysisSolution> assembler, IList<ISupport> sortedSupports, ControllingLoadCombinations identifiers, IList<OrientedConcentratedLoad> worstCombinedLoads, IList<ReactionForce> maxReactions, float horiztonalLength, float cosSlope, SupportSolutionUtility supportSolutionUtility)
		{
			var webStiffeners = new List<WebStiffener>();

			CreateWebStiffenersAtCriticalReactions(webStiffeners, sortedSupports, materialProperties, maxReactions, horiztonalLength, cosSlope, supportSolutionUtility, identifiers);
			CreateWebStiffenersAtCriticalLoads(webStiffeners, materialProperties, worstCombinedLoads);

			return webStiffeners;
		}

		/// <summary>
		/// Collects the concentrated loads not over a support, sorts their distinct locations, and
		/// lets the proximity utility combine the worst loads within the tolerance times the slope
		/// cosine, in the Normal direction.
		/// </summary>
		private static IList<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> GetCombinedConcentratedLoadsForWebStiffeners(ILoadingContainer loads, DesignStandard designStandard, ILoadCombinationDefinitionsProvider provider, float cosSlope, IEnumerable<ISupport> supports, IEnumerable<ISupport> passThruSupports)
		{
			MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad> concentratedMap;
			List<float> concentratedLocations;
			GetConcentratedLoadsForWebstiffeners(loads, cosSlope, supports, passThruSupports, out concentratedMap, out concentratedLocations);
			concentratedLocations.Sort();

			var webStiffenerProximityLoadAdditionUtility = new WebStiffenerProximityLoadAdditionUtility(concentratedMap, concentratedLocations);
			return webStiffenerProximityLoadAdditionUtility.CombineWorstLoadsWithinDistance(CombineConcentratedLoadTolerance * cosSlope, designStandard, provider, cosSlope, LoadApplicationDirection.Normal);
		}

		/// <summary>
		/// Each load is turned into a fragment identifier, a location and a normal force, and loads
		/// over a support are skipped. A location closer than the distance tolerance times the
		/// cosine to one already kept is not added again, but its load is still mapped.
		/// </summary>
		private static void GetConcentratedLoadsForWebstiffeners(ILoadingContainer loads, float cosSlope, IEnumerable<ISupport> supports, IEnumerable<ISupport> passThruSupports, out MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad> concentratedMap, out List<float> concentratedLocations)
		{
			concentratedMap = new MultiMap<LoadFragmentIdentifier, OrientedConcentratedLoad>(new LoadFragmentIdentifierComparer());
			concentratedLocations = new List<float>();

			foreach (IConcentratedLoad load in loads.GetConcentratedLoads())
			{
				LoadFragmentIdentifier identifier;
				float location;
				float force;
				ProximityLoadAdditionUtility.IdentifyConcentratedLoad(load, cosSlope, LoadApplicationDirection.Normal, out identifier, out location, out force);

				var supportFeedingLoad = MemberDesignUtilities.FindSupportUnderLocation(location, supports);
				if (supportFeedingLoad == null)
				{
					var concentratedLoad = new OrientedConcentratedLoad(location, force, LoadApplicationDirection.Normal, load.Source, load.SourceID, load.LoadSourceType);

					concentratedMap.Add(identifier, concentratedLoad);
					if (!concentratedLocations.Any(x => Math.Abs(concentratedLoad.Location - x) < (FragmentUtility.ToleranceDistance_Feet * cosSlope)))
					{
						concentratedLocations.Add(concentratedLoad.Location);
					}
				}
			}
		}

		/// <summary>
		/// Adds a stiffener at each maximum reaction over a support whose vertical magnitude
		/// exceeds the product's critical reaction for that bearing length, scaled by the duration
		/// factor. Reactions within the minimum cantilever length of either end use the End
		/// location; the others use Intermediate.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1507:UseNamedArgumentsForReadabilityInCalls", Justification = "Not clearer.")]
		private static void CreateWebStiffenersAtCriticalReactions(IList<WebStiffener> webStiffeners, IList<ISupport> sortedSupports, ProductProperties materialProperties, IList<ReactionForce> maxReactions, float horizontalLength, float cosSlope, SupportSolutionUtility supportSolutionUtility, ControllingLoadCombinations identifiers)
		{
			var tolerance = FragmentUtility.ToleranceMinimumCantileverLength_Feet * cosSlope;
			foreach (var reaction in maxReactions)
			{
				var reactionLocation = reaction.Location * cosSlope;

				// A reaction is considered cantilever if it is consider-ably small relative to the length of the member
				var isCantileverReaction = (reactionLocation < tolerance) || ((horizontalLength - reactionLocation) < tolerance);

				var supportAtReaction = MemberDesignUtilities.FindSupportUnderLocation(reactionLocation, sortedSupports);

				if (supportAtReaction != null)
				{
					double wfDurationFactor = 1.0;
					MemberDesignUtilities.LoadCombinationIdentifierPair identifiersAtReaction = null;
					// Stored reaction identifiers are matched by location within tolerance. The
					// positive or negative identifier is picked by the sign of the normal
					// reaction, and a missing one leaves the factor at 1.0. If no location matches
					// at all, an exception is thrown.
					foreach (var location in identifiers.MaximumReactionAtLocations)
					{
						if (Math.Abs(location.Key - reactionLocation) < FragmentUtility.ToleranceDistance_Feet)
						{
							identifiersAtReaction = location.Value;
							if (identifiersAtReaction != null)
							{
								LoadCombinationIdentifier wfDurationIdentifier = reaction.MagnitudeNormal > 0 ? identifiersAtReaction.PositiveIdentifier : identifiersAtReaction.NegativeIdentifier;
								float wfDead = supportSolutionUtility.WfDead;
								if (wfDurationIdentifier == null)
								{
									break;
								}

								wfDurationFactor = supportSolutionUtility.LoadDurationFactors.GetLoadDurationFactor(wfDurationIdentifier, wfDead, false);
								break;
							}
						}
					}

					if (identifiersAtReaction == null)
					{
						throw new ArgumentNullException("LoadCombinationIdentifierPair is not found");
					}

					var bearingLength = supportAtReaction.End(LengthMeasurementUnit.FOOT) - supportAtReaction.Start(LengthMeasurementUnit.FOOT);
					var supportLocation = isCantileverReaction ? SupportLocation.End : SupportLocation.Intermediate;

					// For example, a factor of 1.15 with a critical reaction of 1500 gives a
					// threshold of 1725, so an 1800 reaction gets a stiffener.
					if (Math.Abs(reaction.MagnitudeVertical) > wfDurationFactor * materialProperties.WebStiffenerCriticalReaction(bearingLength, supportLocation))
					{
						webStiffeners.Add(WebStiffener.NewInstance("Critical Reaction Web Stiffener", reactionLocation, LengthMeasurementUnit.FOOT));
					}
				}
			}
		}

		/// <summary>
		/// The test uses &gt;=, so a load equal to the critical load gets a stiffener, whereas a
		/// reaction must exceed its threshold.
		/// </summary>
		private static void CreateWebStiffenersAtCriticalLoads(List<WebStiffener> webStiffeners, ProductProperties materialProperties, IList<OrientedConcentratedLoad> worstCombinedLoads)
		{
			foreach (var load in worstCombinedLoads)
			{
				if (Math.Abs(load.Force) >= materialProperties.WebStiffenerCriticalLoad)
				{
					webStiffeners.Add(WebStiffener.NewInstance("Critical Load Web Stiffener", load.Location, LengthMeasurementUnit.FOOT));
				}
			}
		}

		/// <summary>
		/// Scans every segment of the diagram with FindLocalMaximum. A diagram with no equations
		/// leaves the minimum at +infinity and the maximum at -infinity, with both locations at 0.
		/// </summary>
		private static void FindMaximumAndMinimum(Diagram<Polynomial> diagram, out float minimum, out float minimumLocation, out float maximum, out float maximumLocation)
		{
			minimum = float.PositiveInfinity;
			minimumLocation = 0f;
			maximum = float.NegativeInfinity;
			maximumLocation = 0f;
			for (int dl = 0; dl < diagram.NumberOfEquations; dl++)
			{
				float beginningLocation = diagram.GetEquationStartLocation(dl);
				float endingLocation = diagram.GetEquationEndLocation(dl);
				float localMinimum;
				float localMinLocation;
				float localMaximum;
				float localMaxLocation;
				AnalysisResultInspection.FindLocalMaximum(diagram.GetEquation(dl), beginningLocation, endingLocation, out localMinimum, minLocation: out localMinLocation, out localMaximum, maxLocation: out localMaxLocation);
				if (localMaximum > maximum)
				{
					maximum = localMaximum;
					maximumLocation = localMaxLocation;
				}

				if (localMinimum < minimum)
				{
					minimum = localMinimum;
					minimumLocation = localMinLocation;
				}
			}
		}

		/// <summary>
		/// Note flags from one deflection check: whether a cantilever case was dropped as within
		/// limits, and whether the cantilever case is the overall worst.
		/// </summary>
		private class CantilieverNoteInformation
		{
			private readonly bool noteDesired;
			private readonly bool cantileverIsWorstCase;

			public bool NoteDesired { get { return noteDesired; } }
			public bool CantileverIsWorstCase { get { return cantileverIsWorstCase; } }

			public CantilieverNoteInformation(bool noteWanted, bool cantileverWorse)
			{
				noteDesired = noteWanted;
				cantileverIsWorstCase = cantileverWorse;
			}
		}

		/// <summary>
		/// Chooses the cases a deflection run reports. In a scan, Total and Positive take the
		/// all-support cases and Negative takes the cases against the supports not fully removed.
		/// </summary>
		private enum DeflectionType
		{
			Total,
			Positive,
			Negative
		}
	}
}
