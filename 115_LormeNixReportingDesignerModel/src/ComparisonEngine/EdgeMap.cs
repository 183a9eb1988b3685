/*
 * Finds a low-cost matching between the nodes of two report designs by a randomized greedy search
 * repeated over up to 100 iterations. The constructor flattens both reports and creates an Edge
 * for each compatible left/right pair, with index LeftLength or RightLength as each side's
 * no-match slot. Each iteration repeatedly fixes one of the best-ranked candidate edges, prunes
 * the per-node candidate lists and refreshes cost bounds, then prices the mapping. Later
 * iterations restart from part of an accepted reference mapping, and the cheapest mapping is
 * returned. Candidate lists stay ascending with the no-match index last, which the searches and
 * merges depend on.
 */
namespace LormeNix.Reporting.DesignerModel.ComparisonEngine
{
    using LormeNix.Reporting.DesignerModel.Layout;
    using LormeNix.Reporting.SystemHelper;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Keeps the whole search state in its fields and in the shared Edge objects; PerformComparison
    /// resets and reuses that state on every iteration instead of building it again.
    /// </summary>
    internal class EdgeMap
    {
        /// <summary>
        /// Cost weights; AncestryWeight and SiblingWeight scale the counts produced by the ancestry
        /// and sibling methods below.
        /// </summary>
        internal const double RelabellingWeight = 3.5;
        internal const double AncestryWeight = 1.0;
        internal const double SiblingWeight = 1.5;
        internal const double DisorderWeight = 2.0;
        internal const double NoMatchCost = 5.0;

        /// <summary>
        /// Chance of taking each edge as TryPickEdge walks the sorted candidates: the first is
        /// taken with probability 0.7, the second with 0.3 × 0.7 = 0.21, the third with 0.063, so
        /// the search mostly follows the best bounds but sometimes takes a later edge.
        /// </summary>
        private const double _pickEdgeProbability = 0.7d;
        /// <summary>
        /// Rate in ObjectiveFunction's exp(-0.5 × cost): every 2 units of extra cost divide the
        /// value by e, which sets how readily a dearer mapping becomes the new reference.
        /// </summary>
        private const double _slopeOfObjectiveFunction = 0.5d;
        /// <summary>
        /// Upper cap on the changed-edge count TryPickEdge tolerates before it sorts the whole list
        /// again, and the initial capacity of _resortingList.
        /// </summary>
        private const int _defaultChangedWeightLimit = 1000;
        /// <summary>
        /// Used both as the iteration count of PerformComparison and as the divisor in TryPickEdge,
        /// where one changed edge per 100 candidates triggers a full sort.
        /// </summary>
        private const int _changedWeightLimitFactor = 100;

        /// <summary>
        /// Nodes in the order Flatten returns them; a node's position here is its index in _edges
        /// and in every candidate list, and RestrictCandidatesToDescendants treats a subtree as the
        /// index range from its Index to GetLastSubtreeIndex().
        /// </summary>
        ComparisonNode [] _leftTree, _rightTree;
        /// <summary>
        /// Counts of real nodes; each count is also the index of that side's no-match slot, so
        /// valid indices run from 0 to the count inclusive.
        /// </summary>
        int _leftLength, _rightLength;
        /// <summary>
        /// Created without a seed, so repeated runs over the same reports can pick different edges
        /// and return different mappings.
        /// </summary>
        Random _random;
        /// <summary>
        /// Indexed [left][right] with one extra row and column for the no-match slots; only
        /// compatible pairs get an Edge assigned by Create2DEdgeArray.
        /// </summary>
        Edge [][] _edges;
        /// <summary>
        /// Every edge created by Create2DEdgeArray, in creation order; each iteration refills its
        /// candidate list from this.
        /// </summary>
        List<Edge> _allEdges;
        /// <summary>
        /// Master candidate lists, filled once in ascending order so the no-match index, when
        /// present, is last; iterations narrow copies of them and only read these to find whole
        /// rows or columns to clear.
        /// </summary>
        List<int> [] _leftMatchCandidates, _rightMatchCandidates;
        /// <summary>
        /// Sized from _allEdges.Count, so it is created only after Create2DEdgeArray has filled
        /// that list.
        /// </summary>
        MergeSorter<Edge> _edgeSorter;
        /// <summary>
        /// Scratch stack for CalculateDisorderBounds; it holds at most one node's real candidates,
        /// which cannot outnumber the other tree's nodes, hence the larger length as capacity.
        /// </summary>
        DisorderBoundsStack _disorderBoundsStack;
        /// <summary>
        /// Holds changed edges pulled out of the sorted candidates while TryPickEdge reinserts
        /// them, and is emptied after each use.
        /// </summary>
        List<Edge> _resortingList;

        // Index of first and last non-match edge within tables for any node
        int [] _leftMinCandidates, _leftMaxCandidates, _rightMinCandidates, _rightMaxCandidates;

        // Used to track edge elimination.  Once there are no edges for a node within a table row,
        // that node is no longer restricted within the row.
        bool [] _leftNodesUnrestrictedByTableRow, _rightNodesUnrestrictedByTableRow;

        // Used to track edge elimination.  Once there are no edges for a node within a page,
        // that node is no longer restricted within the page.
        bool [] _leftNodesUnrestrictedByPage, _rightNodesUnrestrictedByPage;

        /// <summary>
        /// Told when each iteration starts, after each fixed edge and when each iteration ends, and
        /// asked about cancellation before the search begins.
        /// </summary>
        readonly ComparisonProgressReporter _progressReporter;

        /// <summary>
        /// Step order matters: the edges must exist before the sorter is sized from their count,
        /// and every restriction array must be allocated before ResetUnrestrictedNodeData sets it.
        /// </summary>
        public EdgeMap (DesignReport leftReport, DesignReport rightReport, ComparisonProgressReporter progressReporter)
        {
            // Positions in the flattened arrays become the node indices used by every other
            // member.
            _leftTree = new ComparisonNode (leftReport).Flatten ();
            _rightTree = new ComparisonNode (rightReport).Flatten ();
            _leftLength = _leftTree.Length;
            _rightLength = _rightTree.Length;
            _progressReporter = progressReporter;

            _allEdges = new List<Edge> ();
            _edges = Create2DEdgeArray ();

            _random = new Random ();

            _edgeSorter = new MergeSorter<Edge> (_allEdges.Count);

            _disorderBoundsStack = new DisorderBoundsStack (Math.Max (_leftLength, _rightLength));

            _resortingList = new List<Edge> (_defaultChangedWeightLimit);

            _leftMinCandidates = new int [_leftLength];
            _leftMaxCandidates = new int [_leftLength];
            _rightMinCandidates = new int [_rightLength];
            _rightMaxCandidates = new int [_rightLength];

            _leftNodesUnrestrictedByTableRow = new bool [_leftLength];
            _leftNodesUnrestrictedByPage = new bool [_leftLength];
            _rightNodesUnrestrictedByTableRow = new bool [_rightLength];
            _rightNodesUnrestrictedByPage = new bool [_rightLength];

            ResetUnrestrictedNodeData ();
        }

        /// <summary>
        /// Number of real left nodes, which also equals the left no-match index.
        /// </summary>
        internal int LeftLength
        {
            get
            {
                return _leftLength;
            }
        }

        /// <summary>
        /// Number of real right nodes, which also equals the right no-match index.
        /// </summary>
        internal int RightLength
        {
            get
            {
                return _rightLength;
            }
        }

        /// <summary>
        /// Runs up to 100 iterations of pick-and-prune and returns the cheapest mapping seen. Each
        /// iteration seeds its state, fixes forced edges, computes bounds, then loops TryPickEdge,
        /// FixEdge, FixNonEliminatedEdges and UpdateBounds until no candidate is left, and prices
        /// the result with GetCost. The reference for the next iteration follows a Metropolis-style
        /// test: a cheaper mapping always replaces it, a dearer one only with probability exp(-0.5
        /// × cost rise), or never once the reference cost is above about 13.8. A total of exactly
        /// zero ends the search early.
        /// </summary>
        public ComparisonResult PerformComparison ()
        {
            // The reporter is asked about cancellation once, before any state is built.
            _progressReporter.CheckIfCancelled ();

            // Create and initialize variables
            List<Edge> candidateEdges = new List<Edge> (_allEdges);
            // mapping is built in the current iteration, referenceMapping is the accepted starting
            // point for the next one, and bestMapping copies the cheapest so far; their capacity
            // is the total node count of both trees.
            List<Edge> mapping = new List<Edge> (_leftLength + _rightLength);
            List<Edge> referenceMapping = new List<Edge> (_leftLength + _rightLength);
            List<Edge> bestMapping = new List<Edge> (_leftLength + _rightLength);
            // Working candidate lists, one per node plus the no-match slot, which the current
            // iteration narrows; the master lists stay untouched.
            List<int> [] leftMatchCandidates = new List<int> [_leftLength + 1];
            List<int> [] rightMatchCandidates = new List<int> [_rightLength + 1];

            // Starting at infinity is harmless because iteration 0 skips the acceptance test and
            // always becomes both best and reference.
            double referenceCost = Double.PositiveInfinity; 
            double bestCost = Double.PositiveInfinity;

            // Iterate changing random seed weights at the start of each iteration
            for (int iteration = 0 ; iteration < _changedWeightLimitFactor ; iteration++)
            {
                // Iteration 0 copies the full master lists; later iterations empty the working
                // lists and let CopyEdges refill them.
                if (iteration == 0)
                {
                    // Each index writes only its own slot, so the copies can be made in parallel.
                    Parallel.For (0, _leftLength + 1, (i) => leftMatchCandidates [i] = new List<int> (_leftMatchCandidates [i]));
                    Parallel.For (0, _rightLength + 1, (i) => rightMatchCandidates [i] = new List<int> (_rightMatchCandidates [i]));
                }
                else
                {
                    // Reset everything, create a mapping for a weighted random distribution of random costs from a reference mapping
                    Parallel.For (0, _leftLength + 1, (i) => leftMatchCandidates [i].Clear ());
                    Parallel.For (0, _rightLength + 1, (i) => rightMatchCandidates [i].Clear ());
                    // CopyEdges expects this order to begin with the zero-cost edges and re-fixes
                    // a leading part of it.
                    referenceMapping.Sort (Edge.CompareByReferenceCost);

                    // All edges, the mapping, the candidate list and the restriction flags return
                    // to their starting state before CopyEdges runs, since CopyEdges marks edges
                    // and both it and its ancestor restrictions read the flags.
                    foreach ( Edge resetEdge in _allEdges ) resetEdge.Reset ();
                    mapping.Clear ();
                    candidateEdges.Clear ();
                    candidateEdges.AddRange (_allEdges);
                    ResetUnrestrictedNodeData ();
                    CopyEdges (referenceMapping, mapping, candidateEdges, leftMatchCandidates, rightMatchCandidates);
                }

                // Reported after seeding, so the count still includes edges that the forced fixes
                // are about to remove.
                _progressReporter.StartIteration (iteration, candidateEdges.Count);

                // Fix all obvious edges
                FixNonEliminatedEdges (mapping, candidateEdges, leftMatchCandidates, rightMatchCandidates);

                // Do it
                InitialiseBounds (candidateEdges, leftMatchCandidates, rightMatchCandidates);

                // Forced fixes come before InitialiseBounds so bounds are computed on lists
                // already narrowed, and InitialiseBounds leaves candidateEdges sorted, which
                // TryPickEdge and the binary searches in FixEdge need.
                Edge edge;
                // The loop ends only when candidateEdges is empty, so every node ends the
                // iteration with its choice fixed or eliminated.
                while ( TryPickEdge (candidateEdges, out edge) )
                {
                    // FixEdge also applies table-row and page restrictions; only after those
                    // eliminations can FixNonEliminatedEdges see nodes newly reduced to one
                    // candidate, and UpdateBounds runs last so the bounds reflect both.
                    FixEdge (edge, mapping, candidateEdges, leftMatchCandidates, rightMatchCandidates);
                    FixNonEliminatedEdges (mapping, candidateEdges, leftMatchCandidates, rightMatchCandidates);
                    UpdateBounds (edge, leftMatchCandidates, rightMatchCandidates);

                    _progressReporter.IterationStep (candidateEdges.Count);
                }

                // Calculate the cost
                double newCost = GetCost (mapping, leftMatchCandidates, rightMatchCandidates);

                // If necessary, make it the best answer yet
                if ( iteration == 0 || newCost < bestCost )
                {
                    // The iteration == 0 test stores the first mapping even if its cost is
                    // infinite or NaN, which no < comparison would accept.
                    bestCost = newCost;
                    bestMapping.Clear ();
                    // Copies the edge references, because mapping is cleared or swapped away
                    // later.
                    bestMapping.AddRange (mapping);
                }

                // Reports the best cost so far, not this iteration's cost.
                _progressReporter.EndIteration (bestCost, bestMapping);

                // Pick a new reference point
                bool replaceReferenceCost = (iteration == 0);
                // Iteration 0 always becomes the reference; later iterations go through the
                // acceptance test.
                if ( ! replaceReferenceCost )
                {
                    // Example: reference cost 10 gives exp(-5) ≈ 0.0067; a new cost of 12 gives
                    // exp(-6) ≈ 0.0025, a ratio of exp(-1) ≈ 0.37, so the dearer mapping is
                    // accepted about 37% of the time; a new cost of 8 gives a ratio above 1,
                    // capped to 1, so it is always accepted.
                    double referenceProbability = ObjectiveFunction (referenceCost);
                    // exp(-0.5 × cost) exceeds 0.001 only while the reference cost is below about
                    // 13.8 (2 × ln 1000); above that only a strictly cheaper mapping replaces the
                    // reference.
                    if ( referenceProbability > 0.001d )
                    {
                        // If we only slightly improved things then probability of accepting new reference is almost zero
                        // If we greatly improved things then acceptance probability is almost 1
                        double probability = Math.Min (1.0, ObjectiveFunction (newCost) / referenceProbability);
                        replaceReferenceCost = _random.NextDouble () < probability;
                    }
                    else
                    {
                        // The reference probability is way too small to use in calculations
                        replaceReferenceCost = newCost < referenceCost;
                    }
                }

                if ( replaceReferenceCost )
                {
                    // Swapping the list references keeps the accepted mapping without copying; the
                    // old reference list becomes the next iteration's scratch mapping, which is
                    // cleared before use.
                    referenceCost = newCost;
                    
                    // Swap them over, we don't need the old one any more
                    Swap (ref referenceMapping, ref mapping);
                    // Cost is overwritten when the next iteration prices its mapping, so each
                    // accepted edge's cost is copied into ReferenceCost for the sort that
                    // CopyEdges relies on.
                    foreach ( Edge referenceEdge in referenceMapping ) referenceEdge.ReferenceCost = referenceEdge.Cost;
                }

                // If we found a perfect matching we don't need to do any more.
                if ( bestCost == 0d ) break;
            }

            return new ComparisonResult (true, bestCost, bestMapping, _progressReporter.StartTime);
        }

        /// <summary>
        /// Builds every compatible edge and the master candidate lists in one pass over all (left,
        /// right) pairs, including the no-match row and column.
        /// </summary>
        Edge [][] Create2DEdgeArray ()
        {
            // Dimensions are (LeftLength + 1) × (RightLength + 1); pairs that fail the
            // compatibility test get no Edge assigned here.
            Edge [][] edges = CollectionHelper.CreateRectangularArray<Edge> (_leftLength + 1, _rightLength + 1);
            
            // One list per node plus one for the no-match slot, which collects every node with a
            // compatible no-match edge.
            _leftMatchCandidates = new List<int> [_leftLength + 1];
            for ( int left = 0 ; left <= _leftLength ; left++ )
            {
                _leftMatchCandidates[left] = new List<int> ();
            }

            _rightMatchCandidates = new List<int> [_rightLength + 1];
            for ( int right = 0 ; right <= _rightLength ; right++ )
            {
                _rightMatchCandidates [right] = new List<int> ();
            }

            // Both loops run upward, so each master list is filled in ascending order and the
            // no-match index, the largest on its side, always lands last.
            for ( int left = 0 ; left <= _leftLength ; left++ )
            {
                for ( int right = 0 ; right <= _rightLength ; right++ )
                {
                    // The extra index maps to a null node, which is how a no-match side is
                    // represented in Edge.
                    ComparisonNode leftNode = (left != _leftLength) ? _leftTree [left] : null;
                    ComparisonNode rightNode = (right != _rightLength) ? _rightTree [right] : null;

                    // If leftNode or rightNode is null, nodesAreCompatible will produce the correct answer
                    if ( ComparisonNode.AreNodesCompatible (leftNode, rightNode) )
                    {
                        // Each edge is registered in all four structures at once so they stay
                        // consistent with each other.
                        Edge edge = new Edge (this, leftNode, rightNode);
                        _allEdges.Add (edge);
                        edges [left][right] = edge;
                        _leftMatchCandidates [left].Add (right);
                        _rightMatchCandidates [right].Add (left);
                    }
                }
            }

            return edges;
        }

        /// <summary>
        /// Marks every real node as free of table-row and page restrictions; called from the
        /// constructor and at the start of each later iteration, because
        /// EliminateCandidatesUsingAncestors clears these flags as edges are fixed.
        /// </summary>
        void ResetUnrestrictedNodeData ()
        {
            for ( int left = 0 ; left < _leftLength ; left++ )
            {
                _leftNodesUnrestrictedByTableRow [left] = true;
                _leftNodesUnrestrictedByPage [left] = true;
            }
            for ( int right = 0 ; right < _rightLength ; right++ )
            {
                _rightNodesUnrestrictedByTableRow [right] = true;
                _rightNodesUnrestrictedByPage [right] = true;
            }
        }

        /// <summary>
        /// Seeds a later iteration with a random leading part of the reference mapping, then
        /// rebuilds the working candidate lists from the edges that survive. The fixed edges' rows
        /// and columns are cleared first, the lists are rebuilt from fixed-or-candidate edges,
        /// table-row and page restrictions are applied for every fixed edge, and finally
        /// non-candidates are dropped from candidateEdges.
        /// </summary>
        void CopyEdges (List<Edge> referenceMapping, List<Edge> mapping, List<Edge> candidateEdges, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            // Skip all zero-cost edges
            int start = 0;
            while ( referenceMapping [start].ReferenceCost == 0.0d ) start++;

            // Fix a random number of edges from the reference mapping
            int end = _random.Next (referenceMapping.Count - start) + start;
            // Example: with 10 reference edges of which the first 3 cost zero, end is 3 plus a
            // value from 0 to 6, so 3 to 9 edges are re-fixed; the leading zero-cost edges are
            // always included and the last edge in the order never is.
            for ( int index = 0 ; index < end ; index++ )
            {
                Edge edge = referenceMapping [index];
                edge.IsFixed = true;
                edge.IsCandidate = false;

                mapping.Add (edge);

                // The no-match row and column are shared by many nodes, so they are never cleared;
                // the master lists are used because the working lists are still empty here.
                if ( edge.LeftIndex != _leftLength )
                {
                    foreach ( int rightIndex in _leftMatchCandidates [edge.LeftIndex] )
                    {
                        _edges [edge.LeftIndex][rightIndex].IsCandidate = false;
                    }
                }
                if ( edge.RightIndex != _rightLength )
                {
                    foreach ( int leftIndex in _rightMatchCandidates [edge.RightIndex] )
                    {
                        _edges [leftIndex][edge.RightIndex].IsCandidate = false;
                    }
                }
            }

            // Rebuild the match candidates from the fixed and candidate edges
            _edgeSorter.Sort (candidateEdges, Edge.CompareByIndex);
            // candidateEdges was sorted with Edge.CompareByIndex just before, so the working lists
            // are refilled in that order; later BinarySearch calls on them need ascending indices.
            foreach ( Edge edge in candidateEdges )
            {
                if ( edge.IsFixedOrCandidate )
                {
                    leftMatchCandidates [edge.LeftIndex].Add (edge.RightIndex);
                    rightMatchCandidates [edge.RightIndex].Add (edge.LeftIndex);
                }
            }

            foreach ( Edge edge in mapping ) EliminateCandidatesUsingAncestors (edge, null, leftMatchCandidates, rightMatchCandidates);

            // Ancestor restrictions above ran with a null candidate list so nothing was compacted
            // mid-way; this single pass drops every non-candidate, walking from the end so
            // RemoveAt never shifts an unvisited item.
            for ( int index = candidateEdges.Count - 1 ; index >= 0 ; index-- )
            {
                if ( ! candidateEdges [index].IsCandidate ) candidateEdges.RemoveAt (index);
            }
        }

        /// <summary>
        /// Fixes every edge forced by a node having a single candidate, repeating passes until a
        /// pass fixes no real-to-real edge. Fixing such an edge clamps the other node's list to
        /// this match and marks its other edges non-candidate, which can leave further nodes with
        /// one candidate; hence the loop. candidateEdges is compacted once at the end and only if
        /// something was fixed.
        /// </summary>
        void FixNonEliminatedEdges (List<Edge> mapping, List<Edge> candidateEdges, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            bool edgeEliminated = false; 
            bool candidatesRemoved;
            do
            {
                candidatesRemoved = false;
                
                for ( int leftIndex = 0 ; leftIndex < _leftLength ; leftIndex++ )
                {
                    List<int> leftCandidates = leftMatchCandidates [leftIndex];
                    // A list of one may hold an edge fixed earlier, including one just clamped
                    // from the other side in this pass.
                    if ( leftCandidates.Count == 1 )
                    {
                        Edge edge = _edges [leftIndex][leftCandidates [0]];

                        // The IsFixed test stops such an edge from being added to mapping twice.
                        if ( ! edge.IsFixed )
                        {
                            edgeEliminated = true;
                            edge.IsFixed = true;
                            edge.IsCandidate = false;

                            mapping.Add (edge);

                            // A no-match edge leaves the shared no-match column alone and does not
                            // force another pass, since other nodes may still use that slot.
                            if ( ! edge.IsNoMatchEdge )
                            {
                                candidatesRemoved = true;

                                foreach ( int candidateIndex in rightMatchCandidates [edge.RightIndex] )
                                {
                                    _edges [candidateIndex][edge.RightIndex].IsCandidate = false;
                                }

                                // Clamping the other node's list to just this match makes it look
                                // forced in the next scan, where the IsFixed test skips it.
                                rightMatchCandidates [edge.RightIndex].Clear ();
                                rightMatchCandidates [edge.RightIndex].Add (leftIndex);
                            }
                        }
                    }
                }

                // Mirror of the left pass, scanning right nodes and clamping left lists.
                for ( int rightIndex = 0 ; rightIndex < _rightLength ; rightIndex++ )
                {
                    List<int> rightCandidates = rightMatchCandidates [rightIndex];
                    if ( rightCandidates.Count == 1 )
                    {
                        Edge edge = _edges [rightCandidates [0]][rightIndex];

                        if ( ! edge.IsFixed )
                        {
                            edgeEliminated = true;
                            edge.IsFixed = true;
                            edge.IsCandidate = false;

                            mapping.Add (edge);

                            if ( ! edge.IsNoMatchEdge )
                            {
                                candidatesRemoved = true;

                                foreach ( int candidateIndex in leftMatchCandidates [edge.LeftIndex] )
                                {
                                    _edges [edge.LeftIndex][candidateIndex].IsCandidate = false;
                                }

                                leftMatchCandidates [edge.LeftIndex].Clear ();
                                leftMatchCandidates [edge.LeftIndex].Add (rightIndex);
                            }
                        }
                    }
                }

                // If any match candidate were removed loop through the candidates again
            } while ( candidatesRemoved );

            // Remove any edges that were marked as not being candidates (i.e. were eliminated) since they affect the binary search used to find all Edge objects while removing eliminated edges.
            if ( edgeEliminated )
            {
                // Backward walk so RemoveAt never shifts an entry that has not been checked yet.
                for ( int index = candidateEdges.Count -1 ; index >= 0 ; index-- )
                {
                    if ( ! candidateEdges [index].IsCandidate ) candidateEdges.RemoveAt (index);
                }
            }
        }

        /// <summary>
        /// Computes ancestry and sibling bounds for every real candidate edge, then disorder bounds
        /// for all edges, then sorts candidateEdges with Edge.CompareByBounds, the order
        /// TryPickEdge picks from and FixEdge binary-searches.
        /// </summary>
        void InitialiseBounds (List<Edge> candidateEdges, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            // Each call writes only its own edge's bound fields and only reads the candidate
            // lists, which nothing changes during this step, so the edges can be processed in
            // parallel; no-match edges are skipped.
            Action<Edge> setAncestrySiblingBounds = candidateEdge =>
                {
                    if ( ! candidateEdge.IsNoMatchEdge )
                    {
                        candidateEdge.UpperAncestryCost = AncestryCostUpperBound (candidateEdge, leftMatchCandidates, rightMatchCandidates);
                        candidateEdge.LowerAncestryCost = AncestryCostLowerBound (candidateEdge, leftMatchCandidates, rightMatchCandidates);

                        candidateEdge.UpperSiblingCost = SiblingCostUpperBound (candidateEdge, leftMatchCandidates, rightMatchCandidates);
                        candidateEdge.LowerSiblingCost = SiblingCostLowerBound (candidateEdge, leftMatchCandidates, rightMatchCandidates);
                    }
                };

            // Set upper and lower bounds for all edges
            Parallel.ForEach (candidateEdges, setAncestrySiblingBounds);

            // Disorder bounds are computed in one sequential sweep over all nodes after the
            // parallel step and before the sort.
            CalculateDisorderBounds (leftMatchCandidates, rightMatchCandidates);

            // Sort edges using bounds and random edges.
            _edgeSorter.Sort (candidateEdges, Edge.CompareByBounds);
        }

        /// <summary>
        /// Restores the bound order of candidateEdges after the last UpdateBounds, then picks one
        /// of the leading edges at random. Returns false only when no candidate is left.
        /// </summary>
        bool TryPickEdge (List<Edge> candidateEdges, out Edge edge)
        {
            edge = null;
            
            if ( candidateEdges.Count > 0 )
            {
                // If there are too many changed bounds just sort it again.
                int lowerLimit = Math.Min (_defaultChangedWeightLimit, candidateEdges.Count / _changedWeightLimitFactor);
                // The limit is min(1000, count / 100): 50,000 candidates give 500, 250,000 give
                // 1000, and fewer than 100 give 0, so small lists are fully sorted on every call.
                int numberChanged = 0;
                for ( int index = 0 ; index < candidateEdges.Count ; index++ )
                {
                    if ( candidateEdges [index].WeightChanged )
                    {
                        // Counting stops at the limit, since only whether it is reached matters.
                        if ( ++numberChanged >= lowerLimit ) break;
                    }
                }

                if ( numberChanged >= lowerLimit )
                {
                    _edgeSorter.Sort (candidateEdges, Edge.CompareByBounds);
                }
                else
                {
                    // Few changes: the changed edges are lifted out backwards, leaving the rest in
                    // order, and each is reinserted at its place.
                    for ( int index = candidateEdges.Count - 1 ; index >= 0 ; index-- )
                    {
                        if ( candidateEdges [index].WeightChanged )
                        {
                            _resortingList.Add (candidateEdges [index]);
                            candidateEdges.RemoveAt (index);
                        }
                    }
                    // Reorder those edges whose weights have changed
                    foreach ( Edge changedEdge in _resortingList )
                    {
                        // When no equal element is found, BinarySearch returns the bitwise
                        // complement of the insertion point, and ~ turns it back into that index.
                        int changedIndex = candidateEdges.BinarySearch (changedEdge, Edge.CompareByBounds);
                        candidateEdges.Insert (~changedIndex, changedEdge);
                    }
                    _resortingList.Clear ();
                }

                // Randomly fix one of the best edges
                edge = candidateEdges [0];
                // The walk stops at the first success with probability 0.7 per edge; if every draw
                // fails, which for n edges happens with probability 0.3^n, the first edge stays
                // chosen.
                for ( int index = 0 ; index < candidateEdges.Count ; index++ )
                {
                    if ( _random.NextDouble () < _pickEdgeProbability )
                    {
                        edge = candidateEdges [index];
                        break;
                    }
                }
            }

            return (edge != null);
        }

        /// <summary>
        /// Fixes the chosen edge and removes every competing candidate for its nodes. The edge is
        /// marked non-candidate before the ancestor restrictions run, so any compaction they do
        /// also drops it from candidateEdges; each later binary search therefore tolerates not
        /// finding its edge.
        /// </summary>
        void FixEdge (Edge edge, List<Edge> mapping, List<Edge> candidateEdges, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            // FIX EDGE
            edge.IsFixed = true;
            mapping.Add (edge);
            edge.IsCandidate = false;

            // Eliminate candidates that aren't valid because they are not in the right ancestry module, table row or page
            EliminateCandidatesUsingAncestors (edge, candidateEdges, leftMatchCandidates, rightMatchCandidates);

            // Remove it and all incompatible candidate matches from the candidate edges
            int candidateIndex = candidateEdges.BinarySearch (edge, Edge.CompareByBounds);
            // Not found when RestrictCandidatesToDescendants already compacted the list; the
            // search relies on the list still being in bound order.
            if ( candidateIndex >= 0 ) candidateEdges.RemoveAt (candidateIndex);

            // The no-match row is shared, so fixing an edge to the no-match slot leaves other
            // nodes' no-match options alone.
            if ( edge.LeftIndex != _leftLength )
            {
                List<int> leftCandidates = leftMatchCandidates [edge.LeftIndex];
                // Walks backwards so RemoveAt on leftCandidates keeps unvisited positions valid;
                // the fixed edge itself is no longer a candidate and stays in the list as the
                // node's match.
                for ( int matchCandidateEdgeIndex = leftCandidates.Count - 1 ; matchCandidateEdgeIndex >= 0 ; matchCandidateEdgeIndex-- )
                {
                    int rightIndex = leftCandidates [matchCandidateEdgeIndex];
                    Edge candidateEdge = _edges [edge.LeftIndex][rightIndex];
                    if ( candidateEdge.IsCandidate )
                    {
                        candidateEdge.IsCandidate = false;

                        candidateIndex = candidateEdges.BinarySearch (candidateEdge, Edge.CompareByBounds);
                        if ( candidateIndex >= 0 ) candidateEdges.RemoveAt (candidateIndex);

                        leftCandidates.RemoveAt (matchCandidateEdgeIndex);
                        // The other node's list is ascending, so its entry is found by binary
                        // search and removed.
                        candidateIndex = rightMatchCandidates [rightIndex].BinarySearch (candidateEdge.LeftIndex);
                        if ( candidateIndex >= 0 ) rightMatchCandidates [rightIndex].RemoveAt (candidateIndex);
                    }
                }
            }
            // Mirror for the right node's column.
            if ( edge.RightIndex != _rightLength )
            {
                List<int> rightCandidates = rightMatchCandidates [edge.RightIndex];
                for ( int matchCandidateEdgeIndex = rightCandidates.Count - 1 ; matchCandidateEdgeIndex >= 0 ; matchCandidateEdgeIndex-- )
                {
                    int leftIndex = rightCandidates [matchCandidateEdgeIndex];
                    Edge candidateEdge = _edges [leftIndex][edge.RightIndex];
                    if ( candidateEdge.IsCandidate )
                    {
                        candidateEdge.IsCandidate = false;

                        candidateIndex = candidateEdges.BinarySearch (candidateEdge, Edge.CompareByBounds);
                        if ( candidateIndex >= 0 ) candidateEdges.RemoveAt (candidateIndex);

                        rightCandidates.RemoveAt (matchCandidateEdgeIndex);
                        candidateIndex = leftMatchCandidates [leftIndex].BinarySearch (candidateEdge.RightIndex);
                        if ( candidateIndex >= 0 ) leftMatchCandidates [leftIndex].RemoveAt (candidateIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Applies table-row and page restrictions after an edge is fixed. For a real-to-real edge
        /// whose nodes are both still unrestricted and both sit in or under a DesignTableRow, every
        /// node in the left row's subtree is limited to matches inside the right row's subtree and
        /// the reverse; the same then happens for DesignReportPage. Passing null as candidateEdges
        /// lets CopyEdges apply this without compacting its list.
        /// </summary>
        void EliminateCandidatesUsingAncestors (Edge edge, List<Edge> candidateEdges, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            if ( ! edge.IsNoMatchEdge )
            {
                ComparisonNode leftTableRow, rightTableRow;
                // Both flags must be set; once a node has been restricted, or has had an edge
                // fixed, later edges on it skip the ancestor search entirely.
                if ( _leftNodesUnrestrictedByTableRow [edge.LeftIndex] && _rightNodesUnrestrictedByTableRow [edge.RightIndex]
                     && edge.Left.TryFindAncestorOrCurrent<DesignTableRow> (out leftTableRow)
                     && edge.Right.TryFindAncestorOrCurrent<DesignTableRow> (out rightTableRow) )
                {
                    // All table row descendants in this subtree must use a match in the whole of the corresponding subtree from the other tree
                    RestrictCandidatesToDescendants (leftTableRow, rightTableRow,
                                                     _leftNodesUnrestrictedByTableRow, _rightNodesUnrestrictedByTableRow,
                                                     candidateEdges, leftMatchCandidates, rightMatchCandidates);
                }

                // The page restriction uses its own flags, so it still applies to nodes already
                // restricted by a table row.
                ComparisonNode leftPage, rightPage;
                if ( _leftNodesUnrestrictedByPage [edge.LeftIndex] && _rightNodesUnrestrictedByPage [edge.RightIndex]
                    && edge.Left.TryFindAncestorOrCurrent<DesignReportPage> (out leftPage)
                    && edge.Right.TryFindAncestorOrCurrent<DesignReportPage> (out rightPage) )
                {
                    // All page descendants in this subtree must use a match in the whole of the corresponding subtree from the other tree
                    RestrictCandidatesToDescendants (leftPage, rightPage,
                                                     _leftNodesUnrestrictedByPage, _rightNodesUnrestrictedByPage,
                                                     candidateEdges, leftMatchCandidates, rightMatchCandidates);
                }
            }

            // Once we fix an edge for a node it becomes restricted forever.
            // This reduces the number of edge calculations required.
            if ( edge.Left != null )
            {
                // This runs for no-match edges too, so the real node on one side is marked
                // restricted although no subtree restriction was applied for it.
                _leftNodesUnrestrictedByTableRow [edge.LeftIndex] = false;
                _leftNodesUnrestrictedByPage [edge.LeftIndex] = false;
            }
            if ( edge.Right != null )
            {
                _rightNodesUnrestrictedByTableRow [edge.RightIndex] = false;
                _rightNodesUnrestrictedByPage [edge.RightIndex] = false;
            }
        }

        /// <summary>
        /// Example: with the left subtree spanning indices 4 to 7 and the right one 10 to 12, left
        /// node 5 with candidates [3, 11, 15, no-match] keeps [11, no-match]; edges (5, 3) and (5,
        /// 15) become non-candidates and 5 is removed from the lists of right nodes 3 and 15. The
        /// no-match option is always kept.
        /// </summary>
        void RestrictCandidatesToDescendants (ComparisonNode leftNode, ComparisonNode rightNode, bool [] leftUnrestrictedNodes, bool [] rightUnrestrictedNodes, List<Edge> candidateEdges, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            // Each subtree is handled as the contiguous index range from the node's Index to
            // GetLastSubtreeIndex().
            int leftFirstSubtreeIndex = leftNode.Index;
            int leftLastSubtreeIndex = leftNode.GetLastSubtreeIndex ();
            int rightFirstSubtreeIndex = rightNode.Index;
            int rightLastSubtreeIndex = rightNode.GetLastSubtreeIndex ();

            // For all nodes in the left subtree eliminate any current matches for nodes outside the right subtree
            for ( int index = leftFirstSubtreeIndex ; index <= leftLastSubtreeIndex ; index++ )
            {
                leftUnrestrictedNodes [index] = false; // Once we restrict this node it will never become unrestricted again
                List<int> candidates = leftMatchCandidates [index];
                // Backward walk for the same RemoveAt reason; the other side's list uses
                // List.Remove because the entry's position there is not known.
                for ( int candidateIndex = candidates.Count - 1 ; candidateIndex >= 0 ; candidateIndex-- )
                {
                    int rightIndex = candidates [candidateIndex];
                    if ( rightIndex != _rightLength ) // _rightLength is reserved for Edge.NoMatchEdge
                    {
                        if ( rightFirstSubtreeIndex > rightIndex || rightIndex > rightLastSubtreeIndex )
                        {
                            // We've eliminated an edge candidate
                            _edges [index][rightIndex].IsCandidate = false;
                            candidates.RemoveAt (candidateIndex);
                            // No need to update bounds since it will happen later when candidateEdges is updated.

                            rightMatchCandidates [rightIndex].Remove (index);
                        }
                    }
                }
            }

            // For all nodes in the right subtree eliminate any current matches for nodes outside the left subtree
            for ( int index = rightFirstSubtreeIndex ; index <= rightLastSubtreeIndex ; index++ )
            {
                rightUnrestrictedNodes [index] = false; // Once we restrict this node it will never become unrestricted again
                List<int> candidates = rightMatchCandidates [index];
                for ( int candidateIndex = candidates.Count - 1 ; candidateIndex >= 0 ; candidateIndex-- )
                {
                    int leftIndex = candidates [candidateIndex];
                    if ( leftIndex != _leftLength ) // _leftLength is reserved for Edge.NoMatchEdge
                    {
                        if ( leftFirstSubtreeIndex > leftIndex || leftIndex > leftLastSubtreeIndex )
                        {
                            // We've eliminated an edge candidate
                            _edges [leftIndex][index].IsCandidate = false;
                            candidates.RemoveAt (candidateIndex);
                            // No need to update bounds since it will happen later when candidateEdges is updated.

                            leftMatchCandidates [leftIndex].Remove (index);
                        }
                    }
                }
            }

            // This should be called before re-ordering the array, otherwise changed bounds might interfere with re-ordering of the array.
            if ( candidateEdges != null )
            {
                // With null, as from CopyEdges, the caller compacts the list itself.
                for ( int candidateIndex = candidateEdges.Count - 1 ; candidateIndex >= 0 ; candidateIndex-- )
                {
                    if ( ! candidateEdges [candidateIndex].IsCandidate ) candidateEdges.RemoveAt (candidateIndex);
                }
            }
        }

        /// <summary>
        /// Removes one edge's pair from both nodes' candidate lists, using binary search so both
        /// lists must be ascending; a missing entry is ignored.
        /// </summary>
        static void RemoveMatchCandidates (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            // Remove both edges from the indices.
            int index = leftMatchCandidates [edge.LeftIndex].BinarySearch (edge.RightIndex);
            if ( index > -1 ) leftMatchCandidates [edge.LeftIndex].RemoveAt (index);

            index = rightMatchCandidates [edge.RightIndex].BinarySearch (edge.LeftIndex);
            if ( index > -1 ) rightMatchCandidates [edge.RightIndex].RemoveAt (index);
        }

        /// <summary>
        /// Refreshes only the bounds that depend on the fixed edge's nodes: ancestry bounds of
        /// edges leaving each node's parent, whose child lists just changed, and sibling bounds of
        /// edges leaving each node's siblings. Disorder bounds depend on every list, so they are
        /// recomputed in full.
        /// </summary>
        void UpdateBounds (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            if ( edge.Left != null )
            {
                // A root node has no parent, so there are no ancestry bounds to refresh.
                ComparisonNode leftParent = edge.Left.Parent;
                int leftParentIndex = (leftParent == null) ? -1 : leftParent.Index;
                if ( leftParent != null )
                {
                    Parallel.ForEach (leftMatchCandidates [leftParentIndex],
                                      (rightIndex) =>
                                      {
                                          Edge parentCandidateEdge = _edges [leftParentIndex][rightIndex];

                                          // Fixed edges are already decided and no-match edges
                                          // carry no ancestry or sibling bounds.
                                          if ( ! parentCandidateEdge.IsFixed && ! parentCandidateEdge.IsNoMatchEdge )
                                          {
                                              parentCandidateEdge.UpperAncestryCost = AncestryCostUpperBound (parentCandidateEdge, leftMatchCandidates, rightMatchCandidates);
                                              parentCandidateEdge.LowerAncestryCost = AncestryCostLowerBound (parentCandidateEdge, leftMatchCandidates, rightMatchCandidates);
                                          }
                                      });
                }
                
                if ( edge.Left.HasSiblings )
                {
                    // Each sibling index touches only edges in its own row of _edges, so the
                    // parallel bodies write disjoint edges.
                    Parallel.ForEach (edge.Left.SiblingIndices,
                                      (siblingIndex) =>
                                      {
                                          foreach ( int rightIndex in leftMatchCandidates [siblingIndex] )
                                          {
                                              Edge siblingCandidateEdge = _edges [siblingIndex][rightIndex];

                                              if ( ! siblingCandidateEdge.IsFixed && ! siblingCandidateEdge.IsNoMatchEdge )
                                              {
                                                  siblingCandidateEdge.UpperSiblingCost = SiblingCostUpperBound (siblingCandidateEdge, leftMatchCandidates, rightMatchCandidates);
                                                  siblingCandidateEdge.LowerSiblingCost = SiblingCostLowerBound (siblingCandidateEdge, leftMatchCandidates, rightMatchCandidates);
                                              }
                                          }
                                      }
                                 );
                }
            }

            // Mirror for the right node, walking columns of _edges instead of rows.
            if ( edge.Right != null )
            {
                ComparisonNode rightParent = edge.Right.Parent;
                int rightParentIndex = (rightParent != null) ? rightParent.Index : -1;
                if ( rightParent != null )
                {
                    Parallel.ForEach (rightMatchCandidates [rightParentIndex],
                                      (leftIndex) =>
                                      {
                                          Edge parentCandidateEdge = _edges [leftIndex][rightParentIndex];

                                          if ( ! parentCandidateEdge.IsFixed && ! parentCandidateEdge.IsNoMatchEdge )
                                          {
                                              parentCandidateEdge.UpperAncestryCost = AncestryCostUpperBound (parentCandidateEdge, leftMatchCandidates, rightMatchCandidates);
                                              parentCandidateEdge.LowerAncestryCost = AncestryCostLowerBound (parentCandidateEdge, leftMatchCandidates, rightMatchCandidates);
                                          }
                                      });
                }

                if ( edge.Right.HasSiblings )
                {
                    // Each sibling index touches only its own column, keeping the parallel writes
                    // disjoint.
                    Parallel.ForEach (edge.Right.SiblingIndices,
                                      (siblingIndex) =>
                                      {
                                          foreach ( int leftIndex in rightMatchCandidates [siblingIndex] )
                                          {
                                              Edge siblingCandidateEdge = _edges [leftIndex][siblingIndex];

                                              if ( ! siblingCandidateEdge.IsFixed && ! siblingCandidateEdge.IsNoMatchEdge )
                                              {
                                                  siblingCandidateEdge.UpperSiblingCost = SiblingCostUpperBound (siblingCandidateEdge, leftMatchCandidates, rightMatchCandidates);
                                                  siblingCandidateEdge.LowerSiblingCost = SiblingCostLowerBound (siblingCandidateEdge, leftMatchCandidates, rightMatchCandidates);
                                              }
                                          }
                                      }
                                 );
                }
            }

            // Since parent, left sibling and right sibling costs have all changed, update all bounds using the new bounds for all of these.
            CalculateDisorderBounds (leftMatchCandidates, rightMatchCandidates);
        }

        /// <summary>
        /// Prices a finished mapping: disorder bounds are recomputed on the end-of-iteration
        /// candidate lists, then each edge's cost is computed, stored on the edge and summed.
        /// </summary>
        double GetCost (List<Edge> mapping, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            CalculateDisorderBounds (leftMatchCandidates, rightMatchCandidates);

            double totalCost = 0.0d;
            foreach ( Edge edge in mapping )
            {
                totalCost += GetCost (edge, leftMatchCandidates, rightMatchCandidates);
            }

            return totalCost;
        }

        /// <summary>
        /// Maps cost to exp(-0.5 × cost): cost 0 gives 1, cost 2 about 0.37, cost 10 about 0.0067;
        /// PerformComparison compares the ratio of two such values.
        /// </summary>
        double ObjectiveFunction (double cost)
        {
            return Math.Exp (-_slopeOfObjectiveFunction * cost);
        }

        /// <summary>
        /// Exchanges the two references; for lists, no elements are copied.
        /// </summary>
        static void Swap<T> (ref T first, ref T second)
        {
            T third = first;
            first = second;
            second = third;
        }

        /// <summary>
        /// Sums relabelling, ancestry and sibling costs with the edge's UpperDisorderCost and
        /// stores the total in Cost, which PerformComparison later copies to ReferenceCost.
        /// No-match edges return their existing Cost unchanged.
        /// </summary>
        double GetCost (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            // NoMatchEdge and its children has zero cost
            if ( ! edge.IsNoMatchEdge )
            {
                edge.Cost = edge.RelabellingCost
                            + GetAncestryCost (edge, leftMatchCandidates, rightMatchCandidates)
                            + GetSiblingCost (edge, leftMatchCandidates, rightMatchCandidates)
                            + edge.UpperDisorderCost;
            }

            return edge.Cost;
        }

        /// <summary>
        /// Counts, on each side, the children whose candidate list has no entry among the other
        /// node's children, each adding AncestryWeight. Example: left children 4 and 5 against
        /// right children [10, 11]; child 4 with candidates [10, no-match] costs nothing, child 5
        /// with [12] adds 1. Here a no-match entry does not count as a match, unlike in
        /// AncestryCostLowerBound.
        /// </summary>
        double GetAncestryCost (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            int ancestryCost = 0;

            if ( edge.Left.HasChildren || edge.Right.HasChildren )
            {
                if ( edge.Left.HasChildren )
                {
                    // Remove any child edges in the left node that are not matched anywhere in the right node
                    foreach ( int childIndex in edge.Left.ChildIndices )
                    {
                        if ( ! ExistsEdgeInSet (leftMatchCandidates [childIndex], edge.Right.ChildIndices) )
                        {
                            ancestryCost++;
                        }
                    }
                }

                if ( edge.Right.HasChildren )
                {
                    // Remove any child edges in the right node that are not matched anywhere in the left node
                    foreach ( int childIndex in edge.Right.ChildIndices )
                    {
                        if ( ! ExistsEdgeInSet (rightMatchCandidates [childIndex], edge.Left.ChildIndices) )
                        {
                            ancestryCost++;
                        }
                    }
                }
            }

            return AncestryWeight * ancestryCost;
        }

        /// <summary>
        /// Each side contributes divergent / (invariant × families), and the sum is scaled by
        /// SiblingWeight. Example: 2 divergent left siblings, invariant 3 and 2 families give 2 / 6
        /// ≈ 0.333; with no divergent right siblings the right term is 0, so the cost is 1.5 ×
        /// 0.333 = 0.5.
        /// </summary>
        double GetSiblingCost (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            GetDivergentSiblings (edge, leftMatchCandidates, rightMatchCandidates, out var leftDivergent, out var rightDivergent);
            GetInvariantSiblings (edge, leftMatchCandidates, rightMatchCandidates, out var leftInvariant, out var rightInvariant);
            GetSiblingFamilies (edge, leftMatchCandidates, rightMatchCandidates, out var leftFamilies, out var rightFamilies);
            double cost = ((double)leftDivergent / (leftInvariant * leftFamilies)) + ((double)rightDivergent / (rightInvariant * rightFamilies));

            return SiblingWeight * cost;
        }

        /// <summary>
        /// Counts siblings on each side whose candidate lists hold any index outside the other
        /// node's siblings; the two-argument overload passes -1, so a no-match entry counts as
        /// outside.
        /// </summary>
        private void GetDivergentSiblings (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates, out int leftDivergent, out int rightDivergent)
        {
            leftDivergent = 0;
            rightDivergent = 0;

            if ( edge.Left.HasSiblings || edge.Right.HasSiblings )
            {
                if ( edge.Left.HasSiblings )
                {
                    // Count any left sibling edges that once fixed will end up using either a right sibling
                    // or a child of the left sibling.
                    foreach ( int leftSiblingIndex in edge.Left.SiblingIndices )
                    {
                        if ( ExistsEdgeOutOfSet (leftMatchCandidates [leftSiblingIndex], edge.Right.SiblingIndices) )
                        {
                            leftDivergent++;
                        }
                    }
                }
                if ( edge.Right.HasSiblings )
                {
                    // Count any right sibling edges that once fixed will end up using either a left sibling
                    // or a child of the right sibling.
                    foreach ( int rightSiblingIndex in edge.Right.SiblingIndices )
                    {
                        if ( ExistsEdgeOutOfSet (rightMatchCandidates [rightSiblingIndex], edge.Left.SiblingIndices) )
                        {
                            rightDivergent++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts each count at 1 and adds every sibling with at least one candidate among the
        /// other node's siblings, so this factor of the divisor is never below 1.
        /// </summary>
        void GetInvariantSiblings (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates, out int leftInvariant, out int rightInvariant)
        {
            leftInvariant = 1;
            rightInvariant = 1;

            if ( edge.Left.HasSiblings || edge.Right.HasSiblings )
            {
                if ( edge.Left.HasSiblings )
                {
                    // If left siblings use only right siblings then they will contribute to the invariant cost.
                    foreach ( int leftSiblingIndex in edge.Left.SiblingIndices )
                    {
                        if ( ExistsEdgeInSet (leftMatchCandidates [leftSiblingIndex], edge.Right.SiblingIndices) )
                        {
                            leftInvariant++;
                        }
                    }
                }

                if ( edge.Right.HasSiblings )
                {
                    // If right siblings use only left siblings then they will contribute to the invariant cost.
                    foreach ( int rightSiblingIndex in edge.Right.SiblingIndices )
                    {
                        if ( ExistsEdgeInSet (rightMatchCandidates [rightSiblingIndex], edge.Left.SiblingIndices) )
                        {
                            rightInvariant++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts, per side, the distinct parents in the other tree under which this node's
        /// siblings have fixed matches. Each fixed sibling match contributes its matched node's
        /// parent index, -1 for a matched node without a parent and Int32.MinValue for the no-match
        /// slot, so these cases count as separate families without colliding with real indices. A
        /// side with no fixed sibling matches gets 0.
        /// </summary>
        void GetSiblingFamilies (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates, out int leftFamilies, out int rightFamilies)
        {
            leftFamilies = 0;
            rightFamilies = 0;

            HashSet<int> parentIndices = new HashSet<int> ();
            foreach ( ComparisonNode leftSiblingNode in edge.Left.Siblings )
            {
                foreach ( int candidateIndex in leftMatchCandidates [leftSiblingNode.Index] )
                {
                    // Only fixed edges count, so families reflect decided matches rather than
                    // possible ones.
                    if ( _edges [leftSiblingNode.Index][candidateIndex].IsFixed )
                    {
                        if ( candidateIndex == _rightLength )
                        {
                            // The 'match' is the artificial no-match edge.
                            parentIndices.Add (Int32.MinValue);
                        }
                        else
                        {
                            ComparisonNode rightSiblingNode = _rightTree [candidateIndex];
                            parentIndices.Add (rightSiblingNode.Parent?.Index ?? -1);
                        }
                    }
                }
            }
            leftFamilies = parentIndices.Count;

            parentIndices.Clear ();
            foreach ( ComparisonNode rightSiblingNode in edge.Right.Siblings )
            {
                int siblingIndex = rightSiblingNode.Index;
                foreach ( int candidateIndex in rightMatchCandidates [rightSiblingNode.Index] )
                {
                    if ( _edges [candidateIndex][siblingIndex].IsFixed )
                    {
                        if ( candidateIndex == _leftLength )
                        {
                            // The 'match' is the artificial no-match edge.
                            parentIndices.Add (Int32.MinValue);
                        }
                        else
                        {
                            ComparisonNode leftSiblingNode = _leftTree [candidateIndex];
                            parentIndices.Add (leftSiblingNode.Parent?.Index ?? -1);
                        }
                    }
                }
            }
            rightFamilies = parentIndices.Count;
        }

        /// <summary>
        /// Counts children on each side that could still be matched outside the other node's
        /// children; the trailing no-match entry is ignored, so a child whose only other option is
        /// no match adds nothing.
        /// </summary>
        double AncestryCostUpperBound (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            int ancestryCost = 0;
            if ( edge.Left.HasChildren || edge.Right.HasChildren )
            {
                if ( edge.Left.HasChildren )
                {
                    // Remove any child edges in the left node that are not matched anywhere in the right node
                    foreach ( int childIndex in edge.Left.ChildIndices )
                    {
                        if ( ExistsEdgeOutOfSet (leftMatchCandidates [childIndex], edge.Right.ChildIndices, _rightLength) )
                        {
                            ancestryCost++;
                        }
                    }
                }

                if ( edge.Right.HasChildren )
                {
                    // Remove any child edges in the right node that are not matched anywhere in the left node
                    foreach ( int childIndex in edge.Right.ChildIndices )
                    {
                        if ( ExistsEdgeOutOfSet (rightMatchCandidates [childIndex], edge.Left.ChildIndices, _leftLength) )
                        {
                            ancestryCost++;
                        }
                    }
                }
            }

            return AncestryWeight * ancestryCost;
        }

        /// <summary>
        /// Counts children that have no candidate inside the other node's children and cannot go
        /// unmatched; passing the no-match index lets ExistsEdgeInSet treat a no-match option as
        /// being in the set.
        /// </summary>
        double AncestryCostLowerBound (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            int ancestryCost = 0;

            if ( edge.Left.HasChildren || edge.Right.HasChildren )
            {
                if ( edge.Left.HasChildren )
                {
                    // Remove any child edges in the left node that are not matched anywhere in the right node
                    foreach ( int childIndex in edge.Left.ChildIndices )
                    {
                        if ( ! ExistsEdgeInSet (leftMatchCandidates [childIndex], edge.Right.ChildIndices, _rightLength) )
                        {
                            ancestryCost++;
                        }
                    }
                }

                if ( edge.Right.HasChildren )
                {
                    // Remove any child edges in the right node that are not matched anywhere in the left node
                    foreach ( int childIndex in edge.Right.ChildIndices )
                    {
                        if ( ! ExistsEdgeInSet (rightMatchCandidates [childIndex], edge.Left.ChildIndices, _leftLength) )
                        {
                            ancestryCost++;
                        }
                    }
                }
            }

            return AncestryWeight * ancestryCost;
        }

        /// <summary>
        /// Upper sibling bound from the most divergent and fewest invariant siblings. Example: left
        /// 2 divergent over invariant 1 and right 1 over 2 give 2 + 0.5 = 2.5, scaled to 1.875.
        /// </summary>
        double SiblingCostUpperBound (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            DivergentSiblingUpperBounds (edge, leftMatchCandidates, rightMatchCandidates, out var divergentLeft, out var divergentRight);
            InvariantSiblingLowerBounds (edge, leftMatchCandidates, rightMatchCandidates, out var invariantLeft, out var invariantRight);
            double cost = ((double)divergentLeft / invariantLeft) + ((double)divergentRight / invariantRight);

            // 0.75 equals SiblingWeight / 2, the factor GetSiblingCost applies when there are
            // exactly two families.
            return 0.75 * cost; // 0.75 accounts for average of family.  Do not use SiblingWeight here since family calculation has been omitted.
        }

        /// <summary>
        /// Lower sibling bound from the fewest divergent and most invariant siblings, with
        /// divergent + 1 in the place of the family count. Example: left 1 divergent with invariant
        /// 2 gives 1 / (2 × 2) = 0.25; right 0 divergent gives 0; the bound is 1.5 × 0.25 = 0.375.
        /// </summary>
        double SiblingCostLowerBound (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            DivergentSiblingLowerBounds (edge, leftMatchCandidates, rightMatchCandidates, out var divergentLeft, out var divergentRight);
            InvariantSiblingUpperBounds (edge, leftMatchCandidates, rightMatchCandidates, out var invariantLeft, out var invariantRight);
            // The + 1 keeps the divisor non-zero when no sibling diverges, giving a term of 0.
            double leftIncludingFamilies = divergentLeft + 1;
            double rightIncludingFamilies = divergentRight + 1;
            double cost = (divergentLeft / (invariantLeft * leftIncludingFamilies) + divergentRight / (invariantRight * rightIncludingFamilies));

            return SiblingWeight * cost;
        }

        /// <summary>
        /// Counts siblings that might still be matched outside the other node's siblings, ignoring
        /// a trailing no-match entry.
        /// </summary>
        void DivergentSiblingUpperBounds (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates, out int leftUpperBound, out int rightUpperBound)
        {
            leftUpperBound = 0;
            rightUpperBound = 0;

            if ( edge.Left.HasSiblings || edge.Right.HasSiblings )
            {
                if ( edge.Left.HasSiblings )
                {
                    // Count any left sibling edges that could end up using either a right sibling
                    // or a child of the right sibling.
                    foreach ( int leftSiblingIndex in edge.Left.SiblingIndices )
                    {
                        if ( ExistsEdgeOutOfSet (leftMatchCandidates [leftSiblingIndex], edge.Right.SiblingIndices, _rightLength) )
                        {
                            leftUpperBound++;
                        }
                    }
                }

                if ( edge.Right.HasSiblings )
                {
                    // Count any right sibling edges that could end up using either a left sibling
                    // or a child of the left sibling.
                    foreach ( int rightSiblingIndex in edge.Right.SiblingIndices )
                    {
                        if ( ExistsEdgeOutOfSet (rightMatchCandidates [rightSiblingIndex], edge.Left.SiblingIndices, _leftLength) )
                        {
                            rightUpperBound++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts siblings that have no candidate among the other node's siblings and no no-match
        /// option, so they diverge whatever is chosen.
        /// </summary>
        void DivergentSiblingLowerBounds (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates, out int leftLowerBound, out int rightLowerBound)
        {
            leftLowerBound = 0;
            rightLowerBound = 0;

            if ( edge.Left.HasSiblings || edge.Right.HasSiblings )
            {
                if ( edge.Left.HasSiblings )
                {
                    // Count any left sibling edges that will not in any case end up using either a right sibling
                    // or a child of the right sibling.
                    foreach ( int leftSiblingIndex in edge.Left.SiblingIndices )
                    {
                        if ( ! ExistsEdgeInSet (leftMatchCandidates [leftSiblingIndex], edge.Right.SiblingIndices, _rightLength) )
                        {
                            leftLowerBound++;
                        }
                    }
                }

                if ( edge.Right.HasSiblings )
                {
                    // Count any right sibling edges that will not in any case end up using either a left sibling
                    // or a child of the left sibling.
                    foreach ( int rightSiblingIndex in edge.Right.SiblingIndices )
                    {
                        if ( ! ExistsEdgeInSet (rightMatchCandidates [rightSiblingIndex], edge.Left.SiblingIndices, _leftLength) )
                        {
                            rightLowerBound++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same counts as GetInvariantSiblings: 1 plus every sibling with at least one candidate
        /// among the other node's siblings.
        /// </summary>
        void InvariantSiblingUpperBounds (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates, out int leftUpperBound, out int rightUpperBound)
        {
            leftUpperBound = 1;
            rightUpperBound = 1;

            if ( edge.Left.HasSiblings || edge.Right.HasSiblings )
            {
                if ( edge.Left.HasSiblings )
                {
                    // If left siblings can use only right siblings then they will contribute to the invariant cost.
                    foreach ( int leftSiblingIndex in edge.Left.SiblingIndices )
                    {
                        if ( ExistsEdgeInSet (leftMatchCandidates [leftSiblingIndex], edge.Right.SiblingIndices) )
                        {
                            leftUpperBound++;
                        }
                    }
                }

                if ( edge.Right.HasSiblings )
                {
                    // If right siblings can use only left siblings then they will contribute to the invariant cost.
                    foreach ( int rightSiblingIndex in edge.Right.SiblingIndices )
                    {
                        if ( ExistsEdgeInSet (rightMatchCandidates [rightSiblingIndex], edge.Left.SiblingIndices) )
                        {
                            rightUpperBound++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 1 plus every sibling whose real candidates all lie among the other node's siblings,
        /// ignoring a trailing no-match entry; such siblings stay invariant whatever is chosen.
        /// </summary>
        void InvariantSiblingLowerBounds (Edge edge, List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates, out int leftLowerBound, out int rightLowerBound)
        {
            leftLowerBound = 1;
            rightLowerBound = 1;

            if ( edge.Left.HasSiblings || edge.Right.HasSiblings )
            {
                if ( edge.Left.HasSiblings )
                {
                    // If left siblings must all use only right siblings then they will contribute to the invariant cost.
                    foreach ( int leftSiblingIndex in edge.Left.SiblingIndices )
                    {
                        if ( AllEdgesInSet (leftMatchCandidates [leftSiblingIndex], edge.Right.SiblingIndices, _rightLength) )
                        {
                            leftLowerBound++;
                        }
                    }
                }

                if ( edge.Right.HasSiblings )
                {
                    // If right siblings must all use only left siblings then they will contribute to the invariant cost.
                    foreach ( int rightSiblingIndex in edge.Right.SiblingIndices )
                    {
                        if ( AllEdgesInSet (rightMatchCandidates [rightSiblingIndex], edge.Left.SiblingIndices, _leftLength) )
                        {
                            rightLowerBound++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For every real candidate edge (m, r), counts the nodes that would cross it: left nodes
        /// before m that can be matched after r, or left nodes after m that can be matched before
        /// r. The upper count takes any node that could cross, the lower only nodes whose candidate
        /// range forces the crossing. Each right node's candidates are swept upward accumulating
        /// the before-m counts, which are stacked, then popped in descending order while
        /// accumulating the after-m counts; the second half mirrors this for every left node.
        /// </summary>
        void CalculateDisorderBounds (List<int> [] leftMatchCandidates, List<int> [] rightMatchCandidates)
        {
            // Per left node, its smallest and largest real right candidates, or -1 when it can
            // only go unmatched.
            GetMinAndMaxCandidateIndices (leftMatchCandidates, _rightLength, _leftMinCandidates, _leftMaxCandidates);

            int disorderLeft, disorderRight;
            // Example: right node 2 with left candidates [1, 3, no-match], left node 0 spanning
            // right candidates 3 to 4, node 1 only 2, node 2 only no-match, node 3 spanning 0 to
            // 2. Going up, node 0 counts for m = 1 in both counters (4 > 2, 3 ≥ 2), pushing (1, 1,
            // 1); nodes 1 and 2 add nothing, pushing (3, 1, 1). Going down, edge (3, 2) gets 1 and
            // 1; for m = 1, node 3 counts in both (0 < 2, 2 ≤ 2), so edge (1, 2) gets 2 and 2.
            for ( int rightIndex = 0 ; rightIndex < _rightLength ; rightIndex++ )
            {
                disorderLeft = 0;
                disorderRight = 0;
                // previousLeft only moves forward, so counts accumulate over the ascending
                // candidates and each left node is examined once per right node.
                int previousLeft = 0;
                foreach ( int matchIndex in rightMatchCandidates [rightIndex] )
                {
                    if ( matchIndex != _leftLength )
                    {
                        for ( ; previousLeft < matchIndex ; previousLeft++ )
                        {
                            // -1 marks a node whose only option is no match; it cannot cross
                            // anything.
                            if ( _leftMinCandidates [previousLeft] != -1 )
                            {
                                if ( _leftMaxCandidates [previousLeft] > rightIndex )
                                {
                                    disorderLeft++;
                                    if ( _leftMinCandidates [previousLeft] >= rightIndex ) disorderRight++;
                                }
                            }
                        }
                        _disorderBoundsStack.Push (matchIndex, disorderLeft, disorderRight);
                    }
                }
                disorderLeft = 0;
                disorderRight = 0;
                // Second sweep from the last left node downwards; the stack returns candidates
                // largest first, so the after-m counts also accumulate in one pass.
                previousLeft = _leftLength - 1;
                while ( ! _disorderBoundsStack.IsEmpty )
                {
                    int nextLeft;
                    double nextUpperCostLeft, nextLowerCostLeft;
                    _disorderBoundsStack.Pop (out nextLeft, out nextUpperCostLeft, out nextLowerCostLeft);

                    for ( ; previousLeft > nextLeft ; previousLeft-- )
                    {
                        if ( _leftMinCandidates [previousLeft] != -1 )
                        {
                            if ( _leftMinCandidates [previousLeft] < rightIndex )
                            {
                                disorderLeft++;
                                if ( _leftMaxCandidates [previousLeft] <= rightIndex ) disorderRight++;
                            }
                        }
                    }

                    // Each edge's left-side disorder is its before-m count plus its after-m count;
                    // no-match candidates were never pushed and get no value here.
                    Edge candidateEdge = _edges [nextLeft][rightIndex];
                    candidateEdge.UpperDisorderCostLeft = nextUpperCostLeft + disorderLeft;
                    candidateEdge.LowerDisorderCostLeft = nextLowerCostLeft + disorderRight;
                }
            }

            // Mirror: per right node extremes, then sweeps over each left node's right candidates
            // to fill the right-side disorder fields.
            GetMinAndMaxCandidateIndices (rightMatchCandidates, _leftLength, _rightMinCandidates, _rightMaxCandidates);

            for ( int leftIndex = 0 ; leftIndex < _leftLength ; leftIndex++ )
            {
                disorderLeft = 0;
                disorderRight = 0;
                int previousRight = 0;
                foreach ( int matchIndex in leftMatchCandidates [leftIndex] )
                {
                    if ( matchIndex != _rightLength )
                    {
                        for ( ; previousRight < matchIndex ; previousRight++ )
                        {
                            if ( _rightMinCandidates [previousRight] != -1 )
                            {
                                if ( _rightMaxCandidates [previousRight] > leftIndex )
                                {
                                    disorderLeft++;
                                    if ( _rightMinCandidates [previousRight] >= leftIndex ) disorderRight++;
                                }
                            }
                        }
                        _disorderBoundsStack.Push (matchIndex, disorderLeft, disorderRight);
                    }
                }
                disorderLeft = 0;
                disorderRight = 0;
                previousRight = _rightLength - 1;
                while ( ! _disorderBoundsStack.IsEmpty )
                {
                    int nextRight;
                    double nextUpperCostRight, nextLowerCostRight;
                    _disorderBoundsStack.Pop (out nextRight, out nextUpperCostRight, out nextLowerCostRight);

                    for ( ; previousRight > nextRight ; previousRight-- )
                    {
                        if ( _rightMinCandidates [previousRight] != -1 )
                        {
                            if ( _rightMinCandidates [previousRight] < leftIndex )
                            {
                                disorderLeft++;
                                if ( _rightMaxCandidates [previousRight] <= leftIndex ) disorderRight++;
                            }
                        }
                    }

                    Edge candidateEdge = _edges [leftIndex][nextRight];
                    candidateEdge.UpperDisorderCostRight = nextUpperCostRight + disorderLeft;
                    candidateEdge.LowerDisorderCostRight = nextLowerCostRight + disorderRight;
                }
            }
        }

        /// <summary>
        /// Fills the min and max real candidate index per real node; the loop stops one short of
        /// the array length to skip the no-match slot's list. Examples with no-match index 9: [2,
        /// 5, 9] gives 2 and 5, [3, 9] gives 3 and 3, [4] gives 4 and 4, [9] gives -1 and -1. It
        /// relies on ascending lists with the no-match index last.
        /// </summary>
        void GetMinAndMaxCandidateIndices (List<int> [] matchCandidates, int noMatchIndex, int [] minCandidates, int [] maxCandidates)
        {
            // Find min and max candidate indices
            for ( int index = 0 ; index < matchCandidates.Length - 1 ; index++ )
            {
                int numberOfCandidates = matchCandidates [index].Count;
                if ( numberOfCandidates == 1 )
                {
                    int match = matchCandidates [index][0];
                    if ( match == noMatchIndex ) match = -1;
                    minCandidates [index] = match;
                    maxCandidates [index] = match;
                }
                else
                {
                    minCandidates [index] = matchCandidates [index][0];
                    if ( matchCandidates [index][numberOfCandidates - 1] != noMatchIndex )
                    {
                        maxCandidates [index] = matchCandidates [index][numberOfCandidates - 1];
                    }
                    else
                    {
                        maxCandidates [index] = matchCandidates [index][numberOfCandidates - 2];
                    }
                }
            }
        }

        /// <summary>
        /// Overload passing -1, which disables the no-match trimming below.
        /// </summary>
        bool ExistsEdgeOutOfSet (List<int> matchIndices, List<int> indices)
        {
            return ExistsEdgeOutOfSet (matchIndices, indices, -1);
        }

        /// <summary>
        /// Merges two ascending lists and reports whether some real candidate is absent from
        /// indices. Example: [2, 5, 9] against [2, 9] is true at 5, which is below the current
        /// other entry 9 and so cannot appear later; with no-match index 10, [2, 9, 10] is trimmed
        /// to [2, 9] and gives false.
        /// </summary>
        bool ExistsEdgeOutOfSet (List<int> matchIndices, List<int> indices, int noMatchIndex)
        {
            // A query with the only_has_out() operator
            // counts the elements in the match set that are not in the other set
            // i.e. (match_set - other_set).count

            int matchCount = matchIndices.Count;
            // The no-match index sorts last, so only the final entry needs checking; the > 0 test
            // lets -1 turn trimming off.
            if ( noMatchIndex > 0 && matchCount > 0 && matchIndices [matchCount - 1] == noMatchIndex ) matchCount--;

            // With no other set, any remaining real candidate is outside it.
            if ( indices == null ) return (matchCount > 0);

            int matchIndex = 0;
            int otherIndex = 0;
            while ( matchIndex < matchCount && otherIndex < indices.Count )
            {
                if ( matchIndices [matchIndex] == indices [otherIndex] )
                {
                    matchIndex++;
                    otherIndex++;
                }
                else
                {
                    if ( matchIndices [matchIndex] < indices [otherIndex] ) return true;
                    otherIndex++;
                }
            }

            // Candidates left over after indices is exhausted are also outside it.
            return matchIndex < matchCount;
        }

        /// <summary>
        /// Overload passing -1, so a trailing no-match entry never counts as in the set.
        /// </summary>
        bool ExistsEdgeInSet (List<int> matchIndices, List<int> indices)
        {
            return ExistsEdgeInSet (matchIndices, indices, -1);
        }

        /// <summary>
        /// Returns true as soon as the two ascending lists share an index; failing that, when a
        /// no-match index is given, a trailing no-match candidate also counts as in the set.
        /// Example: [1, 4, 7] against [3, 4] meets at 4; [1, 7, 9] against [3, 4] with no-match 9
        /// shares nothing but returns true for the trailing 9.
        /// </summary>
        bool ExistsEdgeInSet (List<int> matchIndices, List<int> indices, int noMatchIndex)
        {
            // A query with the only_have_only() operator
            // counts the number of elements that are in both sets
            // i.e. (match_set + other_set).count

            if ( matchIndices.Count > 0 )
            {
                // Lists whose ranges do not overlap cannot share an index, so the merge is
                // skipped.
                if ( indices != null && indices.Count > 0
                     && matchIndices [matchIndices.Count - 1] >= indices [0] && indices [indices.Count - 1] >= matchIndices [0] )
                {
                    int matchIndex = 0;
                    int otherIndex = 0;
                    while ( matchIndex < matchIndices.Count && otherIndex < indices.Count )
                    {
                        if ( matchIndices [matchIndex] == indices [otherIndex] )
                        {
                            return true;
                        }

                        if ( matchIndices [matchIndex] < indices [otherIndex] )
                        {
                            matchIndex++;
                        }
                        else
                        {
                            otherIndex++;
                        }
                    }
                }
                if ( noMatchIndex > 0 )
                {
                    return matchIndices [matchIndices.Count - 1] == noMatchIndex;
                }
            }
            return false;
        }

        /// <summary>
        /// True when every real candidate, ignoring a trailing no-match entry, appears in indices.
        /// Example with no-match 9: [3, 6, 9] against [3, 4, 6] is true, while [2, 6] is false
        /// because 2 is below the first other entry.
        /// </summary>
        bool AllEdgesInSet (List<int> matchIndices, List<int> indices, int noMatchIndex)
        {
            int matchCount = matchIndices.Count;
            if ( matchCount > 0 && matchIndices [matchCount - 1] == noMatchIndex ) matchCount--;

            // An empty or missing set accepts only a node whose sole option is no match.
            if ( indices == null || indices.Count == 0 ) return (matchCount == 0);
            // A node with no real candidate is not counted as inside a non-empty set.
            if ( matchCount == 0 ) return false;
            // With distinct entries, more candidates than targets cannot all fit.
            if ( matchCount > indices.Count ) return false;

            int matchIndex = 0;
            int otherIndex = 0;
            while ( matchIndex < matchCount && otherIndex < indices.Count )
            {
                if ( matchIndices [matchIndex] == indices [otherIndex] )
                {
                    matchIndex++;
                    otherIndex++;
                }
                else
                {
                    // Both lists are ascending, so a candidate below the current target cannot
                    // appear later.
                    if ( matchIndices [matchIndex] < indices [otherIndex] ) return false;
                    otherIndex++;
                }
            }

            return matchIndex == matchCount;
        }

        /// <summary>
        /// Fixed-capacity stack of (candidate index, upper count, lower count) triples kept in
        /// parallel arrays, reused across every sweep of CalculateDisorderBounds; each sweep
        /// empties it before the next begins.
        /// </summary>
        private class DisorderBoundsStack
        {
            private int _topOfStack;
            private int[] _candidateIndices;
            private double[] _upperDisorderCosts;
            private double[] _lowerDisorderCosts;

            internal DisorderBoundsStack (int requiredSize)
            {
                _topOfStack = -1;
                _candidateIndices = new int[requiredSize];
                _upperDisorderCosts = new double[requiredSize];
                _lowerDisorderCosts = new double[requiredSize];
            }

            public bool IsEmpty
            {
                get
                {
                    return (_topOfStack == -1);
                }
            }

            /// <summary>
            /// Push does no capacity check; the size given to the constructor bounds how many
            /// entries may be pending.
            /// </summary>
            internal void Push (int candidateIndex, double upperDisorderCost, double lowerDisorderCost)
            {
                _topOfStack++;
                _candidateIndices[_topOfStack] = candidateIndex;
                _upperDisorderCosts[_topOfStack] = upperDisorderCost;
                _lowerDisorderCosts[_topOfStack] = lowerDisorderCost;
            }

            /// <summary>
            /// Pop on an empty stack returns -1 for every value and changes nothing; popped slots
            /// are zeroed.
            /// </summary>
            internal void Pop (out int candidateIndex, out double upperDisorderCost, out double lowerDisorderCost)
            {
                candidateIndex = -1;
                upperDisorderCost = -1.0;
                lowerDisorderCost = -1.0;

                if (_topOfStack >= 0)
                {
                    candidateIndex = _candidateIndices [_topOfStack];
                    upperDisorderCost = _upperDisorderCosts [_topOfStack];
                    lowerDisorderCost = _lowerDisorderCosts [_topOfStack];

                    _candidateIndices [_topOfStack] = 0;
                    _upperDisorderCosts [_topOfStack] = 0.0;
                    _lowerDisorderCosts [_topOfStack] = 0.0;

                    _topOfStack--;
                }
            }
        }
    }
}
