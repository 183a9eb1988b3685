/*
 * Builds the read-only state for a list of groups of one type, using the grouping node cached as
 * the controller's selection and the entity that owns those groups. The constructor does all the
 * work once. It picks a header for the group type. For invoice groups it counts invoiced items
 * against total items, calculates invoice group taxes and decides whether price fields show. It
 * then hands the grouping's view to the overview control's model and, depending on the group type,
 * loads scheme, workstation or supplier lookup lists that the view binds to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Prism.Events;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using ProjectsAssociatesProvider = LormeNix.Common.BusinessManagers.ProjectsAssociatesProvider;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.ApplicationFramework.AssociateParameters;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;

namespace LormeNix.Projects.UI.GroupLists
{
    /// <summary>
    /// Every property returns a field fixed in the constructor, and none raises a change
    /// notification, so the view shows the data as it stood when this instance was built.
    /// </summary>
    public sealed class GroupListViewModel : RestrictableViewModel
    {
        #region Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly IProjectsController _controller;
        private readonly ITransactionTaxCalculator _transactionTaxCalculator;

        private readonly GroupingViewModel _groupingViewModel;
        private readonly GroupOverviewUCViewModel _groupListUCViewModel;
        private readonly BaseEntity _parentEntity;
        private readonly string _groupsHeader;
        private readonly GroupType _groupType;
        private readonly ObservableCollection<IdValuePair> _cuttingSchemes;
        private readonly ObservableCollection<IdValuePair> _laborCostSchemes;
        /// <summary>
        /// Staging reuses the delivery header and Loading reuses the production header; the lookup
        /// below shows what happens to a group type with no entry.
        /// </summary>
        private readonly Dictionary<GroupType, string> _groupHeaders = new Dictionary<GroupType, string>
                                                                           {
                                                                               {GroupType.BandingPack, Resource.Header_BandingPackDetails},
                                                                               {GroupType.Invoice, Resource.Header_InvoiceGroupDetails},
                                                                               {GroupType.Delivery, Resource.Header_DeliveryGroupDetails},
                                                                               {GroupType.Production, Resource.Header_ProductionGroupDetails},
                                                                               {GroupType.Staging, Resource.Header_DeliveryGroupDetails},
                                                                               {GroupType.Loading, Resource.Header_ProductionGroupDetails},
                                                                               {GroupType.SupplierGroup, Resource.Header_SupplierGroupDetails}
                                                                           };
        private readonly List<IdValuePair> _laborCostSchemeIdValuePairs = new List<IdValuePair>();
        private readonly List<IdValuePair> _cuttingSchemeIdValuePairs = new List<IdValuePair>();
        private readonly List<IdValuePair> _workStationIdValuePairs = new List<IdValuePair> ();
        private readonly Facility _facility;
        /// <summary>
        /// The invoice values are set only for invoice groups; for other types the status and
        /// message stay null and the percentage stays 0.
        /// </summary>
        private readonly string _invoiceStatus;
        private readonly string _invoicedMessage;
        private readonly float _invoicedPercentage;
        /// <summary>
        /// Set only for invoice groups; for other group types it keeps the enum default,
        /// Visibility.Visible.
        /// </summary>
        private readonly Visibility _priceFieldsVisibility;
        /// <summary>
        /// Starts empty and is replaced outright by the service result for supplier groups; for
        /// every other group type it stays this empty list.
        /// </summary>
        private readonly List<IdValuePair> _supplierCompanyIdValuePairs = new List<IdValuePair>();

        #endregion

        #region Construction

        public GroupListViewModel(IEventAggregator eventAggregator, IProjectsController controller, IStructureService structureService,
                                  ITransactionTaxCalculator transactionTaxCalculator, GroupOverviewUCViewModel groupListUCViewModel)
            : base(controller, structureService, eventAggregator)
        {
            this._eventAggregator = eventAggregator;
            this._controller = controller;
            this._transactionTaxCalculator = transactionTaxCalculator;
            this._groupListUCViewModel = groupListUCViewModel;

            // The cast requires the cached selection to be a grouping node when this model is
            // built; the parent entity, group type and source view are read from it once and never
            // refreshed.
            this._groupingViewModel = (GroupingViewModel)this._controller.CachedSelectedObject;
            this._parentEntity = this._groupingViewModel.GetParentModel() as BaseEntity;
            this._groupType = this._groupingViewModel.GroupType;
            this._groupsHeader = string.Empty;

            // TryGetValue always writes its out argument, so for a group type with no entry the
            // header becomes null rather than the empty string assigned above.
            this._groupHeaders.TryGetValue(this._groupType, out this._groupsHeader);

            // The current project's facility scopes the privilege check, the workstation list and
            // the supplier list below.
            _facility = _controller.CachedCurrentProject.Facility;

            if (_groupType == GroupType.Invoice)
            {
                _invoiceStatus = string.Empty;

                var orderTransaction = _parentEntity as OrderTransaction;

                //get the count of the invoiced items in the invoice, in case the invoice is not editable right now
                //and grid is hidden, we need to present this infomration to user somehow.
                var totalInvoicedItems = 0;
                // Only GroupItem instances inside each invoice group are counted; if the parent is
                // not an OrderTransaction, both totals stay 0.
                if (orderTransaction != null)
                    totalInvoicedItems = orderTransaction.InvoiceGroups.Sum(
                        invoiceGroup => invoiceGroup.GroupItems.OfType<GroupItem>().Sum(item => item.Quantity));

                var totalItemsInTran = 0;
                if (orderTransaction != null)
                    totalItemsInTran = orderTransaction.Structures.Sum(structure => ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>()
                                                .GetItems(structure, false).Sum(item => (int) item.TotalQuantity));

                _invoicedMessage = string.Format(Resource.InvoiceGroup_InvoicedMessage, totalInvoicedItems, totalItemsInTran);
                // Integer arithmetic truncates before the result is stored as a float: 7 invoiced
                // of 9 gives 700 / 9 = 77, not 77.8. When the total is zero, 0 is used instead of
                // dividing by zero.
                _invoicedPercentage = totalItemsInTran != 0 ? (totalInvoicedItems * 100) / totalItemsInTran : 0;

                if (orderTransaction != null)
                    _transactionTaxCalculator.CalculateInvoiceGroupTaxAmount(orderTransaction.InvoiceGroups, orderTransaction, null);

                var privilege = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.Order, _facility);

                //override privilege if user had billing privileges
                if ((((int)privilege & (int)Privilege.Create) == (int)Privilege.Create))
                {
                    this._priceFieldsVisibility = Visibility.Visible;
                }
                else
                {
                     this._priceFieldsVisibility = Visibility.Collapsed;
                }
            }

            // The grouping's SourceView must be a ListCollectionView or the cast throws; the
            // overview control's model receives it as its items and this model as its parent
            // context.
            this._groupListUCViewModel.GroupUCItemsSource =(ListCollectionView)this._groupingViewModel.SourceView;
            this._groupListUCViewModel.ParentDataContext = this;

            // Production groups are keyed to their owning Structure and Loading groups to their
            // Project. The parent must be of that type and have a stored DatabaseId, because the
            // as-cast result and DatabaseId.Value are used without checks.
            if (_groupType == GroupType.Production || _groupType == GroupType.Loading)
            {
                IList<Type> types = new[]{typeof(LaborCostScheme), typeof(CuttingScheme)};

                GroupAssociatesParameter parameter = null;

                if (_groupType == GroupType.Loading)
                {
                    var project = _parentEntity as Project;

                    parameter = new GroupAssociatesParameter
                    {
                        OwnerType = typeof(Project),
                        GroupContainerId = project.DatabaseId.Value
                    };
                }
                else
                     if (_groupType == GroupType.Production)
                     {
                         var structure = _parentEntity as Structure;

                         parameter = new GroupAssociatesParameter
                         {
                             OwnerType = typeof(Structure),
                             GroupContainerId = structure.DatabaseId.Value
                         };
                     }
               
                //find Labor Cost Schemes and Cutting Schemes which are related to this project
                foreach (var keyValue in ProjectsAssociatesProvider.AssociatesProvider.GetAssociates(types, parameter))
                {
                    if (keyValue.Key == typeof(LaborCostScheme))
                    {
                        var laborCost = keyValue.Value as IEnumerable<IdValuePair>;

                        _laborCostSchemeIdValuePairs.AddRange(laborCost);  
                        this._laborCostSchemes = new ObservableCollection<IdValuePair>( _laborCostSchemeIdValuePairs);
                    }
                    else if (keyValue.Key == typeof(CuttingScheme))
                    {
                        var cuttingSchemes = keyValue.Value as IEnumerable<IdValuePair>;

                        _cuttingSchemeIdValuePairs.AddRange(cuttingSchemes); 
                        this._cuttingSchemes = new ObservableCollection<IdValuePair>(_cuttingSchemeIdValuePairs);
                    }
                }

                // Workstations are looked up by facility id alone, independent of the project or
                // structure parameter used for the schemes.
                _workStationIdValuePairs.AddRange(
                  ManagerBCMapper.Instance.GetManagerBC<FacilityWorkStationManagerBC, LormeNix.Administration.BusinessEntities.WorkStations.FacilityWorkStation>().GetFacilityWorkStationIdAndNames(_facility.Id));               
            }
            else if (_groupType == GroupType.SupplierGroup)
            {
                _supplierCompanyIdValuePairs = ManagerBCMapper.Instance
                                                .GetManagerBC<CompanyProfileManagerBC, Administration.BusinessEntities.InquiriesQuotesOrders.CompanyProfile>().
                                                    GetActiveSuppliersAtOrganization(_facility);
            }
        }

        #endregion

        #region Properties

        public GroupingViewModel GroupingViewModel
        {
            get { return this._groupingViewModel; }
        }

        public GroupOverviewUCViewModel GroupListUCViewModel
        {
            get { return this._groupListUCViewModel; }
        }

        public string GroupsHeader
        {
            get { return this._groupsHeader; }
        }     

        /// <summary>
        /// Null unless the group type is Production or Loading and the provider returned labor cost
        /// schemes; the same holds for CuttingSchemes.
        /// </summary>
        public ObservableCollection<IdValuePair> LaborCostSchemes
        {
            get { return this._laborCostSchemes; }
        }

        public ObservableCollection<IdValuePair> CuttingSchemes
        {
            get { return this._cuttingSchemes; }
        }

        /// <summary>
        /// The backing lists themselves are returned, so changes made through them alter this
        /// model's state but raise no collection notifications.
        /// </summary>
        public List<IdValuePair> WorkStationNames
        {
            get { return this._workStationIdValuePairs; }
        }

        public List<IdValuePair> SupplierCompanyNames
        {
            get { return this._supplierCompanyIdValuePairs; }
        }

        public Visibility PriceFieldsVisibility
        { 
            get { return this._priceFieldsVisibility; }
        }

        public string InvoiceStatus
        { 
            get { return this._invoiceStatus; }
        }

        public string InvoicedMessage
        { 
            get { return this._invoicedMessage; }
        }

        public float InvoicedPercentage
        { 
            get { return this._invoicedPercentage; }
        } 

        #endregion

        /// <summary>
        /// Delegates to the controller's pricing engine with the group's own Pricing; a null group
        /// throws before the engine is reached.
        /// </summary>
        public decimal GetTotalContractPriceWithDelivery(InvoiceGroup group)
        {
            return
                _controller.PricingEngine.CalculateContractPriceWithDelivery(group.Pricing, 1);
        }

        /// <summary>
        /// Check if this container is an InvoiceGroupContainer
        /// </summary>
        public bool IsInvoiceGroupsContainer
        {
            get { return _groupType == GroupType.Invoice; }
        }
    }
}
