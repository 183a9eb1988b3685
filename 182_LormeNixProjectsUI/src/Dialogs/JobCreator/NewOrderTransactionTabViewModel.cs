using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Projects.UI.Services;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// The job creator's tab for a new order transaction (its reference and purchase order number
    /// rules check it): the controller's selected transaction, the statuses it may start in, and
    /// the values an export file fills in (category, customer, number of structures, site). Save
    /// puts the controller's transactions under the project and stores them.
    /// </summary>
    public class NewOrderTransactionTabViewModel : ValidatableViewModel, IJobCreatorInput
    {
        private readonly JobCreatorController _controller;
        private readonly GroupService _groupService;
        private readonly ListCollectionView _transactionStatuses;
        private bool _isCreatingFromExportFile;

        public NewOrderTransactionTabViewModel(JobCreatorController controller, GroupService groupService)
        {
            _controller = controller;
            _groupService = groupService;

            var statuses = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusBlockDetailManagerBC, TransactionStatusBlockDetail>()
                .GetInheritableInitialTransactionStatuses(_controller.Project?.Facility)
                .Where(x => x.IsActive)
                .ToList();
            _transactionStatuses = new ListCollectionView(statuses);

            // The transaction's own status is the current one where it is offered, else the first.
            var current = statuses.FirstOrDefault(x => OrderTransaction != null && x.TransactionStatusId == OrderTransaction.TransactionStatusesId);
            if (current != null)
            {
                _transactionStatuses.MoveCurrentTo(current);
            }

            _transactionStatuses.CurrentChanged += OnTransactionStatusChanged;
            OnTransactionStatusChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised where the purchase order number box should push its text into the transaction
        /// (its requirement changed).
        /// </summary>
        public event EventHandler RequestPurchaseOrderRefresh;

        /// <summary>
        /// The transaction the tab edits: the controller's selected one.
        /// </summary>
        public OrderTransaction OrderTransaction => _controller.SelectedOrderTransaction.Value;

        /// <summary>
        /// The statuses the transaction may start in; the current one is the transaction's.
        /// </summary>
        public ICollectionView TransactionStatuses => _transactionStatuses;

        /// <summary>
        /// Whether the transaction needs a purchase order number (the group settings of its
        /// project decide).
        /// </summary>
        public bool IsPurchaseOrderNumberRequired
        {
            get
            {
                return OrderTransaction != null
                    && _groupService.CheckIsPurchaseOrderNumberRequired(OrderTransaction, _controller.Project);
            }
        }

        /// <summary>
        /// Whether the tab's values come from an export file.
        /// </summary>
        public bool IsCreatingFromExportFile
        {
            get { return _isCreatingFromExportFile; }
            set { Set(ref _isCreatingFromExportFile, value); }
        }

        /// <summary>
        /// Gives the transaction the order category of this name (compared without case); an
        /// unknown name leaves the category as it is.
        /// </summary>
        public void SetCategory(string categoryName)
        {
            if (string.IsNullOrWhiteSpace(categoryName) || OrderTransaction == null)
            {
                return;
            }

            var category = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.OrderCategory)
                .FirstOrDefault(x => string.Equals(x.Value, categoryName.Trim(), StringComparison.OrdinalIgnoreCase));
            if (category != null)
            {
                OrderTransaction.Category = category;
                OrderTransaction.CategoryId = category.Id;
                OnPropertyChanged(nameof(OrderTransaction));
            }
        }

        /// <summary>
        /// Makes the customer of this name (compared without case) the transaction's; an unknown
        /// name leaves the customer as it is.
        /// </summary>
        public void SelectCustomer(string customerName)
        {
            if (string.IsNullOrWhiteSpace(customerName) || OrderTransaction == null)
            {
                return;
            }

            var customer = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().GetList().OfType<CompanyProfile>()
                .FirstOrDefault(x => string.Equals(x.Name, customerName.Trim(), StringComparison.OrdinalIgnoreCase));
            if (customer != null)
            {
                OrderTransaction.CustomerId = customer.Id;
                _controller.CustomerId.Value = customer.Id;
            }
        }

        /// <summary>
        /// The number of structures the job creator makes under the transaction (at least one).
        /// </summary>
        public void SetNumberOfStructures(int numberOfStructures)
        {
            _controller.NumberOfStructures.Value = Math.Max(1, numberOfStructures);
        }

        /// <summary>
        /// Puts the site name, lot and address into the transaction's job site.
        /// </summary>
        public void SetSiteAddress(JobCreatorSiteAddress siteAddress)
        {
            if (OrderTransaction != null)
            {
                ApplySiteAddress(OrderTransaction.JobSiteInfo, siteAddress);
            }
        }

        /// <summary>
        /// Copies a site address from an export file into a job site; blank values leave what the
        /// job site holds.
        /// </summary>
        internal static void ApplySiteAddress(JobSiteInfo jobSiteInfo, JobCreatorSiteAddress siteAddress)
        {
            if (jobSiteInfo == null || siteAddress == null)
            {
                return;
            }

            jobSiteInfo.SiteName = string.IsNullOrWhiteSpace(siteAddress.SiteName) ? jobSiteInfo.SiteName : siteAddress.SiteName;
            jobSiteInfo.LotNumber = string.IsNullOrWhiteSpace(siteAddress.LotNumber) ? jobSiteInfo.LotNumber : siteAddress.LotNumber;

            var address = jobSiteInfo.PostalAddress;
            if (address == null)
            {
                address = new PostalAddress(jobSiteInfo);
                jobSiteInfo.PostalAddresses.Add(address);
            }

            address.Street = string.IsNullOrWhiteSpace(siteAddress.Address1) ? address.Street : siteAddress.Address1;
            address.Street2 = string.IsNullOrWhiteSpace(siteAddress.Address2) ? address.Street2 : siteAddress.Address2;
            address.City = string.IsNullOrWhiteSpace(siteAddress.City) ? address.City : siteAddress.City;
            address.State = string.IsNullOrWhiteSpace(siteAddress.State) ? address.State : siteAddress.State;
            address.PostalCode = string.IsNullOrWhiteSpace(siteAddress.PostalCode) ? address.PostalCode : siteAddress.PostalCode;
        }

        /// <summary>
        /// Puts each of the controller's transactions under the project and stores it: a new one
        /// is inserted and given its attachment folder, one already stored (a copied project
        /// stores its transactions with it) is updated.
        /// </summary>
        public IList<BrokenRule> Save(bool copyJobFiles)
        {
            var brokenRules = new List<BrokenRule>();
            var orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            Project project = _controller.Project;

            foreach (OrderTransaction orderTransaction in _controller.OrderTransactions)
            {
                orderTransaction.ProjectId = project.Id;
                if (project.DatabaseId.HasValue)
                {
                    orderTransaction.ProjectDbId = project.DatabaseId.Value;
                }

                if (!orderTransaction.DatabaseId.HasValue)
                {
                    if (!project.OrderTransactions.Contains(orderTransaction))
                    {
                        project.OrderTransactions.Add(orderTransaction);
                    }

                    brokenRules.AddRange(orderTransactionManagerBC.Insert(orderTransaction));
                    if (brokenRules.Any())
                    {
                        break;
                    }

                    orderTransaction.AttachmentPath = OrderTransactionManagerBC.GenerateTransactionAttachmentFolderPath(orderTransaction, project);
                }

                brokenRules.AddRange(orderTransactionManagerBC.Update(orderTransaction));
                if (brokenRules.Any())
                {
                    break;
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// A stored transaction is read again from the database, dropping the tab's changes; a new
        /// one is only in memory and goes with the dialog.
        /// </summary>
        public void CancelChanges()
        {
            var orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            foreach (OrderTransaction orderTransaction in _controller.OrderTransactions.Where(x => x.DatabaseId.HasValue))
            {
                orderTransactionManagerBC.Get(orderTransaction.Id, orderTransaction.DatabaseId);
            }
        }

        public void Cleanup()
        {
            _transactionStatuses.CurrentChanged -= OnTransactionStatusChanged;
        }

        private void OnTransactionStatusChanged(object sender, EventArgs e)
        {
            var detail = _transactionStatuses.CurrentItem as TransactionStatusBlockDetail;
            if (detail != null && OrderTransaction != null)
            {
                OrderTransaction.TransactionStatusesId = detail.TransactionStatusId;
            }

            OnPropertyChanged(nameof(IsPurchaseOrderNumberRequired));
            RequestPurchaseOrderRefresh?.Invoke(this, EventArgs.Empty);
        }
    }
}
