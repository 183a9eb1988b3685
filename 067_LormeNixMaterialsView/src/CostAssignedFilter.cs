#region Using Directives
using System.Collections.Generic;
using System.Linq;

using LormeNix.Infrastructure.Resources;
using LormeNix.Materials.ModelAccess;
#endregion

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Provides options for filtering materials loaded from a MLM externally by whether they have an assigned cost.
    /// </summary>
    public abstract class CostAssignedFilter : HandleBase
    {
        #region Private Data
        private readonly string _name;
        private static readonly CostAssignedFilter[] _filters;
        #endregion
        #region Default Filter Instances
        /// <summary> Filter that keeps all items. </summary>
        public static readonly CostAssignedFilter Both;

        /// <summary> Filter that keeps only items with an assigned cost. </summary>
        public static readonly CostAssignedFilter Yes;

        /// <summary> Filter that keeps only items without an assigned cost. </summary>
        public static readonly CostAssignedFilter No;
        #endregion
        #region Property Accessors
        /// <summary>
        /// The name of the filter that will be displayed to the user.  Could be localized.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }
        #endregion
        #region Construction

        /// <summary>
        /// Construct. Used by the sub-classes.
        /// </summary>
        /// <param name="name"> The name of the filter that will be displayed to the user. Could be localized. </param>
        public CostAssignedFilter(string name)
        {
            _name = name;
        }

        /// <summary>
        /// The three shared instances are built once, in display order Both, Yes, No, and Filters
        /// returns that array.
        /// </summary>
        static CostAssignedFilter()
        {
            Both = new BothFilter();
            Yes = new YesFilter();
            No = new NoFilter();

            // Filters hands out this array itself, so its order is the order the options are
            // listed in.
            _filters = new CostAssignedFilter[] { Both, Yes, No };
        }
        #endregion

        #region Public methods

        /// <returns> A list of filters to display for this context. </returns>
        public static IEnumerable<CostAssignedFilter> Filters
        {
            get
            {
                return _filters;
            }
        }

        /// <summary>
        /// Returns a subset of the given instances.  Either all of them or just a subset.
        /// </summary>
        /// <param name="costs"> The list of costs to possibly subset. </param>
        /// <returns> An enumeration of the costs. </returns>
        public abstract IEnumerable<LengthCostHandle> Filter(IEnumerable<LengthCostHandle> costs);

        /// <summary>
        /// Returns a subset of the given instances.  Either all of them or just a subset.
        /// </summary>
        /// <param name="costs"> The list of costs to possibly subset. </param>
        /// <returns> An enumeration of the Material Display Handles. </returns>
        public abstract IEnumerable<MaterialDisplayHandle> Filter(IEnumerable<MaterialDisplayHandle> costs);
        #endregion Public methods

        #region Default Filters
        private sealed class BothFilter : CostAssignedFilter
        {
            public BothFilter()
                : base(MaterialManagementUIHelpers.GetComboBoxOptionString(ComboBoxOptions.Both))
            {
            }

            /// <summary>
            /// Passes the sequence through unchanged, including null.
            /// </summary>
            public override IEnumerable<LengthCostHandle> Filter(IEnumerable<LengthCostHandle> costs)
            {
                return costs;
            }

            public override IEnumerable<MaterialDisplayHandle> Filter(IEnumerable<MaterialDisplayHandle> costs)
            {
                return costs;
            }
        }

        private sealed class YesFilter : CostAssignedFilter
        {
            public YesFilter()
                : base(MaterialManagementUIHelpers.GetComboBoxOptionString(ComboBoxOptions.Yes))
            {
            }

            /// <summary>
            /// A cost counts as assigned when it is nonzero, so a cost of exactly 0 is treated as
            /// unassigned.
            /// </summary>
            public override IEnumerable<LengthCostHandle> Filter(IEnumerable<LengthCostHandle> costs)
            {
                return costs.Where(c => c.Cost != 0);
            }

            /// <summary>
            /// The Tag must be a LengthMaterialItem, or the cast throws when the sequence is
            /// enumerated.
            /// </summary>
            public override IEnumerable<MaterialDisplayHandle> Filter(IEnumerable<MaterialDisplayHandle> costs)
            {
                // Filtering is deferred; the predicate runs only when the result is enumerated.
                return costs.Where(c => ((LengthMaterialItem)c.Tag).HasCost);
            }
        }

        private sealed class NoFilter : CostAssignedFilter
        {
            public NoFilter()
                : base(MaterialManagementUIHelpers.GetComboBoxOptionString(ComboBoxOptions.No))
            {
            }

            public override IEnumerable<LengthCostHandle> Filter(IEnumerable<LengthCostHandle> costs)
            {
                // Exactly the complement of YesFilter for length costs, so Yes and No together
                // cover every item once.
                return costs.Where(c => c.Cost == 0);
            }

            public override IEnumerable<MaterialDisplayHandle> Filter(IEnumerable<MaterialDisplayHandle> costs)
            {
                // Uses HasZeroCost rather than !HasCost, so Yes and No for display handles are
                // complementary only if those two properties are.
                return costs.Where(c => ((LengthMaterialItem)c.Tag).HasZeroCost);
            }
        }
        #endregion Default Filters
    }
}
