using System.Collections.ObjectModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;

namespace LormeNix.Projects.UI.TractGroups
{
    /// <summary>
    /// Tract group import args container
    /// </summary>
    public class ImportTractGroupArgs
    {
        #region Fields

        /// <summary>
        /// All values except SelectAll are fixed at construction. The holder stores references
        /// only, with no null checks or copying.
        /// </summary>
        private readonly string _filepath;
        private readonly IProgressDialogWindowViewModel _progressDialogWindowViewModel;
        private readonly OrderTransaction _orderTransaction;
        private readonly IPricingEngine _pricingEngine;
        /// <summary>
        /// This is the caller's own collection instance, so changes made by either side are visible
        /// to the other.
        /// </summary>
        private readonly ObservableCollection<TractGroupOptionDefinition> _tractGroupData;
        private readonly bool _includeDeliveryProduction;
        /// <summary>
        /// Defaults to true, so all columns are included unless a caller turns it off.
        /// </summary>
        private bool _selectAll = true;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportTractGroupArgs"/> class.
        /// </summary>
        /// <param name="filepath">filepath</param>
        /// <param name="orderTransaction">order transaction</param>
        /// <param name="pricingEngine">pricing engine</param>
        /// <param name="tractGroupData">valid data for the tract groups</param>
        /// <param name="progressDialogWindowViewModel">progress dialog window view model</param>
        /// <param name="includeDeliveryProduction">indicates whether or not to include delivery and production</param>
        public ImportTractGroupArgs(string filepath, OrderTransaction orderTransaction, IPricingEngine pricingEngine, ObservableCollection<TractGroupOptionDefinition> tractGroupData, IProgressDialogWindowViewModel progressDialogWindowViewModel, bool includeDeliveryProduction)
        {
            _filepath = filepath;
            _orderTransaction = orderTransaction;
            _progressDialogWindowViewModel = progressDialogWindowViewModel;
            _pricingEngine = pricingEngine;
            _tractGroupData = tractGroupData;
            // The flag is kept as given; this holder does not act on it.
            _includeDeliveryProduction = includeDeliveryProduction;
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the progress screen view model
        /// </summary>
        public IProgressDialogWindowViewModel ProgressDialogWindowViewModel
        {
            get
            {
                return _progressDialogWindowViewModel;
            }
        }

        /// <summary>
        /// Gets the filepath
        /// </summary>
        public string Filepath
        {
            get
            {
                return _filepath;
            }
        }

        /// <summary>
        /// Gets the order transaction
        /// </summary>
        public OrderTransaction OrderTransaction
        {
            get
            {
                return _orderTransaction;
            }
        }

        /// <summary>
        /// Gets the pricing engine
        /// </summary>
        public IPricingEngine PricingEngine
        {
            get
            {
                return _pricingEngine;
            }
        }

        /// <summary>
        /// Gets the tract group data
        /// </summary>
        public ObservableCollection<TractGroupOptionDefinition> TractGroupDatas
        {
            get
            {
                return _tractGroupData;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to include delivery and production
        /// </summary>
        public bool IncludeDeliveryProduction
        {
            get
            {
                return _includeDeliveryProduction;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not to include all columns by default in the data grid
        /// </summary>
        public bool SelectAll
        {
            get
            {
                return _selectAll;
            }
            set
            {
                // This is the only mutable member, and setting it raises no change notification.
                _selectAll = value;
            }
        }
        #endregion Properties
    }
}
