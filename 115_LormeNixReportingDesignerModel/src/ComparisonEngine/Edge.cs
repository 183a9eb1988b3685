/*
 * Represents one candidate pairing between a node of the left sequence and a node of the right
 * sequence, or a one-sided no-match edge when either node is null, and scores it for a matching
 * search. The final Weight is built lazily from nullable caches: Weight depends on UpperCost and
 * LowerCost, which in turn depend on the relabelling cost, the ancestry and sibling costs, and the
 * scaled disorder costs. Each component setter clears every cache above it, so the next read
 * recomputes the chain. Static helpers then post-process a finished mapping: SplitCrossMatches
 * keeps only the longest non-crossing chain of matches, and SortEdgesForDisplay interleaves
 * one-sided edges among the matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.DesignerModel.ComparisonEngine
{
    internal class Edge
    {
        #region Private Properties

        /// <summary>
        /// Identity used by Equals and GetHashCode, so two edges over the same nodes are still
        /// distinct objects in hashed collections.
        /// </summary>
        private Guid _id;
        private EdgeMap _map;
        private ComparisonNode _left;
        private ComparisonNode _right;
        /// <summary>
        /// For a missing node the index is the map's length on that side, giving one-sided edges a
        /// position after the real indices of that sequence.
        /// </summary>
        private int _leftIndex;
        private int _rightIndex;
        private bool _isFixed;
        private bool _isCandidate;
        private bool _isNoMatchEdge;
        private double _cost;
        private double _referenceCost;
        private double _relabellingCost;
        /// <summary>
        /// Nullable caches where null means stale; the matching getters recompute and store the
        /// value on the next read.
        /// </summary>
        private double? _weight;
        private double? _upperCost;
        private double? _lowerCost;
        /// <summary>
        /// Component costs fed by callers through the setters below; each one invalidates the
        /// caches built from it.
        /// </summary>
        private double _upperAncestryCost;
        private double _lowerAncestryCost;
        private double _upperSiblingCost;
        private double _lowerSiblingCost;
        private double? _upperDisorderCost;
        private double? _lowerDisorderCost;
        /// <summary>
        /// Raw disorder amounts that RefreshUpperDisorderCost and RefreshLowerDisorderCost scale by
        /// the sequence lengths.
        /// </summary>
        private double _upperDisorderCostLeft;
        private double _upperDisorderCostRight;
        private double _lowerDisorderCostLeft;
        private double _lowerDisorderCostRight;

        #endregion

        #region Public Properties

        public ComparisonNode Left { get { return _left; } }
        public int LeftIndex { get { return _leftIndex; } }
        public ComparisonNode Right { get { return _right; } }
        public int RightIndex { get { return _rightIndex; } }
        public bool IsFixed { get { return _isFixed; } set { _isFixed = value; } }
        public bool IsCandidate { get { return _isCandidate; } set { _isCandidate = value; } }
        public bool IsFixedOrCandidate { get { return IsFixed || IsCandidate; } }
        public bool IsNoMatchEdge { get { return _isNoMatchEdge; } }
        public double Cost { get { return _cost; } set { _cost = value; } }
        public double ReferenceCost { get { return _referenceCost; } set { _referenceCost = value; } }
        public double RelabellingCost { get { return _relabellingCost; } }
        /// <summary>
        /// True after any component setter or Reset has cleared the weight cache and before Weight
        /// is next read.
        /// </summary>
        public bool WeightChanged { get { return !_weight.HasValue; } }
        /// <summary>
        /// Reading this may run RefreshWeight, which in turn refreshes UpperCost, LowerCost and
        /// both disorder costs if their caches were cleared.
        /// </summary>
        public double Weight { get { return _weight.HasValue ? _weight.Value : RefreshWeight(); } }
        public double UpperCost { get { return _upperCost.HasValue ? _upperCost.Value : RefreshUpperCost(); } }
        public double UpperAncestryCost
        {
            get { return _upperAncestryCost; }
            // Caches are cleared only when the value really changes, so writing the same value
            // again keeps the cached Weight.
            set
            {
                if (_upperAncestryCost != value)
                {
                    _upperAncestryCost = value;
                    _upperCost = null;
                    _weight = null;
                }
            }
        }
        public double UpperSiblingCost
        {
            get { return _upperSiblingCost; }
            set
            {
                if (_upperSiblingCost != value)
                {
                    _upperSiblingCost = value;
                    _upperCost = null;
                    _weight = null;
                }
            }
        }
        public double UpperDisorderCost { get { return _upperDisorderCost.HasValue ? _upperDisorderCost.Value : RefreshUpperDisorderCost(); } }
        /// <summary>
        /// Changing either disorder side clears three caches: the scaled disorder cost, the upper
        /// cost built from it, and the weight.
        /// </summary>
        public double UpperDisorderCostLeft
        {
            get { return _upperDisorderCostLeft; }
            set
            {
                if (_upperDisorderCostLeft != value)
                {
                    _upperDisorderCostLeft = value;
                    _upperDisorderCost = null;
                    _upperCost = null;
                    _weight = null;
                }
            }
        }
        public double UpperDisorderCostRight
        {
            get { return _upperDisorderCostRight; }
            set
            {
                if (_upperDisorderCostRight != value)
                {
                    _upperDisorderCostRight = value;
                    _upperDisorderCost = null;
                    _upperCost = null;
                    _weight = null;
                }
            }
        }
        public double LowerCost { get { return _lowerCost.HasValue ? _lowerCost.Value : RefreshLowerCost(); } }
        public double LowerAncestryCost
        {
            get { return _lowerAncestryCost; }
            set
            {
                if (_lowerAncestryCost != value)
                {
                    _lowerAncestryCost = value;
                    _lowerCost = null;
                    _weight = null;
                }
            }
        }
        public double LowerSiblingCost
        {
            get { return _lowerSiblingCost; }
            set
            {
                if (_lowerSiblingCost != value)
                {
                    _lowerSiblingCost = value;
                    _lowerCost = null;
                    _weight = null;
                }
            }
        }
        public double LowerDisorderCost { get { return _lowerDisorderCost.HasValue ? _lowerDisorderCost.Value : RefreshLowerDisorderCost(); } }
        public double LowerDisorderCostLeft
        {
            get { return _lowerDisorderCostLeft; }
            set
            {
                if (_lowerDisorderCostLeft != value)
                {
                    _lowerDisorderCostLeft = value;
                    _lowerDisorderCost = null;
                    _lowerCost = null;
                    _weight = null;
                }
            }
        }
        public double LowerDisorderCostRight
        {
            get { return _lowerDisorderCostRight; }
            set
            {
                if (_lowerDisorderCostRight != value)
                {
                    _lowerDisorderCostRight = value;
                    _lowerDisorderCost = null;
                    _lowerCost = null;
                    _weight = null;
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// When either node is null, the edge has fixed costs of 5 and a disorder cost of 0. Those
        /// cached values hold until a component setter clears them. After that they are recomputed
        /// from a relabelling cost of 0.
        /// </summary>
        public Edge(EdgeMap map, ComparisonNode left, ComparisonNode right)
        {
            _id = Guid.NewGuid();
            _map = map;
            _left = left;
            _leftIndex = _left != null ? _left.Index : _map.LeftLength;
            _right = right;
            _rightIndex = _right != null ? _right.Index : _map.RightLength;
            _isCandidate = true;
            if (left == null || right == null)
            {
                _isNoMatchEdge = true;
                _cost = 5;
                _upperCost = 5;
                _lowerCost = 5;
                _upperDisorderCost = 0;
                _lowerDisorderCost = 0;
            }
            else
            {
                // The relabelling cost is the mean of the two directional costs scaled by 7. For
                // example, directional costs of 0.2 and 0.4 average to 0.3, which gives 2.1.
                _relabellingCost = 7 * 0.5 * (left.GetRelabellingCost(right) + right.GetRelabellingCost(left));
            }
        }

        #endregion

        #region Public Methodss

        public override bool Equals(object obj)
        {
            var edge = obj as Edge;
            return edge != null && this._id == edge._id;
        }

        public override int GetHashCode()
        {
            return this._id.GetHashCode();
        }

        /// <summary>
        /// Formats as left and right index, then the two type names; string.Format renders a null
        /// name as empty, so a one-sided edge shows nothing on its missing side.
        /// </summary>
        public override string ToString()
        {
            return string.Format
            (
                "({0}, {1}) : {2}-{3}"
                , _leftIndex, _rightIndex
                , _left == null ? null : _left.TypeName
                , _right == null ? null : _right.TypeName
            );
        }

        /// <summary>
        /// Returns the edge to an unfixed candidate. For a matched edge, every component cost is
        /// zeroed and every cache cleared. The relabelling cost is kept, because it depends only on
        /// the two nodes. A no-match edge keeps its preset cached costs.
        /// </summary>
        public void Reset()
        {
            _isFixed = false;
            _isCandidate = true;
            if (!_isNoMatchEdge)
            {
                _weight = null;
                _upperCost = null;
                _lowerCost = null;
                _upperAncestryCost = 0;
                _lowerAncestryCost = 0;
                _upperSiblingCost = 0;
                _lowerSiblingCost = 0;
                _upperDisorderCost = null;
                _upperDisorderCostLeft = 0;
                _upperDisorderCostRight = 0;
                _lowerDisorderCost = null;
                _lowerDisorderCostLeft = 0;
                _lowerDisorderCostRight = 0;
            }
        }

        /// <summary>
        /// Returns a new list, leaving the input list unchanged. Every matched edge outside the
        /// longest chain that increases in both indices is replaced by a left-only and a right-only
        /// edge. For example, with matches (0,1), (1,0) and (2,2), the chain found is (1,0) then
        /// (2,2), so (0,1) becomes two one-sided edges.
        /// </summary>
        public static List<Edge> SplitCrossMatches(List<Edge> mapping)
        {
            var sorted = new List<Edge>(mapping);
            // The longest-chain search expects edges ordered by left index and then by right
            // index.
            sorted.Sort(CompareByIndex);
            var longestOrderedSublist = FindLongestOrderedSublist(sorted);
            int j = 0;
            for (int i = 0; i < sorted.Count; i++)
            {
                var edge = sorted[i];
                if (edge.IsNoMatchEdge)
                {
                    continue;
                }
                // The chain is in the same order as the sorted list, so one forward pointer j is
                // enough to recognise its members.
                if (j < longestOrderedSublist.Length && edge.LeftIndex == longestOrderedSublist[j].LeftIndex && edge.RightIndex == longestOrderedSublist[j].RightIndex)
                {
                    j++;
                    continue;
                }
                Edge otherHalf;
                // The left-only half replaces the edge in place and the right-only half goes right
                // after it. The next iteration reaches that inserted half and skips it as a
                // no-match edge.
                sorted[i] = edge.SplitCrossMatch(out otherHalf);
                sorted.Insert(i + 1, otherHalf);
            }
            // Sorting again places the new one-sided edges by their indices; their missing side
            // uses the map length.
            sorted.Sort(CompareByIndex);
            return sorted;
        }

        /// <summary>
        /// Splits the mapping into left-only, right-only and matched edges, each group keeping its
        /// input order. The groups are then merged. Before each match, the merge emits left-only
        /// edges whose left index is smaller, then right-only edges whose right index is smaller.
        /// Remaining one-sided edges go at the end.
        /// </summary>
        public static List<Edge> SortEdgesForDisplay(List<Edge> mapping)
        {
            var mapped = new List<Edge>();
            var nonMatchRight = new List<Edge>();
            var nonMatchLeft = new List<Edge>();
            foreach (var e in mapping)
            {
                // An edge with no right node goes here, and so does one with both nodes null.
                if (e.Right == null)
                {
                    nonMatchRight.Add(e);
                }
                else if (e.Left == null)
                {
                    nonMatchLeft.Add(e);
                }
                else
                {
                    mapped.Add(e);
                }
            }
            var sorted = new List<Edge>(mapping.Count);
            int iNonMatchRight = 0;
            int iNonMatchLeft = 0;
            for (int iMatch = 0; iMatch < mapped.Count; iMatch++)
            {
                var edge = mapped[iMatch];
                while (iNonMatchRight < nonMatchRight.Count && nonMatchRight[iNonMatchRight].LeftIndex < edge.LeftIndex)
                {
                    sorted.Add(nonMatchRight[iNonMatchRight++]);
                }
                while (iNonMatchLeft < nonMatchLeft.Count && nonMatchLeft[iNonMatchLeft].RightIndex < edge.RightIndex)
                {
                    sorted.Add(nonMatchLeft[iNonMatchLeft++]);
                }
                sorted.Add(edge);
            }
            while (iNonMatchRight < nonMatchRight.Count)
            {
                sorted.Add(nonMatchRight[iNonMatchRight++]);
            }
            while (iNonMatchLeft < nonMatchLeft.Count)
            {
                sorted.Add(nonMatchLeft[iNonMatchLeft++]);
            }
            return sorted;
        }

        #endregion

        #region Private Methods

        private double RefreshWeight()
        {
            // For example, UpperCost 2 and LowerCost 3 give 2 × (3 + 1) = 8; a no-match edge with
            // its preset costs gives 5 × 6 = 30. The + 1 keeps a LowerCost of 0 from zeroing the
            // weight.
            _weight = UpperCost * (LowerCost + 1);
            return _weight.Value;
        }

        private double RefreshUpperCost()
        {
            _upperCost = _relabellingCost + _upperAncestryCost + _upperSiblingCost + UpperDisorderCost;
            return _upperCost.Value;
        }

        private double RefreshLowerCost()
        {
            _lowerCost = _relabellingCost + _lowerAncestryCost + _lowerSiblingCost + LowerDisorderCost;
            return _lowerCost.Value;
        }

        private double RefreshUpperDisorderCost()
        {
            // Each raw disorder amount is divided by its sequence length and the sum doubled. For
            // example, 3 of 10 on the left and 2 of 4 on the right give 2 × (0.3 + 0.5) = 1.6.
            _upperDisorderCost = 2 * ((_upperDisorderCostLeft / _map.LeftLength) + (_upperDisorderCostRight / _map.RightLength));
            return _upperDisorderCost.Value;
        }

        private double RefreshLowerDisorderCost()
        {
            _lowerDisorderCost = 2 * ((_lowerDisorderCostLeft / _map.LeftLength) + (_lowerDisorderCostRight / _map.RightLength));
            return _lowerDisorderCost.Value;
        }

        /// <summary>
        /// Both halves are new edges with new ids and default candidate state; this edge itself is
        /// not changed.
        /// </summary>
        private Edge SplitCrossMatch(out Edge right)
        {
            right = new Edge(this._map, null, this._right);
            return new Edge(this._map, this._left, null);
        }

        /// <summary>
        /// Finds the longest run of matched edges whose left and right indices both strictly
        /// increase, skipping no-match edges. For an empty list, or one with only no-match edges,
        /// length stays 0 and the result is an empty array.
        /// </summary>
        private static Edge[] FindLongestOrderedSublist(List<Edge> mapping)
        {
            // O(n log n) implementation as given here: https://en.wikipedia.org/wiki/Longest_increasing_subsequence

            int[] predecessor = new int[mapping.Count];
            // Slot k holds the list position of the edge ending the best chain of length k found
            // so far. Slot 0 is unused by chains and serves as the predecessor of length-1 chains.
            int[] subsequenceEndIndex = new int[mapping.Count + 1];
            int length = 0;
            for (int iNewEnd = 0; iNewEnd < mapping.Count; iNewEnd++)
            {
                var edge = mapping[iNewEnd];
                if (edge.IsNoMatchEdge)
                    continue;
                int min = 1, max = length;
                // Binary search over chain lengths 1 to length. It finds the first length whose
                // end edge is not strictly below the current edge in both indices. The current
                // edge then extends the chain one shorter than that.
                while (min <= max)
                {
                    // Rounding the midpoint up keeps mid at 1 or more, so slot 0 is never probed.
                    var mid = (int)Math.Ceiling((min + max)/2.0);
                    var endEdge = mapping[subsequenceEndIndex[mid]];
                    if (endEdge.LeftIndex < edge.LeftIndex && endEdge.RightIndex < edge.RightIndex)
                        min = mid + 1;
                    else
                        max = mid - 1;
                }
                var newEndIndex = min;

                // Records the chain end this edge extends so the result can be walked back
                // afterwards.
                predecessor[iNewEnd] = subsequenceEndIndex[newEndIndex - 1];
                subsequenceEndIndex[newEndIndex] = iNewEnd;

                if (newEndIndex > length)
                    length = newEndIndex;
            }

            // Starts from the end of the longest chain and follows predecessors backwards, filling
            // the array from its last slot.
            var iEnd = subsequenceEndIndex[length]; var edges = new Edge[length];

            for (int resultIndex = length - 1; resultIndex >= 0; resultIndex--)
            {
                edges[resultIndex] = mapping[iEnd];
                iEnd = predecessor[iEnd];
            }

            return edges;
        }

        #endregion

        #region Comparers

        /// <summary>
        /// Shared comparer instances, each created lazily on first use.
        /// </summary>
        internal static readonly IndexComparer CompareByIndex = IndexComparer.Instance;
        internal static readonly BoundsComparer CompareByBounds = BoundsComparer.Instance;
        internal static readonly ReferenceCostComparer CompareByReferenceCost = ReferenceCostComparer.Instance;

        internal class IndexComparer : IComparer<Edge>
        {
            private static IndexComparer _instance;
            private IndexComparer() { }
            internal static IndexComparer Instance { get { if (_instance == null) { _instance = new IndexComparer(); } return _instance; } }
            public int Compare(Edge lhs, Edge rhs)
            {
                // Orders by left index first, then by right index, the order that
                // SplitCrossMatches relies on.
                int result = lhs.LeftIndex.CompareTo(rhs.LeftIndex);
                if (result == 0)
                {
                    // Right index is also checked to resolve crossing edges
                    result = lhs.RightIndex.CompareTo(rhs.RightIndex);
                }
                return result;
            }
        }

        internal class BoundsComparer : IComparer<Edge>
        {
            private static BoundsComparer _instance;
            private BoundsComparer() { }
            internal static BoundsComparer Instance { get { if (_instance == null) { _instance = new BoundsComparer(); } return _instance; } }
            public int Compare(Edge lhs, Edge rhs)
            {
                // Reading Weight may trigger recomputation, so sorting by this comparer refreshes
                // every stale edge it touches. Equal weights fall back to index order.
                var result = lhs.Weight.CompareTo(rhs.Weight);
                if (result != 0)
                {
                    return result;
                }
                return Edge.CompareByIndex.Compare(lhs, rhs);
            }
        }

        internal class ReferenceCostComparer : IComparer<Edge>
        {
            private static ReferenceCostComparer _instance;
            private ReferenceCostComparer() { }
            internal static ReferenceCostComparer Instance { get { if (_instance == null) { _instance = new ReferenceCostComparer(); } return _instance; } }
            public int Compare(Edge lhs, Edge rhs)
            {
                // Compares by reference cost only, with no tie-break, so edges with equal
                // reference costs compare as equal.
                return lhs.ReferenceCost.CompareTo(rhs.ReferenceCost);
            }
        }

        #endregion
    }
}
