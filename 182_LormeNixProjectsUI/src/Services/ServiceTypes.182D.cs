using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessManagers.ProductServices;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.UI;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessLogic.ProductServices;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductServices;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.Projects.UI.Dialogs;
using Unity;
using IBusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.IBusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Services
{
    public partial class ManufacturingFacilityService
    {
        /// <summary>
        /// Moves the transaction to the manufacturing facility: the transaction takes it, and so
        /// does each of its structures that was made where the transaction was (or nowhere), each
        /// such change audited through the audit manager. <paramref name="outerKey"/> is given the
        /// references of the structures moved with it. With <paramref name="fastSave"/> the
        /// transaction is saved at once. False where the transaction already is at the facility.
        /// </summary>
        public bool UpdateTransactionManufacturingFacility(OrderTransaction orderTransaction, Guid facilityId, ref string outerKey, AuditManager auditManager, bool fastSave = false)
        {
            if (orderTransaction == null)
            {
                throw new ArgumentNullException(nameof(orderTransaction));
            }

            Guid previousFacilityId = orderTransaction.ManufacturingFacilityId;
            if (previousFacilityId == facilityId)
            {
                return false;
            }

            orderTransaction.ManufacturingFacilityId = facilityId;

            var movedReferences = new List<string>();
            foreach (Structure structure in orderTransaction.Structures.Where(s => s.ManufacturingFacilityId == previousFacilityId || s.ManufacturingFacilityId == Guid.Empty).ToList())
            {
                UpdateStructureManufacturingFacility(orderTransaction, structure, facilityId, auditManager);
                movedReferences.Add(structure.Reference);
            }

            outerKey = string.Join(", ", movedReferences.Where(reference => !string.IsNullOrEmpty(reference)));

            if (fastSave)
            {
                ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Update(orderTransaction);
            }

            return true;
        }

        /// <summary>
        /// Moves the structure to the manufacturing facility, the change audited through the audit
        /// manager where one is given (the caller saves it with the transaction).
        /// </summary>
        public void UpdateStructureManufacturingFacility(OrderTransaction orderTransaction, Structure structure, Guid facilityId, AuditManager auditManager)
        {
            if (structure == null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            if (structure.ManufacturingFacilityId == facilityId)
            {
                return;
            }

            var auditContext = auditManager == null ? null : StaticAuditService.Instance.CreateAuditContext(structure, "ManufacturingFacilityId");
            structure.ManufacturingFacilityId = facilityId;
            if (auditContext != null)
            {
                StaticAuditService.Instance.BaseAuditProcedure(auditContext, structure, auditManager, true);
            }
        }
    }

    /// <summary>
    /// Adds to the selected structure or set the services the facility adds automatically, and
    /// the standard item lists and services the quick add dialog picks.
    /// </summary>
    public partial class AutoAddItemService : StructureServiceBase
    {
        private readonly IUnityContainer _container;
        private readonly IProductItemStructuresService _productItemStructuresService;

        public AutoAddItemService(IUnityContainer container, IFilepathService filepathService, IProjectsController controller,
            IBusinessOrganizationConfigurationService businessOrganizationConfigurationService, ISecurityAPI securityAPI,
            IProductItemStructuresService productItemStructuresService)
            : base(filepathService, controller, businessOrganizationConfigurationService, securityAPI)
        {
            _container = container;
            _productItemStructuresService = productItemStructuresService;
        }

        /// <summary>
        /// Adds one of each active service of the project's facility marked to be added
        /// automatically (a quantity of one, priced by the transaction's pricing engine) to the
        /// selected structure or set, then sums the pricing into the transaction and saves it.
        /// </summary>
        public void AddAutoAddServices()
        {
            if (!CanAddAutoAddServices() || !_controller.ExecuteShellSave(false))
            {
                return;
            }

            var parent = GetSourceItemContainer() as BaseEntity;
            OrderTransaction orderTransaction = GetOrderTransaction();
            if (parent == null || orderTransaction == null)
            {
                return;
            }

            var serviceManagerBC = ManagerBCMapper.Instance.GetManagerBC<ServiceManagerBC, Service>();
            var transactionServiceManagerBC = ManagerBCMapper.Instance.GetManagerBC<TransactionServiceManagerBC, TransactionService>();
            foreach (FacilityService facilityService in GetAutoAddFacilityServices())
            {
                Service service = serviceManagerBC.Get(facilityService.ServicesId);
                if (service == null)
                {
                    continue;
                }

                TransactionService transactionService = transactionServiceManagerBC.CreateTransactionService(parent, service, _controller.PricingEngine);
                transactionService.ActualMeasurement = 1;
                transactionService.TotalQuantity = 1;
                transactionService.CanApplyTax = facilityService.CanApplyTax;
                TransactionServiceBC.AddTransactionService(parent, transactionService);
                _controller.PricingEngine?.CalculatePriceForServices(transactionService, orderTransaction);
            }

            _controller.PricingEngine?.SumPricingToOT(orderTransaction);
            ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Update(orderTransaction);
        }

        /// <summary>
        /// Whether items can be added to the selection and the project's facility has services
        /// to add automatically.
        /// </summary>
        public bool CanAddAutoAddServices()
        {
            return CanAddItemToContainer() && GetAutoAddFacilityServices().Any();
        }

        /// <summary>
        /// Opens the quick add dialog; where it is confirmed, each standard item list it leaves
        /// selected is added to the selection, then the automatically added services where it
        /// asks for them.
        /// </summary>
        public void AddQuickAddMaterialsAndServices()
        {
            if (!CanAddQuickAddMaterialsAndServices())
            {
                return;
            }

            var window = _container.Resolve<QuickAddMaterialsServicesWindow>();
            window.Owner = FindActiveWindow();
            if (window.ShowDialog() != true)
            {
                return;
            }

            foreach (StandardItemListModel model in window.ViewModel.StdItemListModels.Where(model => model.IsSelected))
            {
                _productItemStructuresService.AutoAddStandardItemList(model.StandardItemList);
            }

            if (window.ViewModel.IsAutoAddServicesSelected && CanAddAutoAddServices())
            {
                AddAutoAddServices();
            }
        }

        /// <summary>
        /// Whether items can be added to the selection.
        /// </summary>
        public bool CanAddQuickAddMaterialsAndServices()
        {
            return CanAddItemToContainer();
        }

        private IEnumerable<FacilityService> GetAutoAddFacilityServices()
        {
            var facility = _controller.CachedCurrentProject?.Facility;
            return facility == null
                ? Enumerable.Empty<FacilityService>()
                : facility.FacilityServiceCollection.Where(facilityService => facilityService.IsAutoAdd && facilityService.IsActive);
        }

        private static Window FindActiveWindow()
        {
            return Application.Current?.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive) ?? Application.Current?.MainWindow;
        }
    }

    public partial interface IRequiredReasonService
    {
        /// <summary>
        /// Asks the user the reason for a change. With <paramref name="isReasonRequired"/> an empty
        /// reason is not taken: the user is asked again, unless <paramref name="canCancel"/> lets
        /// the dialog be closed (then null). Without, the reason given (perhaps empty) is taken.
        /// </summary>
        string GetRequiredReason(bool isReasonRequired, bool canCancel);
    }

    public partial class CachingRequiredReasonService
    {
        private string _cachedReason;
        private bool _cacheReasons;

        /// <summary>
        /// While set (a bulk update), the first reason given is kept and given for each later
        /// change without asking again; clearing it forgets the reason.
        /// </summary>
        public bool CacheReasons
        {
            get { return _cacheReasons; }
            set
            {
                _cacheReasons = value;
                if (!value)
                {
                    _cachedReason = null;
                }
            }
        }

        public string GetRequiredReason(bool isReasonRequired, bool canCancel)
        {
            if (_cacheReasons && _cachedReason != null)
            {
                return _cachedReason;
            }

            while (true)
            {
                var dialog = new RequiredReasonDialog();
                Window owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive);
                if (owner != null)
                {
                    dialog.Owner = owner;
                }

                bool confirmed = dialog.ShowDialog() == true;
                string reason = dialog.Reason?.Trim();
                if (!confirmed && (canCancel || !isReasonRequired))
                {
                    return null;
                }

                if (confirmed && (!isReasonRequired || !string.IsNullOrEmpty(reason)))
                {
                    if (_cacheReasons)
                    {
                        _cachedReason = reason;
                    }

                    return reason;
                }
            }
        }
    }
}
