/*
 * Solves a single sloped member on its supports as a continuous beam by the stiffness method,
 * giving node reactions, moments and displacements for each load fragment. PerformFullAnalysis
 * first looks for supports with more than one default node. If there are any, it solves on an
 * analog that uses only each support's end nodes and combines those reactions into load
 * combinations. When no uplift falls at a long support's ends, the analysis runs on that analog
 * and those supports are returned as pass-through; otherwise the analog is rebuilt with every
 * support node. Each solve assembles 4x4 beam element matrices into banded storage, factors the
 * storage with ReductionOfMatrix, solves with CalculateUnknownDisplacement and turns element end
 * forces minus equivalent nodal loads into reactions. For snow and live fragments, supports with
 * large negative reactions can be dropped and the solve repeated, while the caller's
 * ReactionFragment list collects the positive reactions at each node.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LormeNix.Support;
using LormeNix.LoadingDefinitions;
using LormeNix.Utilities;
using LormeNix.Analysis;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Xml;
using Lormenix.Design.Utilities;
using Lormenix.Design;

namespace LormeNix.Structure.SingleMemberAnalysis
{
	/// <summary>
	/// Has no fields, so every result comes only from the arguments and from the lists and
	/// parameter objects the caller passes in, which some methods add to or set flags on.
	/// </summary>
	public sealed class AnalysisEngine : IMemberAnalysisEngine
	{

        #region IMemberAnalysisEngine Members

        IEnumerable<LoadingResult<LoadType, AnalysisNodeSolution>> IMemberAnalysisEngine.CalculateReactions(float length, float slope, IEnumerable<ISupport> supports, ILoadingContainer loads, double ei, double ea)
        {
            // Yields an empty sequence: reactions are only produced through PerformFullAnalysis.
            yield break;
        }

        IEnumerable<LoadingResult<LoadFragmentIdentifier, AnalysisSolution>> IMemberAnalysisEngine.PerformFullAnalysis(float length, float slope, IEnumerable<ISupport> supports, ILoadingContainer loads, double ei, double ea, out IEnumerable<ISupport> passThruLoadingSupports, DesignStandardAnalysisParameters designParameters, out List<IReactionFragment> reactionFragments)
        {
            // Created empty here and filled by CalculateAnalysisFragments, one ReactionFragment
            // per analog node, whichever branch below runs.
            reactionFragments = new List<IReactionFragment>();

            MemberAnalog analog;
            // A support counts as long when it has more than one default node; with none of them,
            // the code skips straight to the analog that includes every node.
            if (this.ContainsLongSupport(supports))
            {
                // Full blown bending analysis
                analog = CreateMemberAnalog(length, slope, supports, false);

                // This first solve uses an analog built from only the first and last node of each
                // support, and it only collects per-fragment reactions for the uplift check below.
                var initialFragments = this.CalculateReactionFragments(analog, loads, ea, ei, reactionFragments, designParameters.ApplyOfficeSafeLoading, designParameters.IsRoof, supports, designParameters.Holes);

                // determine load combinations
                var provider = AnalysisSettings.HybridLoadCombinationProvider;
                // The builder and provider turn the per-fragment node solutions into one
                // node-solution set per load combination, so uplift is judged on combined loading
                // rather than on single fragments.
                ILoadObjectBuilder <IEnumerable<AnalysisNodeSolution>> builder = new AnalysisNodeSolutionBuilder();
                IEnumerable<LoadingResult<LoadCombinationIdentifier, IEnumerable<AnalysisNodeSolution>>> combinationReactions =
                    new LoadCombinationAssembler<IEnumerable<AnalysisNodeSolution>>(initialFragments, provider, builder, designParameters.IsRoof, false).GetLoadCombinations();

                // When this returns false it has also set passThruLoadingSupports to the long
                // supports, and the end-node analog is reused for the full analysis.
                if (!DoLongSupportReactionsContainUplift(supports, combinationReactions, out passThruLoadingSupports))
                {
                    // No uplifts on intermediate supports, just perform the analysis
                    return this.CalculateAnalysisFragments(analog, loads, ea, ei, reactionFragments, designParameters, supports);
                }
            }
            else
            {
                // With no long support there is nothing to pass through, and the analog below
                // gives the same nodes as the end-node analog.
                passThruLoadingSupports = null;
            }

            // Reached either without long supports or after uplift was found; here each long
            // support adds all of its default nodes, so its interior is modelled as well.
            analog = CreateMemberAnalog(length, slope, supports, true);
            return this.CalculateAnalysisFragments(analog, loads, ea, ei, reactionFragments, designParameters, supports);
        }

        #endregion 


		#region Methods

		/// <summary>
		/// Gathers nodes support by support in the order the supports are enumerated, so the
		/// analog's node order follows that order. With includeLongSupportInternalNodes false, a
		/// multi-node support contributes only its first and last node, and a single-node support
		/// contributes one node.
		/// </summary>
		public MemberAnalog CreateMemberAnalog(float length, float slope, IEnumerable<ISupport> supports, bool includeLongSupportInternalNodes)
		{
			List<INode> analogNodes = new List<INode>();
			foreach( var support in supports )
			{
                if (includeLongSupportInternalNodes)
                {
                    analogNodes.AddRange(support.DefaultNodes);
                }
                else
                {
                    // First() throws InvalidOperationException when a support has no default
                    // nodes, so each support must supply at least one.
                    analogNodes.Add(support.DefaultNodes.First());
                    if (support.DefaultNodes.Count() > 1)
                    {
                        analogNodes.Add(support.DefaultNodes.Last());
                    }
                }
			}

            // Length is read as feet and slope as degrees, matching the units the rest of this
            // class passes to Location and Slope.
            var memberAnalog = MemberAnalog.NewInstance(length, slope, analogNodes, LengthMeasurementUnit.Feet, AngleMeasurementUnit.Degrees);

			// The element name tells the two analog kinds apart in the design trace, and nothing
			// is built when tracing is off.
			if (DesignTraceBuilder.IsTracingActive)
			{
                var builder = new XmlRepresentationBuilder();
                var elementName = includeLongSupportInternalNodes ? "HybridMemberAnalog" : "MemberAnalog";
				DesignTraceBuilder.AddTraceElement(builder.CreateElement(elementName, memberAnalog));
			}

			return memberAnalog;
		}

        /// <summary>
        /// Runs one linear solve per load fragment, using only the vertical (Y) projection of the
        /// loads and no support removal. The resulting node solutions feed load-combination
        /// assembly in PerformFullAnalysis.
        /// </summary>
        List<LoadingResult<LoadFragmentIdentifier, IEnumerable<AnalysisNodeSolution>>> CalculateReactionFragments(MemberAnalog analog, ILoadingContainer loads, double ea, double ei, List<IReactionFragment> fragments, bool useOfficeSafeLoading, bool isRoof, IEnumerable<ISupport> supports, IEnumerable<IHole> holes)
        {
            var reactionSolutionList = new List<LoadingResult<LoadFragmentIdentifier, IEnumerable<AnalysisNodeSolution>>>();

            // Filled with one 4x4 matrix per element by CreateReducedGlobalStiffnessMatrix and
            // reused by CalculateUnknownForces to recover element end forces.
            var allElementStMforVLoad = new double[analog.TotalElements][,];
            // The factored matrix depends only on the analog and EI, so it is built once and
            // reused for every fragment; the solver reads it without changing it.
            var globalStMforVLoad = CreateReducedGlobalStiffnessMatrix(analog, AnalogProjection.X, ea, ei, allElementStMforVLoad);
            MultiMap<LoadFragmentIdentifier, IAnalogLoad> fragmentedLoads = FragmentUtility.CreateLoadingFragments(loads, analog, useOfficeSafeLoading, isRoof, supports, holes);
                
            foreach (LoadFragmentIdentifier fragIdentifier in fragmentedLoads.Keys)
            {
                IEnumerable<IAnalogLoad> analogLoads = fragmentedLoads.GetValues(fragIdentifier);
                double[] loadsYProjVector, loadsNormalProjVector;
                // Normal projection is not requested, so loadsNormalProjVector comes back null and
                // is not used.
                this.CreateLoadsVector(analog, analogLoads, true, false, out loadsYProjVector, out loadsNormalProjVector);
                double[] loadsUnknownDisp = this.CreateLoadsVectorForUnknownDisp(loadsYProjVector, analog);

                // Solves for the free degrees of freedom only; loadsUnknownDisp is the full load
                // vector reduced to those entries in equation order.
                double[] nodesCalculDisp = this.CalculateUnknownDisplacement(analog.TotalDOF, analog.HalfBW, globalStMforVLoad, loadsUnknownDisp);

                double[] interiorForces = this.CalculateUnknownForces(analog, allElementStMforVLoad, nodesCalculDisp);

                // At fixed degrees of freedom this difference is the support reaction; at free
                // ones it should be near zero, because the solved displacements balance the loads
                // there.
                double[] reactions = this.CalculateNodeReactions(loadsYProjVector, interiorForces);

                // Vertical and normal reaction slots both get the same Y-projected reactions here,
                // because no separate normal solve is done.
                var solution = this.CreateAnalysisSolution(analog, reactions, reactions, nodesCalculDisp);
                reactionSolutionList.Add(new LoadingResult<LoadFragmentIdentifier, IEnumerable<AnalysisNodeSolution>>(fragIdentifier, solution));
            }

            return reactionSolutionList;
        }

        /// <summary>
        /// Returns only whether FragmentUtility treats the slope in degrees as sloped; the loads
        /// argument plays no part in the result.
        /// </summary>
        bool IsNonVerticalLoadExist(MemberAnalog analog, ILoadingContainer loads)
        {
            if (FragmentUtility.IsSloped(analog.Slope(AngleMeasurementUnit.Degrees)))
                return true;
            else
                return false;
        }

        /// <summary>
        /// True as soon as one support has more than one default node; an empty support sequence
        /// gives false.
        /// </summary>
        bool ContainsLongSupport(IEnumerable<ISupport> supports)
        {
            foreach (var support in supports)
            {
                if (support.DefaultNodes.Count() > 1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Are there uplifts in the intermediate supports?
        /// </summary>
        bool DoLongSupportReactionsContainUplift(IEnumerable<ISupport> supports, IEnumerable<LoadingResult<LoadCombinationIdentifier, IEnumerable<AnalysisNodeSolution>>> combinationReactions, out IEnumerable<ISupport> passThruLoadingSupports)
        {
            // Collects every location where any combination shows a negative ForceY, whichever
            // fragment or combination produced it.
            var locationsOfUpwardsReactions = new List<float>();

            // Build a list of locations where there is uplift supported.
            foreach (var reaction in combinationReactions)
            {
                foreach (var node in reaction.LoadObject)
                {
                    // Negative ForceY is treated as uplift; each location is recorded
                    // once.
                    if (node.ForceY < 0)
                    {
                        // List.Contains compares floats exactly, so two locations that differ only
                        // by rounding are both kept; the tolerance comparison below absorbs this.
                        if (!locationsOfUpwardsReactions.Contains(node.Location))
                        {
                            locationsOfUpwardsReactions.Add(node.Location);
                        }
                    }
                }
            }

            // Gather all long supports that will need to be modelled differently in the future
            var supportsWithPassThruLoads = new List<ISupport>();
            // Re-selects the supports with more than one default node, the same test
            // ContainsLongSupport uses.
            foreach (var support in supports)
            {
                if (support.DefaultNodes.Count() > 1)
                {
                    supportsWithPassThruLoads.Add(support);
                }
            }

            // Compare long support extends to the list of locations of uplift reactions.
            foreach (var support in supportsWithPassThruLoads)
            {
                var startLocation = support.DefaultNodes.First().Location(LengthMeasurementUnit.Feet);
                var endLocation = support.DefaultNodes.Last().Location(LengthMeasurementUnit.Feet);
                foreach (var location in locationsOfUpwardsReactions)
                {
                    // Only a long support's two ends are checked, since the end-node analog has no
                    // nodes inside a support. For example, a support spanning 4.0 to 6.0 ft
                    // matches an uplift at 6.0 ft within ToleranceDistance_Feet, but not one at
                    // 5.0 ft.
                    if( Math.Abs(startLocation - location) < FragmentUtility.ToleranceDistance_Feet ||
                        Math.Abs(endLocation - location) < FragmentUtility.ToleranceDistance_Feet)
                    {
                        // Any single match makes the caller rebuild the analog with internal
                        // nodes, so no pass-through supports are reported.
                        passThruLoadingSupports = null;
                        return true;
                    }
                }
            }

            // No uplift at any long-support end: all long supports are returned for pass-through
            // handling.
            passThruLoadingSupports = supportsWithPassThruLoads;
            return false;
        }

        /// <summary>
        /// Produces the final AnalysisSolution for each load fragment, including a shear diagram.
        /// Along the way it adds one ReactionFragment per analog node to fragments and passes them
        /// to GetAnalysisSolutions, which accumulates positive reactions into them.
        /// </summary>
        List<LoadingResult<LoadFragmentIdentifier, AnalysisSolution>> CalculateAnalysisFragments(MemberAnalog analog, ILoadingContainer loads, double ea, double ei, List<IReactionFragment> fragments, DesignStandardAnalysisParameters designParameters, IEnumerable<ISupport> supports)
		{
			var memberSolution = new List<LoadingResult<LoadFragmentIdentifier, AnalysisSolution>>();
			// A non-zero slope makes GetAnalysisSolutions run the extra normal-direction solve; a
			// level member uses the Y-projected results for both reaction slots.
			var reactionAnalysis = analog.Slope(AngleMeasurementUnit.Degrees) != 0;

            // The fragments are added in analog node order, which AddFragmentToTotal later relies
            // on to pair the k-th kept fragment with the k-th node's reaction.
            foreach (var analogNode in analog.Nodes)
            {
                var fragment = new ReactionFragment(analogNode.Location(LengthMeasurementUnit.Feet));
                fragments.Add(fragment);
            }

			var allElementStMforVLoad = new double[analog.TotalElements][,];
			// Built once per call and shared by every fragment. GetAnalysisSolutions allocates new
			// arrays whenever it removes supports, so these stay valid for the next fragment.
			var globalStMforVLoad = CreateReducedGlobalStiffnessMatrix(analog, AnalogProjection.X, ea, ei, allElementStMforVLoad);
			MultiMap<LoadFragmentIdentifier, IAnalogLoad> fragmentedLoads = FragmentUtility.CreateLoadingFragments(loads, analog, designParameters.ApplyOfficeSafeLoading, designParameters.IsRoof, supports, designParameters.Holes);
			
            foreach (var fragIdentifier in fragmentedLoads.Keys )
            {
                var analogLoads = fragmentedLoads.GetValues(fragIdentifier);
                var analogForSingleFragment = analog;
                // When reaction analysis is off, fragments get no reactions added, because
                // AddReactions is false in that path.
                bool performMultiReactionAnalysis = designParameters.PerformReactionAnalysis;

                List<AnalysisNodeSolution> analysis = null;
                // A concentrated load counts as overlapping a node when its horizontal distance to
                // that node is at most MemberDepth. For example, with MemberDepth 1.0, a load at
                // 10.5 ft overlaps a node at 10.0 ft but not one at 8.0 ft.
                if (performMultiReactionAnalysis)
                {
                    // Determine if multi-reaction analysis is required
                    var overlappedConcentratedLoad = new List<Tuple<IAnalogLoad, List<INode>>>();
                    var concentratedLoads = analogLoads.Where(l => l is IConcentratedAnalogLoad).Cast<IConcentratedAnalogLoad>().ToList();
                    foreach (var concentratedLoad in concentratedLoads)
                    {
                        var cLocation = concentratedLoad.Location;
                        var overlappedAnalogNodes = analog.Nodes.Where(n => Math.Abs(n.Location(LengthMeasurementUnit.Feet) - cLocation) <= designParameters.MemberDepth).ToList();
                        if (overlappedAnalogNodes.Any())
                        {
                            var load = new Tuple<IAnalogLoad, List<INode>>(concentratedLoad, overlappedAnalogNodes);
                            overlappedConcentratedLoad.Add(load);
                        }
                    }

                    if (overlappedConcentratedLoad.Any())
                    {
                        // Multi-reaction points are required
                        var listOfAnalogLoadsCopy = analogLoads.ToList();
                        foreach (var load in overlappedConcentratedLoad.Select(l => l.Item1))
                        {
                            // List.Remove removes only the first equal item, one for each
                            // overlapping load.
                            listOfAnalogLoadsCopy.Remove(load);
                        }

                        foreach (var pair in overlappedConcentratedLoad)
                        {
                            var overlappingNodes = pair.Item2;
                            var overlappingLoads = new List<IAnalogLoad>();
                            overlappingLoads.Add(pair.Item1);
                            // Each overlapping concentrated load is solved alone, with its
                            // overlapped nodes passed along, so its positive reactions at those
                            // nodes go to QprimeRReactions and its reactions elsewhere go to
                            // QrReactions.
                            GetAnalysisSolutions(analogForSingleFragment, allElementStMforVLoad, globalStMforVLoad, overlappingLoads, designParameters, reactionAnalysis, fragIdentifier, ea, ei, overlappingNodes, fragments, true, true);
                        }

                        // The non-overlapping loads are solved together, and their positive
                        // reactions are added to QrReactions at every node.
                        GetAnalysisSolutions(analogForSingleFragment, allElementStMforVLoad, globalStMforVLoad, listOfAnalogLoadsCopy, designParameters, reactionAnalysis, fragIdentifier, ea, ei, null, fragments, true, false);
                        // This last solve uses all loads, adds no reactions, and supplies the node
                        // solution returned for the fragment, so the totals are not counted twice.
                        analysis = GetAnalysisSolutions(analogForSingleFragment, allElementStMforVLoad, globalStMforVLoad, analogLoads, designParameters, reactionAnalysis, fragIdentifier, ea, ei, null, fragments, false, false);
                    }
                    else
                    {
                        // No multi reaction points are required, just compute total reaction at member
                        analysis = GetAnalysisSolutions(analogForSingleFragment, allElementStMforVLoad, globalStMforVLoad, analogLoads, designParameters, reactionAnalysis, fragIdentifier, ea, ei, null, fragments, true, false);
                    }
                }
                else
                {
                    // Standard analysis will be performed
                    analysis = GetAnalysisSolutions(analogForSingleFragment, allElementStMforVLoad, globalStMforVLoad, analogLoads, designParameters, reactionAnalysis, fragIdentifier, ea, ei, null, fragments, false, false);
                }

                if (analysis != null)
                {
                    // Uses analogLoads, the full fragment loading, together with the node solution
                    // from the full-load solve.
                    var shearDiagram = ShearDiagramUtility.CreateShearDiagram(analogForSingleFragment, analogLoads, analysis);
                    // The cosine of the slope converts between along-member and horizontal
                    // quantities for whoever reads the solution; EI is narrowed to float.
                    var analyisSolution = new AnalysisSolution(analysis, shearDiagram, (float)ei, (float)Math.Cos(analogForSingleFragment.Slope(AngleMeasurementUnit.Radians)));
                    memberSolution.Add(new LoadingResult<LoadFragmentIdentifier, AnalysisSolution>(fragIdentifier, analyisSolution));
                }
            }

			return memberSolution;

		}

        /// <summary>
        /// Solves one set of loads on the given analog. Support removal may replace the analog
        /// along the way, and the final analog is the one the solution describes. With
        /// AddReactions, positive reactions are pushed into frags, as prime reactions when
        /// isQPrimeR and nodes are given.
        /// </summary>
        List<AnalysisNodeSolution> GetAnalysisSolutions(MemberAnalog analog, double[][,] allElementStMforVLoad, double[] globalStMforVLoad, IEnumerable<IAnalogLoad> loadsInFragment, DesignStandardAnalysisParameters designParameters, bool needsMatrixForN, LoadFragmentIdentifier fragIdentifier, double ea, double ei, List<INode> nodes, List<IReactionFragment> frags, bool AddReactions, bool isQPrimeR)
        {
            var memberAnalysis = analog;
            // Records the original nodes so that nodes removed over several passes can be reported
            // in every AnalysisNodeSolution.
            var nodeStatus = NodeGrouping.CreateNodeGroupingArray(memberAnalysis);
            // These start as the caller's shared arrays and are only replaced by new ones, never
            // written into, so other fragments can keep using the originals.
            var allElementStMforN = allElementStMforVLoad;
            var globalStMforN = globalStMforVLoad;

            double[] reactions, nodesCalculDisp, yLoadsProjVector;
            bool doAgain;
            do
            {
                doAgain = false;
                double[] loadsProjVector;
                // The first out value is the Y projection and lands in loadsProjVector; the second
                // is the normal projection, stored in yLoadsProjVector, which is null unless
                // needsMatrixForN is set.
                this.CreateLoadsVector(memberAnalysis, loadsInFragment, true, needsMatrixForN, out loadsProjVector, out yLoadsProjVector);
                double[] loadsUnknownDisp = this.CreateLoadsVectorForUnknownDisp(loadsProjVector, memberAnalysis);
                nodesCalculDisp = this.CalculateUnknownDisplacement(memberAnalysis.TotalDOF, memberAnalysis.HalfBW, globalStMforN, loadsUnknownDisp);
                double[] interiorForces = this.CalculateUnknownForces(memberAnalysis, allElementStMforN, nodesCalculDisp);
                reactions = this.CalculateNodeReactions(loadsProjVector, interiorForces);

                // Up-direction fragments and load types other than snow and the listed live types
                // never remove supports, so they solve exactly once.
                if (this.ConsiderNegSupportRemoval(fragIdentifier))
                {
                    // If any support is removed, memberAnalysis becomes a new analog with fewer
                    // nodes, so the element matrices and factored stiffness must be rebuilt before
                    // the next pass. The loop ends when a pass removes nothing.
                    doAgain = this.DoNegSupportRemoval(reactions, ref memberAnalysis, nodeStatus);
                    if (doAgain)
                    {
                        allElementStMforN = new double[memberAnalysis.TotalElements][,];
                        globalStMforN = this.CreateReducedGlobalStiffnessMatrix(memberAnalysis, AnalogProjection.X, ea, ei, allElementStMforN);
                        // This sets a flag on the caller's parameter object, which stays set for
                        // later fragments and calls that use the same object.
                        designParameters.NodeRemoved = true;
                    }
                }
            } while (doAgain);

            // Sloped case: a second solve on the along-slope (A) projection with the
            // normal-projected loads gives the normal reactions, while vertical reactions still
            // come from the first solve.
            if (needsMatrixForN)
            {
                // Sized from the original analog, which has at least as many elements as the
                // possibly reduced memberAnalysis, so every element index fits.
                var analogForN = new double[analog.TotalElements][,];
                var globalStMForN = this.CreateReducedGlobalStiffnessMatrix(memberAnalysis, AnalogProjection.A, ea, ei, analogForN);

                double[] loadsUnknownDisp = this.CreateLoadsVectorForUnknownDisp(yLoadsProjVector, memberAnalysis);

                double[] calculatedNodesDispN = this.CalculateUnknownDisplacement(memberAnalysis.TotalDOF, memberAnalysis.HalfBW, globalStMForN, loadsUnknownDisp);

                var interiorForcesN = this.CalculateUnknownForces(memberAnalysis, analogForN, calculatedNodesDispN);

                var reactionsN = this.CalculateNodeReactions(yLoadsProjVector, interiorForcesN);

                // Displacements reported here come from the normal-direction solve, not from the
                // Y-projected solve.
                var memberSolution = this.CreateAnalysisSolution(memberAnalysis, reactions, reactionsN, calculatedNodesDispN, nodeStatus);

                if (AddReactions)
                {
                    this.AddFragmentToTotal(frags, nodes, reactions, isQPrimeR, memberAnalysis);
                }

                return memberSolution;
            }
            else
            {
                var memberSolution = this.CreateAnalysisSolution(memberAnalysis, reactions, reactions, nodesCalculDisp, nodeStatus);

                if (AddReactions)
                {
                    this.AddFragmentToTotal(frags, nodes, reactions, isQPrimeR, memberAnalysis);
                }

                return memberSolution;
            }
        }

        /// <summary>
        /// Builds equivalent nodal loads by element: each load clipped to an element becomes
        /// fixed-end forces and moments at the element's two nodes, which are then added into
        /// full-length vectors with DispPerNode slots per node. Force goes in slot 0 and moment in
        /// slot 1. Either vector is null when its flag is off.
        /// </summary>
        void CreateLoadsVector(MemberAnalog analog, IEnumerable<IAnalogLoad> loads, bool YProj, bool NormalProj, out double[] loadsYProjVector, out double[] loadsNormalProjVector)
        {
            loadsNormalProjVector = NormalProj ? new double[analog.TotalDisplacements] : null;
            loadsYProjVector = YProj ? new double[analog.TotalDisplacements] : null;

            // Loads and nodes are placed by horizontal position, so horizontal distances are
            // divided by this cosine to get lengths along the member.
            float cosSlope = FragmentUtility.CosSlope(analog.Slope(AngleMeasurementUnit.Radians));

			var nodes = analog.Nodes.ToList();

			for (int i = 0; i < nodes.Count - 1; i++)
			{
				var optionalNode = nodes[i];
				var associatedNode = nodes[i + 1];
				float Lstart = optionalNode.Location(LengthMeasurementUnit.Feet);
				float Lend = associatedNode.Location(LengthMeasurementUnit.Feet);

				// True only for the last element, the one whose end node is the final node of the
				// analog.
				var includeLoadsAtEndOfMember = (i + 1 == nodes.Count - 1);
                var localAnalogLoads = FragmentUtility.TrimAnalogLoadsBetweenNodes(loads, Lstart, Lend, includeLoadsAtEndOfMember);

                // Element length along the slope, e.g. 8 ft horizontal with a slope cosine of 0.8
                // gives 10 ft.
                var Llength = (Lend - Lstart) / cosSlope; 
				foreach (var analogLoad in localAnalogLoads.Keys)
				{
                    // Rn1, M1, R2 and M2 are fixed-end values from the normal magnitudes; the
                    // Y-prefixed values are their Y projections. All start at zero, so a load of
                    // neither type adds nothing.
                    double Rn1 = 0, M1 = 0, R2 = 0, M2 = 0, YRn1 = 0, YM1 = 0, YR2 = 0, YM2 = 0;

					var concentratedLoad = analogLoad as IConcentratedAnalogLoad;
					if (concentratedLoad != null)
					{
						float P1 = concentratedLoad.MagnitudeNormal;
                        float P1_y = concentratedLoad.MagnitudeAxial;
						float d1 = (concentratedLoad.Location - Lstart) / cosSlope;
						float d2 = Llength - d1;

						// Standard fixed-end reactions for a point load: with Llength 10, P1 100,
						// d1 4 and d2 6, Rn1 is 64.8, R2 is 35.2, M1 is 144 and M2 is -96.
						Rn1 = this.EndsReactionPointLoad(Llength, P1, d1, d2);
						R2 = P1 - Rn1;
						M1 = this.EndsMomentPointLoad(Llength, P1, d1, d2);
						M2 = -this.EndsMomentPointLoad(Llength, P1, d2, d1);

                        if (YProj)
                        {
                            // A load with no axial magnitude is scaled by the cosine; otherwise
                            // the forces are divided by it and the moments are kept unchanged.
                            if (P1_y == 0f)
                            {
                                YRn1 = Rn1 * cosSlope;
                                YR2 = R2 * cosSlope;
                                YM1 = M1 * cosSlope;
                                YM2 = M2 * cosSlope;
                            }
                            else
                            {
                                YRn1 = Rn1 / cosSlope;
                                YR2 = R2 / cosSlope;
                                YM1 = M1;
                                YM2 = M2;
                            }
                        }
					}

					var distributedLoad = analogLoad as IDistributedAnalogLoad;
					if (distributedLoad != null)
					{
						// d1 and d2 are the unloaded gaps at each end of the element and dc is the
						// loaded length, all measured along the slope.
						float d1 = (distributedLoad.Start - Lstart) / cosSlope;
						float d2 = (Lend - distributedLoad.End) / cosSlope;
						float dc = Llength - d1 - d2;

                        // trapezoidal load

                        if (distributedLoad.StartMagnitudeNormal != 0f || distributedLoad.EndMagnitudeNormal != 0f)
						{
                            // A trapezoid is split into a uniform part at the end magnitude of
                            // smaller absolute value plus a triangle that is zero at one end. For
                            // example, a start of 10 and an end of 30 over dc 4 gives MZ 10, ml 0,
                            // mnz 20 and a triangle total mt of 40.
                            var MZ = distributedLoad.EndMagnitudeNormal;
							// Ends within ToleranceForce_PoundsPerFoot of each other are treated
							// as uniform at the end magnitude, with no triangle part.
							if (Math.Abs(distributedLoad.StartMagnitudeNormal - distributedLoad.EndMagnitudeNormal) > FragmentUtility.ToleranceForce_PoundsPerFoot)
							{
                                MZ = Math.Abs(distributedLoad.EndMagnitudeNormal) < Math.Abs(distributedLoad.StartMagnitudeNormal) ? distributedLoad.EndMagnitudeNormal : distributedLoad.StartMagnitudeNormal;
								float ml = distributedLoad.StartMagnitudeNormal - MZ;
								float mnz = distributedLoad.EndMagnitudeNormal - MZ;

								// trapezoidal part of load
								float mt = (ml + mnz) / 2f * dc;
								// The branch is chosen by which end of the triangle is zero. The
								// second branch mirrors the first by swapping d1 and d2 and
								// negating the moments, so the same helpers serve both directions.
								if (Math.Abs(ml) < Math.Abs(mnz))
								{
                                    Rn1 = this.EndsReactionForEndClosedToZeroLoad(mnz, dc, Llength, d1, d2);
                                    R2 = mt - Rn1;
                                    M1 = this.EndMomentForEndClosedToZeroLoad(mnz, dc, Llength, d1, d2, Rn1);
                                    M2 = this.EndMomentForEndClosedToNonZeroLoad(mnz, dc, Llength, d1, Rn1, M1);

                                }
								else
								{
                                    R2 = this.EndsReactionForEndClosedToZeroLoad(ml, dc, Llength, d2, d1);
                                    Rn1 = mt - R2;
                                    M2 = -this.EndMomentForEndClosedToZeroLoad(ml, dc, Llength, d2, d1, R2);
                                    M1 = -this.EndMomentForEndClosedToNonZeroLoad(ml, dc, Llength, d2, R2, -M2);
								}
							}

							// Uniform Load
							if (Math.Abs(MZ) > FragmentUtility.ToleranceForce_PoundsPerFoot)
							{
                                // Passing distances to the load's centroid gives the usual wL²/12
                                // for a full-span load: with MZ 10 over 6 ft, M1u is 30, M2u is
                                // -30 and R1u is 30.
                                var M1u = this.EndsMomentLinearUniformLoad(MZ, dc, Llength, dc / 2 + d1, dc / 2 + d2);
                                var M2u = -this.EndsMomentLinearUniformLoad(MZ, dc, Llength, dc / 2 + d2, dc / 2 + d1);
                                var R1u = this.EndsReactionLinearUniformLoad(MZ, dc, Llength, dc / 2 + d2, M1u, M2u);

                                M1 = M1 + M1u;
                                M2 = M2 + M2u;
                                Rn1 = Rn1 + R1u;
                                // The right reaction is the uniform total less the left share,
                                // which keeps the element's vertical forces in balance.
                                R2 = R2 + MZ * dc - R1u;
							}
						}

                        if (YProj)
                        {
                            // The Y projection follows the same rule as for point loads: cosine
                            // scaling unless an axial magnitude is present at either end.
                            if (distributedLoad.StartMagnitudeAxial == 0f && distributedLoad.EndMagnitudeAxial == 0f)
                            {
                                YM1 = M1 * cosSlope;
                                YM2 = M2 * cosSlope;
                                YRn1 = Rn1 * cosSlope;
                                YR2 = R2 * cosSlope;
                            }
                            else
                            {
                                YM1 = M1;
                                YM2 = M2;
                                YRn1 = Rn1 / cosSlope;
                                YR2 = R2 / cosSlope;
                            }
                        }
                    }

                    if (NormalProj)
                    {
                        // Element i spans nodes i and i+1, so its left-end values go to node i and
                        // its right-end values to node i+1, adding to what neighbouring elements
                        // put there.
                        this.AddLoadsToLoadsVectors(i, Rn1, M1, analog.DispPerNode, loadsNormalProjVector);
                        this.AddLoadsToLoadsVectors(i + 1, R2, M2, analog.DispPerNode, loadsNormalProjVector);
                    }

                    if (YProj)
                    {
                        this.AddLoadsToLoadsVectors(i, YRn1, YM1, analog.DispPerNode, loadsYProjVector);
                        this.AddLoadsToLoadsVectors(i + 1, YR2, YM2, analog.DispPerNode, loadsYProjVector);
                    }
				}
			}
        }

        /// <summary>
        /// Picks the reaction fragments whose locations match a node of the current analog, then
        /// adds each one's positive vertical reaction to QrReactions or QprimeRReactions. Zero and
        /// negative reactions are dropped.
        /// </summary>
        void AddFragmentToTotal(List<IReactionFragment> frags, List<INode> associatedNodes, double[] reactions, bool isQPrimeR, MemberAnalog analog)
        {
            var totalFragsToConsider = new List<IReactionFragment>();
            var memberNodes = analog.Nodes.ToList();
            foreach (var fragment in frags)
            {
                // float.Epsilon is the smallest positive float, so for any location other than
                // zero these bounds equal the location itself and the test amounts to an exact
                // match.
                var minNodeTolerance = fragment.NodeLocation - float.Epsilon;
                var maxNodeTolerance = fragment.NodeLocation + float.Epsilon;
                if (memberNodes.Where(n => n.Location(LengthMeasurementUnit.Feet) >= minNodeTolerance && n.Location(LengthMeasurementUnit.Feet) <= maxNodeTolerance).FirstOrDefault() != null)
                {
                    totalFragsToConsider.Add(fragment);
                }
            }


            // Determine if reactions belong to the primary fragment
            if (associatedNodes != null)
            {
                // Determine if reactions are Qr prime reactions to discount
                var prime = isQPrimeR;
                // Only when isQPrimeR is set do reactions at the associated nodes go to
                // QprimeRReactions; otherwise those fragments get nothing in this pass.
                foreach (var node in associatedNodes)
                {
                    var nodeLocation = node.Location(LengthMeasurementUnit.Feet);
                    for (int k = 0; k < totalFragsToConsider.Count; k++)
                    {
                        // The kept fragments are taken to follow the analog's node order, so
                        // fragment k's force is the entry at k times two in the reaction vector.
                        int j = k * 2;
                        var fragment = totalFragsToConsider.ElementAt(k);
                        if (prime && fragment.NodeLocation >= nodeLocation - float.Epsilon && fragment.NodeLocation <= nodeLocation + float.Epsilon)
                        {
                            var newReaction = (float)reactions[j];
                            if (newReaction > 0f)
                            {
                                fragment.QprimeRReactions.Add(newReaction);
                            }
                        }
                    }
                }

                // Fragments not at any associated node get their positive reaction as an ordinary
                // QrReactions entry.
                for (int i = 0; i < totalFragsToConsider.Count; i++)
                {
                    var fragment = totalFragsToConsider.ElementAt(i);

                    var minFragmentBound = fragment.NodeLocation - float.Epsilon;
                    var maxFragmentBound = fragment.NodeLocation + float.Epsilon;
                    if (associatedNodes.Where(n => n.Location(LengthMeasurementUnit.Feet) >= minFragmentBound && n.Location(LengthMeasurementUnit.Feet) <= maxFragmentBound).FirstOrDefault() == null)
                    {
                        int j = i * 2;
                        var newReaction = (float)reactions[j];
                        if (newReaction > 0f)
                        {
                            fragment.QrReactions.Add(newReaction);
                        }
                    }
                }
            }
            else
            {
                // With no associated nodes, every kept fragment takes its positive reaction into
                // QrReactions.
                for (int i = 0; i < totalFragsToConsider.Count; i++)
                {
                    var fragment = totalFragsToConsider.ElementAt(i);
                    int j = i * 2;
                    var newReaction = (float)reactions[j];
                    if (newReaction > 0f)
                    {
                        fragment.QrReactions.Add(newReaction);
                    }
                }
            }
        }

        #region Reaction Calculation

        /// <summary>
        /// Gives normal magnitude times cos² of the slope in radians; magnitudeAxial plays no part.
        /// </summary>
        float YProjMagnitudeNormal(float magnitudeNormal, float magnitudeAxial, float slope)
        {
            return (float)(magnitudeNormal * Math.Cos(slope) * Math.Cos(slope));
        }

        /// <summary>
        /// Gives normal magnitude times cos times sin of the slope; magnitudeAxial plays no part.
        /// </summary>
        float YProjMagnitudeAxial(float magnitudeNormal, float magnitudeAxial, float slope)
        {
            return (float)(magnitudeNormal * Math.Cos(slope) * Math.Sin(slope));
        }

        /// <summary>
        /// Zero counts as positive, so only strictly negative magnitudes give -1.
        /// </summary>
        int SignOfLoadMagnitude(float loadMagnitude)
        {
            if (loadMagnitude < 0)
                return -1;
            else
                return 1;
        }

        /// <summary>
        /// Node n's force sits at n times dispPerNode and its moment right after it, the same
        /// layout CreateAnalysisSolution reads back.
        /// </summary>
        void AddLoadsToLoadsVectors(int nodesN, double Rn, double M, int dispPerNode, double[] loadsVector)
		{
			loadsVector[nodesN * dispPerNode] += Rn;
			loadsVector[nodesN * dispPerNode + 1] += M;
		}

		/// <summary>
		/// Packs the full load vector into the free degrees of freedom: scanning nodes and slots
		/// row by row, each non-zero entry of Displacements takes the next packed position, so the
		/// packed order must match the equation numbering.
		/// </summary>
		double[] CreateLoadsVectorForUnknownDisp(double[] loadsVector, MemberAnalog analog)
		{
			double[] loadsUnknownDisp = new double[analog.TotalDOF];

			int k = 0;
			for (int i = 0; i < analog.Displacements.GetLength(0); i++)
			{
				for (int j = 0; j < analog.Displacements.GetLength(1); j++)
				{
					if (analog.Displacements[i, j] != 0)
					{
						int nodesIndex = i * analog.DispPerNode + j;
						loadsUnknownDisp[k] = loadsVector[nodesIndex];
						k++;
					}
				}
			}
			return loadsUnknownDisp;
		}

		/// <summary>
		/// Fixed-end reaction at the d1 side for a point load m: m·d2²·(3·d1 + d2)/l³.
		/// </summary>
		double EndsReactionPointLoad(float l, float m, float d1, float d2)
		{
			return m * d2 * d2 * (3 * d1 + d2) / Math.Pow(l, 3);
		}

		/// <summary>
		/// Fixed-end moment m·p1·p2²/l²; with the arguments swapped and negated it gives the moment
		/// at the far end.
		/// </summary>
		double EndsMomentPointLoad(float l, float m, float p1, float p2)
		{
			return m * p1 * p2 * p2 / l / l;
		}

		/// <summary>
		/// Fixed-end moment for a uniform load m over length lL, where d1 and d2 run from each end
		/// to the load's centre.
		/// </summary>
		double EndsMomentLinearUniformLoad(float m, float lL, float l, float d1, float d2)
		{
			return m * lL / l / 12 / l * (12 * d2 * d2 * d1 + lL * lL * (l - 3 * d2));
		}

		/// <summary>
		/// Left reaction from statics: the load's share by lever arm plus the end-moment couple
		/// divided by the length.
		/// </summary>
		double EndsReactionLinearUniformLoad(float m, float lL, float l, float dc, double M1, double M2)
		{
			return m * lL * dc / l + (M1 + M2) / l;
		}

		/// <summary>
		/// Reaction at one end from a triangular load of peak m over length lL. dz is the gap on
		/// the side where the load tapers to zero and dnz the gap on the peak side; the mirrored
		/// call swaps them.
		/// </summary>
		double EndsReactionForEndClosedToZeroLoad(float m, float lL, float l, float dz, float dnz)
		{
			var dl = dz + lL;
			return -12 * m * lL / (l * l * l) * (dnz / 4 * (dl * (dl - 5d / 3d * l + dz * 1 / 3) + l * l * 1 / 3) + lL * lL * lL / 120 + (l - 2 * dl) / 8 * (lL * lL / 6 - dnz * dnz));
		}

		/// <summary>
		/// The end moment on the zero side, derived from the reaction R computed by the previous
		/// helper.
		/// </summary>
		double EndMomentForEndClosedToZeroLoad(float m, float lL, float l, float dz, float dnz, double R)
		{
			var dl = dz + lL;
			return R * l / 2 - m * lL / l * (dnz / 2 * (-dz / 3d - dl / 6d + l / 2d) + lL * lL / 24);
		}

        /// <summary>
        /// The far-end moment, found from the other end's reaction and moment using moment balance
        /// about that end.
        /// </summary>
        double EndMomentForEndClosedToNonZeroLoad(float m, float lL, float l, float dz, double Rz, double Mz)
        {
            return m * lL / 2 * (2 * lL / 3 + dz - l) - Mz + Rz * l;
        }

		#endregion Reaction Calculation

		#region Analysis Calculation

        /// <summary>
        /// Picks which length the element matrix uses: A is the along-slope length, X the
        /// horizontal length, and Y the vertical rise (horizontal times tangent).
        /// </summary>
        enum AnalogProjection { A, X, Y }

		/// <summary>
		/// Assembles every element matrix into banded upper-triangle storage and factors it in
		/// place. The element matrices are written into allElementsStM as well, so forces can later
		/// be recovered per element.
		/// </summary>
		double[] CreateReducedGlobalStiffnessMatrix(MemberAnalog analog, AnalogProjection proj, double EA, double EI, double[][,] allElementsStM)
		{
			// Column-major band storage: diagonal offset c occupies the block starting at
			// TotalDOF·c, so TotalDOF·(HalfBW + 1) slots hold the diagonal and HalfBW offsets
			// above it.
			var globalStM = new double[analog.TotalDOF * (analog.HalfBW + 1)];

			var nodes = analog.Nodes.ToList();
			for (int i = 1; i < nodes.Count; i++)
			{
				// The EA argument is not used by the 4x4 element, which has only bending terms.
				var elementStM = this.Create4x4ElementStiffnessMatrixInLocalCoordinate(analog.Slope(AngleMeasurementUnit.Radians), proj, EI, nodes[i - 1], nodes[i]);
				allElementsStM[i - 1] = elementStM;
				UpdateGlobalStiffnessMatrix(globalStM, elementStM, analog.Displacements, i - 1, analog.TotalDOF);
			}

			// After this call the array holds the factored form that CalculateUnknownDisplacement
			// needs; it must not be assembled into again.
			ReductionOfMatrix(analog.TotalDOF, analog.HalfBW, globalStM);
			return globalStM;
		}

		/// <summary>
		/// Builds a frame element matrix in global axes with axial stiffness EA and bending
		/// stiffness EI, rotated by the slope, with degrees of freedom ordered x, y and rotation at
		/// each end.
		/// </summary>
		double[,] Create6x6ElementStiffnessMatrix(float slope, double EA, double EI, Node start, Node end)
		{
			double[,] elementStM = new double[6, 6];
			// The horizontal node spacing divided by the slope cosine gives the member length
			// along the slope.
			var Lmember = (end.Location(LengthMeasurementUnit.Feet) - start.Location(LengthMeasurementUnit.Feet)) / Math.Cos(slope);
			double c = Math.Cos(slope);
			double s = Math.Sin(slope);
			var ttemp1 = EA / Lmember;
			var ttemp2 = 12 * EI / (Lmember * Lmember * Lmember);
			var ttemp3 = EI / Lmember;
			var ttemp4 = 6 * EI / (Lmember * Lmember);
			elementStM[0, 0] = c * c * ttemp1 + s * s * ttemp2;
			elementStM[3, 3] = elementStM[0, 0];
			elementStM[0, 1] = s * c * (ttemp1 - ttemp2);
			elementStM[3, 4] = elementStM[0, 1];
			elementStM[0, 2] = -s * ttemp4;
			elementStM[0, 5] = elementStM[0, 2];
			elementStM[2, 3] = s * ttemp4;
			elementStM[3, 5] = elementStM[2, 3];
			elementStM[0, 3] = -elementStM[0, 0];
			elementStM[0, 4] = s * c * (-ttemp1 + ttemp2);
			elementStM[1, 3] = elementStM[0, 4];
			elementStM[1, 1] = s * s * ttemp1 + c * c * ttemp2;
			elementStM[4, 4] = elementStM[1, 1];
			elementStM[1, 4] = -elementStM[1, 1];
			elementStM[1, 2] = c * ttemp4;
			elementStM[1, 5] = elementStM[1, 2];
			elementStM[2, 2] = 4 * ttemp3;
			elementStM[5, 5] = elementStM[2, 2];
			elementStM[2, 4] = -c * ttemp4;
			elementStM[4, 5] = elementStM[2, 4];
			elementStM[2, 5] = 2 * ttemp3;
			// Only the upper triangle is filled above, and mirroring fills in the symmetric lower
			// half.
			MirrorMatrix(elementStM);
			return elementStM;
		}

		/// <summary>
		/// Builds a standard beam element matrix over transverse displacement and rotation at each
		/// end. For example, with EI 1000 and length 10: d is 12, e is 60, 4f is 400 and 2f is 200.
		/// </summary>
		double[,] Create4x4ElementStiffnessMatrixInLocalCoordinate(float slope, AnalogProjection proj, double EI, INode start, INode end)
		{
			double slopeCorrection = 1;
			switch (proj)
			{
				case AnalogProjection.A:
					slopeCorrection = 1d / Math.Cos(slope);
					break;
				case AnalogProjection.X:
					break;
				case AnalogProjection.Y:
					slopeCorrection = Math.Tan(slope);
					break;
				default:
					break;
			}

			double[,] elementStM = new double[4, 4];
			// X leaves the horizontal spacing unchanged; a zero slope with Y gives zero length,
			// and the terms below then divide by zero.
			var Lmember = (end.Location(LengthMeasurementUnit.Feet) - start.Location(LengthMeasurementUnit.Feet)) * slopeCorrection;
			var d = 12 * EI / (Lmember * Lmember * Lmember);
			var e = 6 * EI / (Lmember * Lmember);
			var f = EI / Lmember;
			elementStM[0, 0] = d;
			elementStM[0, 1] = e;
			elementStM[0, 2] = -d;
			elementStM[0, 3] = e;
			elementStM[1, 1] = 4 * f;
			elementStM[1, 2] = -e;
			elementStM[1, 3] = 2 * f;
			elementStM[2, 2] = d;
			elementStM[2, 3] = -e;
			elementStM[3, 3] = 4 * f;
			MirrorMatrix(elementStM);
			return elementStM;
		}

		/// <summary>
		/// Copies the upper triangle into the lower one; the diagonal and the upper triangle are
		/// left as they are.
		/// </summary>
		void MirrorMatrix(double[,] elementStM)
		{
			for (int i = 1; i < elementStM.GetLength(0); i++)
			{
				for (int j = 0; j < elementStM.GetLength(1) && j < i; j++)
				{
					elementStM[i, j] = elementStM[j, i];
				}
			}
		}

		/// <summary>
		/// Element n joins nodes n and n+1, so its equation numbers are those two nodes' rows of
		/// the displacement table placed end to end, with zero marking a fixed degree of freedom.
		/// </summary>
		int[] GetElementsDisplacements(int[,] membDisplacements, int nElement)
		{
			var elementDisplacements = new int[membDisplacements.GetLength(1) * 2];
			for (int i = 0; i < membDisplacements.GetLength(1); i++)
			{
				// This vector indicates at position i if a displacement on that position is fixed (0) or not (other value), for element No. nElement.
				elementDisplacements[i] = membDisplacements[nElement, i];
				elementDisplacements[i + membDisplacements.GetLength(1)] = membDisplacements[nElement + 1, i];
			}
			return elementDisplacements;
		}

		/// <summary>
		/// Adds each element term between two free degrees of freedom into band storage. Only pairs
		/// where the column equation is not below the row equation are kept, since the matrix is
		/// symmetric.
		/// </summary>
		void UpdateGlobalStiffnessMatrix(double[] globalStM, double[,] elementStM, int[,] membDisplacements, int nElement, int totalDOF)
		{
			var elementSize = elementStM.GetLength(0);
			var Ele = this.GetElementsDisplacements(membDisplacements, nElement);
			for (int i = 0; i < elementSize; i++)
			{
				if (Ele[i] > 0)
				{
					for (int j = 0; j < elementSize; j++)
					{
						if (Ele[j] > 0)
						{
							var col = Ele[j] - Ele[i];
							if (col >= 0)
							{
								// Entry (r, c) is stored at TotalDOF·(c − r) + r − 1. For example,
								// with TotalDOF 8, equations 3 and 5 go to index 18.
								var index = totalDOF * col + Ele[i] - 1;
								globalStM[index] = globalStM[index] + elementStM[i, j];
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// In-place banded elimination using 1-based indices. Each upper entry (i, k) has the
		/// products A(l,i)·A(l,k)/A(l,l) of earlier rows subtracted, leaving the pivot rows of the
		/// factor; row 1 is left unchanged. For example, a11 4, a12 2 and a22 3 reduce a22 to 2. A
		/// zero pivot gives infinity or NaN in double arithmetic instead of an exception.
		/// </summary>
		void ReductionOfMatrix(int totalDOF, int halfBW, double[] globalStM)
		{
			for (int i = 2; i <= totalDOF; i++)
			{
				int j = i - 1;
				int j1 = j + halfBW + 1;
				if (j1 - totalDOF > 0)
					j1 = totalDOF;
				for (int k = i; k <= j1; k++)
				{
					// n is the 1-based position of (i, k); m1 and m2 below locate (l, i) and (l,
					// k) in the same layout.
					int n = (k - i) * totalDOF + i;
					double temp = globalStM[n - 1];
					int l1 = k - halfBW;
					if (l1 <= 0)
						l1 = 1;
					if (l1 - j <= 0)
					{
						for (int l = l1; l <= j; l++)
						{
							int m1 = (i - l) * totalDOF + l;
							int m2 = (k - l) * totalDOF + l;
							// Terms with a zero factor contribute nothing, so skipping them leaves
							// the result unchanged.
							if (globalStM[m1 - 1] != 0 && globalStM[m2 - 1] != 0)
								temp -= (globalStM[m1 - 1] * globalStM[m2 - 1]) / globalStM[l - 1];
						}
					}
					globalStM[n - 1] = temp;
				}
			}
		}

		/// <summary>
		/// Solves on the factored band storage: a forward pass divides by each pivot and a backward
		/// pass removes the coupling to later equations. Continuing the 2x2 example with loads 8
		/// and 7, the forward pass gives 2 and 1.5 and the backward pass gives displacements 1.25
		/// and 1.5.
		/// </summary>
		double[] CalculateUnknownDisplacement(int totalDOF, int halfBW, double[] globalStM, double[] loadsUnknownDisp)
		{
			var nodesCalculDisp = new double[totalDOF];
			// The copy keeps the caller's load vector unchanged.
			loadsUnknownDisp.CopyTo(nodesCalculDisp, 0);
			nodesCalculDisp[0] = loadsUnknownDisp[0] / globalStM[0];
			for (int i = 2; i <= totalDOF; i++)
			{
				double temp = nodesCalculDisp[i - 1];
				int l = i - 1;
				int m = i - halfBW;
				if (m <= 0)
					m = 1;
				for (int n = m; n <= l; n++)
				{
					int nn1 = (i - n) * totalDOF + n;
					temp = temp - globalStM[nn1 - 1] * nodesCalculDisp[n - 1];
				}
				nodesCalculDisp[i - 1] = temp / globalStM[i - 1];
			}
			// The backward pass runs from equation TotalDOF−1 down to 1; the last equation's
			// forward result is already final.
			for (int i = 2; i <= totalDOF; i++)
			{
				int m = totalDOF - i + 1;
				double w = 0;
				int l = m + 1;
				int n = m + halfBW;
				if (n - totalDOF > 0)
					n = totalDOF;
				for (int k = l; k <= n; k++)
				{
					int p = (k - m) * totalDOF + m;
					w = w + globalStM[p - 1] * nodesCalculDisp[k - 1];
				}
				nodesCalculDisp[m - 1] = nodesCalculDisp[m - 1] - w / globalStM[m - 1];
			}
			return nodesCalculDisp;
		}

		/// <summary>
		/// Adds each element's end forces into a full-length vector. Element i's two node blocks
		/// start at i·DispPerNode, so an interior node receives contributions from both adjoining
		/// elements.
		/// </summary>
		double[] CalculateUnknownForces(MemberAnalog analog, double[][,] allElementStM, double[] nodesCalculDisp)
		{
			var dispN = analog.DispPerNode;
			var interiorForces = new double[analog.TotalDisplacements];

			//Calculates total internal forces
			for (int i = 0; i < analog.TotalElements; i++)
			{
				var interForces = CalculateInteriorElementForces(analog.Displacements, i, allElementStM[i], nodesCalculDisp);
				for (int j = 0; j < interForces.Length; j++)
				{
					interiorForces[i * dispN + j] += interForces[j];
				}
			}
			return interiorForces;
		}

		/// <param name="displacements">Member displacements</param>
		/// <param name="elemN">Element with location and end node on the left</param>
		/// <param name="elementStM">Stiffness matrix of the element</param>
		/// <param name="nodesCalculDisp">Fictitious displacements</param>
		/// <returns>Vector with interior forces of element elemN</returns>
		double[] CalculateInteriorElementForces(int[,] displacements, int elemN, double[,] elementStM, double[] nodesCalculDisp)
		{
			// Fixed degrees of freedom keep zero displacement; free ones take the solved value at
			// their 1-based equation number. The element end forces are the element matrix times
			// that vector.
			var disp_per_node = displacements.GetLength(1);
			var interiorForces = new double[2 * disp_per_node];
			for (int i = 0; i < disp_per_node; i++)
			{
				if (displacements[elemN, i] != 0)
				{
					interiorForces[i] = nodesCalculDisp[displacements[elemN, i] - 1];
				}
				if (displacements[elemN + 1, i] != 0)
				{
					interiorForces[i + disp_per_node] = nodesCalculDisp[displacements[elemN + 1, i] - 1];
				}
			}
			return MultipliesMatrixByVector(elementStM, interiorForces);
		}

		double[] MultipliesMatrixByVector(double[,] M, double[] V)
		{
			// For the square element matrices used here this equals the row count, and the result
			// has as many entries as V.
			var M_nRow = M.Length / M.GetLength(0);
			var V_size = V.Length;
			var productMV = new double[V_size];
			for (int i = 0; i < M_nRow; i++)
			{
				var sum = 0d;
				for (int j = 0; j < V_size; j++)
				{
					sum = sum + M[i, j] * V[j];
				}
				productMV[i] = sum;
			}
			return productMV;
		}

        double[] CalculateNodeReactions(double[] loadsVector, double[] interiorForces)
        {
            // For each degree of freedom, the node's summed element end forces minus its
            // equivalent applied load.
            double[] reactions = new double[interiorForces.Length];
            for (int i = 0; i < reactions.Length; i++)
            {
                // Only apply node reactions. Internal distributions (loads) counteract and do not add to reactions.
                reactions[i] = interiorForces[i] - loadsVector[i];
            }
            return reactions;
        }

		/// <summary>
		/// Builds one AnalysisNodeSolution per analog node from the force and moment slots of the
		/// reaction vectors and the node's two solved displacements. Indices in the removed list
		/// refer to positions in nodeStatus, the node list before any removal.
		/// </summary>
		List<AnalysisNodeSolution> CreateAnalysisSolution(MemberAnalog analog, double[] reactionVerLoads, double[] reactionNorLoads, double[] calculatedNodesDispN, NodeGrouping[] nodeStatus = null)
		{
            var supportsRemoved = new List<int>();
            if (nodeStatus != null)
            {
                for (int i = 0; i < nodeStatus.Length; i++)
                {
                    if (nodeStatus[i].Removed)
                    {
                        supportsRemoved.Add(i);
                    }
                }
            }

			var analysisSolution = new List<AnalysisNodeSolution>();

			var memberNodes = analog.Nodes.ToList();
			for (int i = 0; i < memberNodes.Count; i++)
			{
                var nodeValues = new AnalysisNodeSolution(
					memberNodes[i].Location(LengthMeasurementUnit.Feet),
					0,
					(float)reactionVerLoads[i * analog.DispPerNode],
					(float)reactionVerLoads[i * analog.DispPerNode + 1],
					(float)reactionNorLoads[i * analog.DispPerNode],
					this.NodeDisplacement(analog, calculatedNodesDispN, i, 0),
					this.NodeDisplacement(analog, calculatedNodesDispN, i, 1),
                    supportsRemoved);
				analysisSolution.Add(nodeValues);
			}

			return analysisSolution;
		}

		float NodeDisplacement(MemberAnalog analog, double[] calculatedNodesDisp, int n, int d)
		{
			// A zero entry marks a fixed degree of freedom, which reports zero displacement.
			int dispIndex = analog.Displacements[n, d];
			if ( dispIndex != 0)
			{
				return (float)calculatedNodesDisp[dispIndex - 1];
			}
			return 0;
		}

		#region Supports Removal Method

        /// <summary>
        /// Pairs an original analog node with whether support removal has taken it out, so removals
        /// over several passes can be reported.
        /// </summary>
        [DebuggerDisplay("Removed: {Removed}")]
        class NodeGrouping
        {
            public INode Node { get; private set; }
            public bool Removed { get; set; }

            public NodeGrouping(INode node)
            {
                Node = node;
                Removed = false;
            }

            /// <summary>
            /// One entry per analog node, in node order, with none marked removed.
            /// </summary>
            public static NodeGrouping[] CreateNodeGroupingArray(MemberAnalog analog)
            {
                List<INode> nodes = analog.Nodes.ToList();
                var size = nodes.Count;
                var groupingArray = new NodeGrouping[size];
                for (int i = 0; i < size; ++i )
                {
                    groupingArray[i] = new NodeGrouping(nodes[i]);
                }
                return groupingArray;
            }
        }

        /// <summary>
        /// Check loading to support removal on all supports. Some loading is ignored.
        /// </summary>
        /// <param name="fragIdentifier">Fragment identifier to check the load type against.</param>
        /// <returns>Boolean for support removal check.</returns>
        bool ConsiderNegSupportRemoval(LoadFragmentIdentifier fragIdentifier)
        {
            // Up-direction fragments are excluded before the load type is checked.
            if(fragIdentifier.Direction == LoadDirectionSign.Up)
            {
                return false;
            }

            // Only snow types and the listed live types allow removal; every other load type keeps
            // all of its supports.
            if (LoadTypeUtilities.IsSnowLoadType(fragIdentifier.LoadType) ||
                (fragIdentifier.LoadType == LoadType.FloorLive) ||
                (fragIdentifier.LoadType == LoadType.RoofLive) ||
                (fragIdentifier.LoadType == LoadType.FloorLiveReducible) ||
                (fragIdentifier.LoadType == LoadType.LiveLoadOnly) ||
                (fragIdentifier.LoadType == LoadType.LiveLoadOnlyReducible) ||
                (fragIdentifier.LoadType == LoadType.OfficeLive))
            {
                return true;
            }

            return false;
        }

		/// <summary>
		/// Method that removes supports for which the calculated reaction is negative.
		/// When supports are removed, a new analog is built from the remaining nodes.
		/// </summary>
		/// <param name="actualReaction">Vector of reactions calculated from the displacements. This vector contains reactions for the fixed displacements.</param>
		/// <param name="modAnalog">Member analog, replaced by a new analog when supports are removed.</param>
		/// <param name="originalNodes">Grouping of the original nodes; removed nodes are flagged in this method.</param>
		/// <returns>Boolean. True if supports are removed</returns>
		bool DoNegSupportRemoval(double[] actualReaction, ref MemberAnalog modAnalog, NodeGrouping[] originalNodes)
		{
            var result = false;

            var modNodes = new List<INode>(modAnalog.Nodes);
            var dispPerNode = modAnalog.DispPerNode;
			// Walks the reaction vector from the last node to the first in steps of two, which
			// visits each node's force slot when DispPerNode is two. Going backwards means
			// removing a node does not shift the indices of nodes still to be visited.
			for (int i = (actualReaction.Length - 2); i >= 0; i -= 2)
			{
                var currIdx = i / dispPerNode;

                // Check if only 3 supports, don't remove
                var testNode = modNodes.First();
                // End nodes with Pinned fixity are not counted, and removal stops once fewer than
                // three counted supports remain.
                var numLoadingSupports = modNodes.Count - (testNode.Fixity == SupportFixity.Pinned ? 1 : 0);
                testNode = modNodes.Last();
                numLoadingSupports = numLoadingSupports - (testNode.Fixity == SupportFixity.Pinned ? 1 : 0);
                if (numLoadingSupports < 3)
                {
                    break;
                }

                // A node is considered if it passes the end-span rule or is laterally released.
                if (this.CheckSpanRules(modNodes, currIdx) || modNodes[currIdx].ReleaseState == SupportReleaseState.LateralReleased)
                {
                    var doReleaseSupport = false;

                    // Removal needs a reaction more negative than the configured threshold; a
                    // support with no release must also have no vertical restraint.
                    if (modNodes[currIdx].ReleaseState == SupportReleaseState.LateralReleased && actualReaction[i] < -AnalysisSettings.GetNegativeSupportRemoval(ForceMeasurementUnit.Pounds))
                    {
                        doReleaseSupport = true;
                    }
                    else if (actualReaction[i] < -AnalysisSettings.GetNegativeSupportRemoval(ForceMeasurementUnit.Pounds) && !modNodes[currIdx].VerticalRestraint && modNodes[currIdx].ReleaseState == SupportReleaseState.None)
                    {
                        doReleaseSupport = true;
                    }

                    if (doReleaseSupport)
                    {
                        result = true;

                        // When an EndFixed node is removed and the next node is Free, that next
                        // node is recreated as EndFixed at the same location with the same
                        // vertical restraint.
                        if (modNodes[currIdx].Fixity == SupportFixity.EndFixed && modNodes[currIdx + 1].Fixity == SupportFixity.Free)
                        {
                            modNodes[currIdx + 1] = Node.NewInstance(modNodes[currIdx + 1].Location(LengthMeasurementUnit.Feet), SupportFixity.EndFixed, modNodes[currIdx + 1].VerticalRestraint, LengthMeasurementUnit.Feet);
                        }

                        // Remove support
                        var test = modNodes[currIdx];
                        // Matches by reference against the original nodes, so a node recreated
                        // above does not match and is not marked removed.
                        var query = originalNodes.FirstOrDefault(tuple => tuple.Node == test);
                        if (query != null)
                        {
                            query.Removed = true;
                        }
                        modNodes.RemoveAt(currIdx);
                    }
                }
            }

            if (result)
            {
                // Build a new analog
                modAnalog = MemberAnalog.NewInstance(modAnalog.Length(LengthMeasurementUnit.Feet), modAnalog.Slope(AngleMeasurementUnit.Degrees), modNodes, LengthMeasurementUnit.Feet, AngleMeasurementUnit.Degrees);
            }

			return result;
		}


        /// <summary>
        /// If node removal is at an end span, compare its length with
        /// half the length of the adjacent span.
        /// Does not account for cantilevered area
        /// </summary>
        /// <param name="modNodes">List of Nodes (Supports)</param>
        /// <param name="i">Index of the Nodes.</param>
        /// <returns>true if span check passed, false if failed.</returns>
        bool CheckSpanRules(List<INode> modNodes, int i)
        {
            // Handles the first support, or the second when the first is pinned. For example,
            // nodes at 0, 2 and 10 ft give an end span of 2, which is less than half of 8, so the
            // rule passes.
            if ((i == 0 && modNodes[i].Fixity != SupportFixity.Pinned) || (i == 1 && modNodes[0].Fixity == SupportFixity.Pinned))
            {
                return (modNodes[i + 1].Location(LengthMeasurementUnit.Feet) - modNodes[i].Location(LengthMeasurementUnit.Feet)) < (modNodes[i + 2].Location(LengthMeasurementUnit.Feet) - modNodes[i + 1].Location(LengthMeasurementUnit.Feet)) / 2;
            }
            else if ((i == modNodes.Count - 1 && modNodes[i].Fixity != SupportFixity.Pinned) || (i == modNodes.Count - 2 && modNodes[i + 1].Fixity == SupportFixity.Pinned))
            {
                // The same test mirrored at the far end, comparing the last span with half of the
                // span before it.
                return (modNodes[i].Location(LengthMeasurementUnit.Feet) - modNodes[i - 1].Location(LengthMeasurementUnit.Feet)) < (modNodes[i - 1].Location(LengthMeasurementUnit.Feet) - modNodes[i - 2].Location(LengthMeasurementUnit.Feet)) / 2;
            }
            // Interior supports always pass this rule.
            return true;
        }
        #endregion Supports Removal Method

		#endregion Analysis Calculation

		#endregion Methods
	}
}
