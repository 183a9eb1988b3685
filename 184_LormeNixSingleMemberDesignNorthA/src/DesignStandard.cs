using System;
using System.Collections.Generic;
using Lormenix.Design;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Units;
using Lormenix.Design.Resources;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.LoadingDefinitions;
using LormeNix.Analysis;
using LormeNix.Structure.SingleMemberDesign;
using LormeNix.Support;
using LormeNix.DisplayProperties;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    /// <summary>
    /// Provides the a design standard used by the design engine.
    /// </summary>
    internal abstract class DesignStandard
    {
        #region Constants

        /// <summary>
        /// The default Slenderness Ratio Exceeded Note
        /// </summary>
        private static Note slendernessRatioExceeded;

        #endregion Constants

        #region Methods

        /// <summary>
        /// Calculates the governing shear solution for a given Product given an analysis solution fragment.
        /// </summary>
        /// <param name="properties">The Product that is the basis for the shear capacity.</param>
        /// <param name="ldf">The load duration factor to apply to the capacity.</param>
        /// <param name="combination">The analysis solution that we are trying to develop a solution for.</param>
        /// <returns>The shear capacity solution.</returns>
        internal abstract double GetShearCapacity(ProductProperties properties, float ldf, AnalysisSolution combination);

        /// <summary>
        /// Calculates the governing shear solution for a given Product given an analysis solution fragment and an adjacent hole.
        /// </summary>
        /// <param name="properties">The Product that is the basis for the shear capacity.</param>
        /// <param name="ldf">The load duration factor to apply to the capacity.</param>
        /// <param name="combination">The analysis solution that we are trying to develop a solution for.</param>
        /// <param name="hole">The hole to consider over which to check right adjacent shear.</param>
        /// <returns>The shear capacity solution.</returns>
        internal abstract double GetShearCapacity(ProductProperties properties, float ldf, AnalysisSolution combination, IHole hole);

        /// <summary>
        /// Calculates the governing moment solution for a given Product given an analysis solution fragment.
        /// </summary>
        /// <param name="properties">The Product for which the moment capacity is considered.</param>
        /// <param name="inTensionAtTop">Identifies whether the figure is in tension at the top.</param>
        /// <param name="ldf">The load duration factor to apply to the capacity.</param>
        /// <param name="combination">The analysis solution that we are trying to develop a solution for.</param>
        /// <returns>The moment capacity in foot-pounds.</returns>
        internal abstract double GetMomentCapacity(ProductProperties properties, bool inTensionAtTop, float ldf, AnalysisSolution combination, out bool slendernessExceeded, out double factor);

        /// <summary>
        /// Calculates the governing moment solution for a given Product given an analysis solution fragment and an adjacent hole.
        /// </summary>
        /// <param name="properties">The Product for which the moment capacity is considered.</param>
        /// <param name="inTensionAtTop">Identifies whether the figure is in tension at the top.</param>
        /// <param name="ldf">The load duration factor to apply to the capacity.</param>
        /// <param name="combination">The analysis solution that we are trying to develop a solution for.</param>
        /// <param name="hole">The hole to consider over which to check right adjacent moment.</param>
        /// <returns>The moment capacity in foot-pounds.</returns>
        internal abstract double GetMomentCapacity(ProductProperties properties, bool inTensionAtTop, float ldf, AnalysisSolution combination, IHole hole, out bool slendernessExceeded, out double factor);

        /// <summary>
        /// Returns capacity of a dimensional lumber or a glulam.
        /// </summary>
        /// <param name="properties">The Product for which the concentrated load capacity is considered.</param>
        /// <returns>The capacity.</returns>
        protected abstract double GetDimensionalAndGlulamConcentratedLoadCapacity(ProductProperties properties);

        /// <summary>
        /// Returns capacity of a dimensional lumber or a glulam.
        /// </summary>
        /// <param name="properties">The Product for which the uniform load capacity is considered.</param>
        /// <returns>The capacity.</returns>
        protected abstract double GetDimensionalAndGlulamDistributedLoadCapacity(ProductProperties properties);

        /// <summary>
        /// Returns the ldf and total load for side loads grouped by load combination.
        /// </summary>
        /// <param name="analysisSolutionFragments">The <see cref="LormeNix.Analysis.AnalysisSolution"/> fragments.</param>
        /// <param name="slope">The slope.</param>
        /// <param name="roofJoistMovingLoadCA">Use the California roof joist criteria for moving loads.</param>
        /// <returns>The <see cref="LoadDurationFactorsBuilder"/>.</returns>
        internal abstract LoadDurationFactorsBuilder GetLoadDurationFactorsBuilder(IEnumerable<LoadingResult<LoadFragmentIdentifier, AnalysisSolution>> analysisSolutionFragments, float slope, bool roofJoistMovingLoadCA);

        /// <summary>
        /// Property method used for optional deflections
        /// </summary>
        internal abstract bool ConsiderPermanentDeflection { get; }

        /// <summary>
        /// Property method used for optional deflections
        /// </summary>
        internal abstract bool ConsiderElasticDeflection { get; }

        /// <summary>
        /// Returns the combinations to be used for serviceability checks
        /// </summary>
        /// <typeparam name="TLoadObject">Specifies loading type</typeparam>
        /// <param name="assembler">The assembler whose fragments we want to consider.</param>
        /// <returns>The combinations used for serviceability checks</returns>
        internal abstract IEnumerable<LoadingResult<LoadCombinationIdentifier, TLoadObject>> CombinationsUsedForServicabilityChecks<TLoadObject>
            (LoadCombinationAssembler<TLoadObject> assembler);

        /// <summary>
        /// Returns the combinations to be used for ultimate limit checks
        /// </summary>
        /// <typeparam name="TLoadObject">Specifies loading type</typeparam>
        /// <param name="assembler">The assembler whose fragments we want to consider.</param>
        /// <returns>The combinations used for ultimate limit checks</returns>
        internal abstract IEnumerable<LoadingResult<LoadCombinationIdentifier, TLoadObject>> CombinationsUsedForUltimateLimitChecks<TLoadObject>
            (LoadCombinationAssembler<TLoadObject> assembler);

        /// <summary>
        /// Calculates the lateral stability factor for the appropriate design standard.
        /// </summary>
        /// <param name="properties">The product</param>
        /// <param name="ldf">The ldf applied. </param>
        /// <param name="inTensionAtTop">indicates whether tension exists at top of member.</param>
        /// <param name="slendernessExceeded">out parameter indicating whether the slenderness was exceeded </param>
        /// <returns>The lateral stability factor (Cl)</returns>
        protected abstract double CalculateNonJoistLateralStabilityFactor(ProductProperties properties, double ldf, bool inTensionAtTop, out bool slendernessExceeded);

        /// <summary>
        /// Property method used for truss design special case
        /// </summary>
        internal abstract bool ConsiderCvcCheck { get; }

        /// <summary>
        /// Designs member - truss design special case
        /// </summary>
        internal abstract float CvcRatioCalculation(ProductProperties properties, bool isCSA086_14, out float controlledSpan);

        /// <summary>
        /// Supported or supporting support capacity
        /// </summary>
        internal abstract SpanningSupportCapacityAndRequiredBearingLengthResults SpanningSupportCapacityAndRequiredBearingLength(
            ProductProperties productProperties, QPrimeConsiderations qPrimeConsiderations, 
            bool isHangerCondition, bool isEndSupport, float nodeLocation, 
            float reactionForceY, float horizontalLength, float cosSlope, 
            float supportStrength, LoadCombinationIdentifier reactionIdentifier, 
            float supportLength, float Lmax, ISupportedConnection supportedConnection, 
            IList<Note> notes, IList<LoadingResult<LoadCombinationIdentifier, OrientedConcentratedLoad>> concentratedLoads, 
            IEnumerable<ISupportedConnection> supportedWallConnections, Dictionary<LoadCombinationIdentifier, float> defaultProductLdfMap, 
            List<IReactionFragment> frags, bool designOnSupporting, LoadDurationFactors loadDurationFactors, 
            float deadQpR, float altReactionForceY, LoadCombinationIdentifier altReactionIdentifier, 
            out string supportNote, out bool secondaryBearingWall, 
            out float qRRatio, out float qPrimeRRatio, out float qPrimeR, out bool showAdjustedLengthNote, out ISupportSolutionDesignBaseParams designParams);

        /// <summary>
        /// Spanning support strength check - concept proof
        /// </summary>
        internal abstract bool SpanningSupporterStrengthCheck(float supportStrengthForce, float designForce, IList<Note> notes);

        /// <summary>
        /// True if concentrated load solutions are generated for loads that occur over supports.
        /// </summary>
        internal abstract bool ConsiderConcentratedLoadsOverSupports { get; }

        /// <summary>
        /// True if concentrated load solutions are generated for loads that occur within a support.
        /// </summary>
        internal abstract bool ConsiderConcentratedLoadsAppliedWithinMemberDepth { get; }

        /// <summary>
        /// Create plyToPly solution
        /// </summary>
        internal abstract ConnectionResults CreatePlyToPlySolution(
            float maximumSideLoadDifference, ProductProperties productProperties, 
            IHorizontalMemberPayload payload, IFastener fastener);

        /// <summary>
        /// Get ply -to- ply fastener capacity
        /// </summary>
        internal abstract double GetPlyToPlyFastenerCapacity(IFastener fastener, ProductProperties productProperties, IHorizontalMemberPayload payload, ForceMeasurementUnit forceUnits);

        /// <summary>
        /// The axial load duration factors builder
        /// </summary>
        internal abstract LoadDurationFactorsBuilder GetAxialLoadDurationFactorsBuilder(
            IEnumerable<LoadingResult<LoadFragmentIdentifier, List<AxialLoad>>> axialLoadFragments);

        /// <summary>
        /// Return the axial load capacity
        /// </summary>
        internal abstract double AxialLoadCapacity(ProductProperties productProperties, double length, 
            Dictionary<LoadCombinationIdentifier, float> defaultProductLdfMap, 
            LoadingResult<LoadCombinationIdentifier, AxialLoad> criticalAxialResult, double bearingArea, IList<Note> notes);

        /// <summary>
        /// Slenderness Ratio
        /// </summary>
        internal abstract double SlendernessRatio(ProductProperties productProperties, double length);

        /// <summary>
        /// Support Capacity.
        /// </summary>
        internal abstract double CapacityForSupportUnderVerticalMember(ISupport support, ProductProperties props, double bearingArea, double ldf, IList<Note> traceNotes);

        /// <summary>
        /// Gets the concentrated load capacity.
        /// </summary>
        /// <param name="properties">The Product for which the concentrated load capacity is considered.</param>
        /// <returns>The capacity.</returns>
        internal double GetConcentratedLoadCapacity(ProductProperties properties)
        {
            // Sawn lumber and glulam take their capacity from the standard's own rule; every other
            // product uses the value stored on its properties.
            if (properties.Product.MaterialDetails is IDimensionalLumberInfo || properties.IsGlulam)
            {
                return this.GetDimensionalAndGlulamConcentratedLoadCapacity(properties);
            }

            // NaN or zero both mean the product sets no limit, so the check can never govern; a
            // stored 0.0 is never read as zero capacity.
            if (double.IsNaN(properties.ConcentratedLoadCapacity) || properties.ConcentratedLoadCapacity == 0.0)
            {
                // double.MaxValue lets any ratio or comparison against this capacity come out as
                // passing rather than dividing by zero.
                return double.MaxValue;
            }
            else
            {
                return properties.ConcentratedLoadCapacity;
            }
        }

        /// <summary>
        /// Gets the uniform load capacity.
        /// </summary>
        /// <param name="properties">The Product for which the uniform load capacity is considered.</param>
        /// <returns>The capacity.</returns>
        internal double GetDistributedLoadCapacity(ProductProperties properties)
        {
            // As for concentrated loads, sawn lumber and glulam are sent to the standard's own
            // rule and other products use their stored uniform capacity.
            if (properties.Product.MaterialDetails is IDimensionalLumberInfo || properties.IsGlulam)
            {
                return this.GetDimensionalAndGlulamDistributedLoadCapacity(properties);
            }

            // A NaN or zero uniform capacity is read as having no limit rather than no strength.
            if (double.IsNaN(properties.UniformLoadCapacity) || properties.UniformLoadCapacity == 0.0)
            {
                return double.MaxValue;
            }
            else
            {
                return properties.UniformLoadCapacity;
            }
        }

        /// <summary>
        /// Calculates the lateral stability factor for the appropriate design standard.
        /// </summary>
        /// <param name="properties">The product</param>
        /// <param name="memberType">Type of member</param>
        /// <param name="ldf">The ldf applied.</param>
        /// <param name="inTensionAtTop">indicates whether tension exists at top of member.</param>
        /// <param name="slendernessExceeded">out parameter indicating whether the slenderness was exceeded </param>
        /// <returns>The lateral stability factor (Cl)</returns>
        internal double CalculateLateralStabilityFactor(ProductProperties properties,
            DesignEngineMemberType memberType, double ldf, bool inTensionAtTop, out bool slendernessExceeded)
        {
            // Set before any early return, so that columns, bearing walls and joists always report
            // that slenderness was not exceeded.
            slendernessExceeded = false;

            // Columns and bearing walls are not checked for lateral buckling here, so the factor
            // of 1.0 leaves their bending capacity unreduced.
            if (memberType == DesignEngineMemberType.Column || memberType == DesignEngineMemberType.BearingWall)
            {
                return 1.0;
            }

            if (properties.Product.MaterialDetails is IJoistEwpInfo)
            {
                // Cl is not applied to TJIs
                return 1.0;
            }

            // Only members that are neither columns, bearing walls nor engineered joists reach the
            // standard's own lateral stability calculation.
            var cl = this.CalculateNonJoistLateralStabilityFactor(properties, ldf, inTensionAtTop, out slendernessExceeded);

            // A factor at or below zero is clamped to a tiny positive value, so capacities scaled
            // by it come out close to zero but never zero or negative, and later divisions stay
            // finite.
            if (cl <= 0.0)
            {
                // set to small value, which will make later calcs produce value close to zero, but
                // not 0.0
                cl = 0.000001;
            }

            return cl;
        }

        /// <summary>
        /// Gets the Slenderness Ratio Exceeded Note
        /// </summary>
        internal static Note SlendernessRatioExceededNote
        {
            get
            {
                // The note is built lazily and then shared by every caller; the check is not
                // locked, so two threads on first use may each build one, and the last one written
                // is kept.
                if (slendernessRatioExceeded == null)
                {
                    slendernessRatioExceeded = Note.NewInstance(
                        Strings.Text(MemberDesignStrings.LblSlendernessRatioWasExceeded),
                        true,
                        true,
                        DesignNoteMessageType.Info);
                }

                return slendernessRatioExceeded;
            }
        }

        /// <summary>
        /// Returns the total normal load at the location of the support.
        /// </summary>
        /// <param name="nodeSolutions">The <see cref="AnalysisNodeSolution" /> objects at a given support.</param>
        /// <returns>The total normal load at the location of the support.</returns>
        internal static float CalculateTotalNormalLoad(IEnumerable<AnalysisNodeSolution> nodeSolutions)
        {
            // With no node solutions the result is zero.
            float normalLoad = 0;

            foreach (AnalysisNodeSolution nodeSolution in nodeSolutions)
            {
                // Forces are summed with their signs before the absolute value is taken, so
                // opposing node forces cancel out; for example 300 and -100 give 200, not 400.
                normalLoad += nodeSolution.ForceNormal;
            }

            return Math.Abs(normalLoad);
        }

        /// <summary>
        /// Returns the total normal load at the location of each support.
        /// </summary>
        /// <param name="supportedConnections">The <see cref="ISupport" /> objects being considered.</param>
        /// <param name="concentratedLoads">The concentrated loads.</param>
        /// <param name="memberDepth">The memberDepth.</param>
        /// <returns>The total normal load at the location of the support.</returns>
        internal static Dictionary<float, float> CalculateTotalDeadLoadQPrimeR(IEnumerable<ISupport> supportedConnections, IEnumerable<IConcentratedLoad> concentratedLoads,
            float memberDepth)
        {
            Dictionary<float, float> totalDeadLoadQPrimeRAtLocation = new Dictionary<float, float>();

            foreach(var supportedConnection in supportedConnections)
            {
                var totalDeadLoad = 0.0f;
                // The key is the support midpoint in feet; for example a support from 2.0 to 2.5
                // ft gives 2.25 ft.
                var supportLocation = Math.Abs((supportedConnection.End(LengthMeasurementUnit.Feet) + supportedConnection.Start(LengthMeasurementUnit.Feet)) / 2);

                foreach (IConcentratedLoad concentratedLoad in concentratedLoads)
                {
                    var loadStart = concentratedLoad.Location(LengthMeasurementUnit.Feet);
                    // A dead concentrated load counts when it lies within memberDepth of the
                    // midpoint on either side, widened by the fragment tolerance. memberDepth is
                    // compared directly with foot values, so it must be given in feet.
                    if (supportLocation - memberDepth <= loadStart + FragmentUtility.ToleranceDistance_Feet && loadStart - FragmentUtility.ToleranceDistance_Feet <= supportLocation + memberDepth 
                        && concentratedLoad.LoadType == LoadType.Dead)
                    {
                        // One load can fall inside the windows of two supports that lie close
                        // together, and it is then added to each of them.
                        totalDeadLoad += concentratedLoad.Magnitude(ForceMeasurementUnit.Pound);
                    }
                }
                // Dictionary.Add throws if two supports share the same midpoint, so midpoints must
                // be unique.
                totalDeadLoadQPrimeRAtLocation.Add(supportLocation, Math.Abs(totalDeadLoad));
            }

            return totalDeadLoadQPrimeRAtLocation;
        }

        /// <summary>
        /// Returns the total axial load at the location of a point load result.
        /// </summary>
        /// <param name="axialLoads">The <see cref="AxialLoad" /> objects.</param>
        /// <returns>The total normal load at the location.</returns>
        internal static float CalculateTotalAxialLoad(IEnumerable<AxialLoad> axialLoads)
        {
            float axialLoad = 0;

            // A null list gives zero. Unlike the normal load total, the sign of the sum is kept.
            if (axialLoads != null)
            {
                foreach (AxialLoad forceAxial in axialLoads)
                {
                    axialLoad += forceAxial.Force;
                }
            }

            return axialLoad;
        }

        /// <summary>
        /// Calculates the number of fastener rows.
        /// </summary>
        /// <param name="memberDepth">The memberDepth.</param>
        /// <returns>The number of fastener rows.</returns>
        internal static int NumberRowsFasteners(double memberDepth)
        {
            // Depths at or below 1 still get two rows, which is more than the formula would give
            // for them.
            if (memberDepth <= 1)
            {
                return 2;
            }

            // One row, plus one more for each full 0.5 of depth after a small allowance is
            // subtracted; for example a depth of 1.5 gives 1 + (int)(1.4896 / 0.5) = 1 + 2 = 3
            // rows.
            return 1 + (int)((memberDepth - 0.010416666977107525) / (0.5));
        }

        #endregion Methods
    }
}
