using System.Collections.Generic;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.TractGroups
{
    /// <summary>
    /// Read tract group args container
    /// </summary>
    public class ReadTractGroupArgs
    {
        #region Fields
        private readonly string _filepath;
        private readonly IProgressDialogWindowViewModel _progressDialogWindowViewModel;
        private readonly OrderTransaction _orderTransaction;
        /// <summary>
        /// The list is the caller's reference and not a copy. It can be null if the caller passes
        /// null.
        /// </summary>
        private List<string> _availableGroups;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadTractGroupArgs"/> class.
        /// </summary>
        /// <param name="filepath">filepath</param>
        /// <param name="orderTransaction">order transaction</param>
        /// <param name="progressDialogWindowViewModel">progress dialog window view model</param>
        /// <param name="availableGroups">list of valid groups</param>
        public ReadTractGroupArgs(string filepath, OrderTransaction orderTransaction, IProgressDialogWindowViewModel progressDialogWindowViewModel, List<string> availableGroups)
        {
            // Values are stored as given with no validation, so an empty or null path is only
            // caught by whoever reads it.
            _filepath = filepath;
            _orderTransaction = orderTransaction;
            _progressDialogWindowViewModel = progressDialogWindowViewModel;
            _availableGroups = availableGroups;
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
        /// Gets a list of available groups for import
        /// </summary>
        public List<string> AvailableGroups
        {
            get
            {
                // The caller's list is returned directly, so changes to it are visible to every
                // holder of the reference.
                return _availableGroups;
            }
        }
        #endregion Properties
    }
}
