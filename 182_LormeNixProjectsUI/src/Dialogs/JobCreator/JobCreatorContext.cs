/*
 * Bundles the entities the job creator dialog starts from (project, order transaction, structure,
 * customer) and fixes a CommonJobDialogMode chosen by which constructor overload is called. Most
 * public constructors chain to the private four-argument constructor to store the entities and
 * then set the mode in their own body. The project-only constructor stores just the project and
 * picks its mode from a category lookup. Only the view model can change after construction,
 * through RegisterViewModel.
 */
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.Utilities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System.Linq;
using System.Linq.Expressions;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// Context data shared by the job creator dialog.
    /// </summary>
    public class JobCreatorContext : ObservableObject
    {
        // Data required to make the dialog work, independent of what is going on in the UI
        private readonly Project _project;
        private readonly OrderTransaction _orderTransaction;
        private readonly Structure _structure;
        private readonly CompanyProfile _customer;
        private readonly CommonJobDialogMode _mode;
        /// <summary>
        /// Set only in CopyOrderTransactionMultiQuote mode; stays null for every other mode.
        /// </summary>
        private readonly long? _multiQuoteId;

        /// <summary>
        /// Null until RegisterViewModel is called, since no constructor assigns it.
        /// </summary>
        private JobCreatorViewModel _jobCreatorViewModel;

        public JobCreatorContext(bool isTractJob = false, bool isMultiFamilyJob = false)
            : this(null, null, null, null)
        {
            _mode = isTractJob ? CommonJobDialogMode.CreateNewTractProject : CommonJobDialogMode.CreateNew;
            // Runs after the tract check, so when both flags are true the multi-family mode
            // replaces the tract mode.
            _mode = isMultiFamilyJob ? CommonJobDialogMode.CreateNewMultiFamilyOrderProject : _mode;
        }

        public JobCreatorContext(Project project, CompanyProfile customer)
            : this(project, null, null, customer)
        {
            _mode = CommonJobDialogMode.CreateNew;
        }

        /// <summary>
        /// Does not chain to the private constructor, so order transaction, structure and customer
        /// stay null.
        /// </summary>
        public JobCreatorContext(Project project)
        {
            _project = project;

            // Takes the first project-category list item whose type is the tract category; if none
            // exists, the project is copied as a regular project.
            ApplicationSelectionListItem tractCategory = ApplicationSelectionListItemManagerBC
                .GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.ProjectCategory, false)
                .FirstOrDefault(x => x.ApplicationSelectionListItemType == ApplicationSelectionListItemType.TractProjectCategory);

            // The project's category is read only when a tract category item was found.
            if (tractCategory != null && _project.CategoryId == tractCategory.Id)
            {
                _mode = CommonJobDialogMode.CopyTractProjectFromExistingTractProject;
                return;
            }

            _mode = CommonJobDialogMode.CopyProjectFromExistingProject;
        }

        /// <summary>
        /// The multi-quote mode needs both flags; for example isMultiQuote true with
        /// copyOrderTransaction false falls through to CreateNew and multiQuoteId is not stored.
        /// </summary>
        public JobCreatorContext(Project project, OrderTransaction orderTransaction, bool copyOrderTransaction, bool isMultiQuote = false, long? multiQuoteId = null)
            : this(project, orderTransaction, null, null)
        {
            if (isMultiQuote && copyOrderTransaction)
            {
                _mode = CommonJobDialogMode.CopyOrderTransactionMultiQuote;
                _multiQuoteId = multiQuoteId;
                return;
            }

            _mode = copyOrderTransaction ? CommonJobDialogMode.CopyOrderTransactionToExistingProject : CommonJobDialogMode.CreateNew;
        }

        public JobCreatorContext(Project project, Structure structure)
            : this(project, null, structure, null)
        {
            _mode = CommonJobDialogMode.CopyStructureToExistingProject;
        }

        public JobCreatorContext(Structure structure)
            : this(null, null, structure, null)
        {
            _mode = CommonJobDialogMode.CopyStructureToNewProject;
        }

        public JobCreatorContext(OrderTransaction orderTransaction)
            : this(null, orderTransaction, null, null)
        {
            _mode = CommonJobDialogMode.CopyOrderTransactionToNewProject;
        }

        public JobCreatorContext(Project project, OrderTransaction orderTransaction, Structure structure)
            : this(project, orderTransaction, structure, null)
        {
            _mode = CommonJobDialogMode.CopyStructureToExistingOrderTransaction;
        }

        /// <summary>
        /// Sets no mode, so each chaining constructor must assign _mode in its body, which readonly
        /// fields allow inside constructors.
        /// </summary>
        private JobCreatorContext(Project project, OrderTransaction orderTransaction, Structure structure, CompanyProfile customer)
        {
            _project = project;
            _orderTransaction = orderTransaction;
            _structure = structure;
            _customer = customer;
        }


        public Project Project
        {
            get { return _project; }
        }

        public OrderTransaction OrderTransaction
        {
            get { return _orderTransaction; }
        }

        public Structure Structure
        {
            get { return _structure; }
        }

        public CompanyProfile Customer
        {
            get { return _customer; }
        }

        public CommonJobDialogMode Mode
        {
            get { return _mode; }
        }

        public long? MultiQuoteId
        {
            get { return _multiQuoteId; }
        }

        public JobCreatorViewModel JobCreatorViewModel
        {
            get { return _jobCreatorViewModel; }
        }

        /// <summary>
        /// Replaces any earlier view model and raises a change notification so bindings on
        /// JobCreatorViewModel pick up the new instance.
        /// </summary>
        public void RegisterViewModel(JobCreatorViewModel viewModel)
        {
            _jobCreatorViewModel = viewModel;
            OnPropertyChanged(() => JobCreatorViewModel);
        }
    }
}
