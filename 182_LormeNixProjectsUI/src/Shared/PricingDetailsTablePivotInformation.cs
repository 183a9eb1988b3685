using DevExpress.Xpf.PivotGrid;

namespace LormeNix.Projects.UI.Shared
{
    /// <summary>
    /// Holds information about the pivot table to perform rounding operations. This includes the field that needs to be rounded, the rounding amount, the pivot field that controls the rounding
    /// and the control that houses the pivot table.
    /// </summary>
    public class PricingDetailsTablePivotInformation
    {
        private PivotGridField _focusedPivot;
        private PivotGridControl _pivotGridControl;
        private PivotGridField _roundingColumn;
        private LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.PricingFields _roundingField;
        private decimal? _nearestRoundingAmount;
        private bool _useCustomAmount;


        /// <summary>
        /// All values are captured at construction and exposed read-only, except the rounding
        /// amount, which can be replaced later.
        /// </summary>
        public PricingDetailsTablePivotInformation(PivotGridField focusedPivot, PivotGridControl pivotGridControl, PivotGridField roundingColumn, ProjectManagement.BusinessManagers.Financials.Shared.PricingFields roundingField, decimal? nearestRoundingAmount, bool useCustomAmount)
        {
            _focusedPivot = focusedPivot;
            _pivotGridControl = pivotGridControl;
            _roundingColumn = roundingColumn;
            _roundingField = roundingField;
            _nearestRoundingAmount = nearestRoundingAmount;
            _useCustomAmount = useCustomAmount;
        }

        public PivotGridField FocusedPivot
        {
            get { return _focusedPivot; }
        }
        public PivotGridControl PivotGridControl
        {
            get { return _pivotGridControl; }
        }
        public PivotGridField RoundingColumn
        {
            get { return _roundingColumn; }
        }
        public LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.PricingFields RoundingField
        {
            get { return _roundingField; }
        }
        /// <summary>
        /// Nullable, so a null amount is passed through unchanged and must be handled by whoever
        /// performs the rounding.
        /// </summary>
        public decimal? NearestRoundingAmount
        {
            get { return _nearestRoundingAmount; }
            // This is the only mutable member, so the amount can be adjusted after construction
            // while the field, column and control stay fixed.
            set { _nearestRoundingAmount = value; }
        }
        /// <summary>
        /// Fixed at construction, and nothing in this class relates it to the rounding amount.
        /// </summary>
        public bool UseCustomAmount
        {
            get { return _useCustomAmount; }
        }
    }
}
