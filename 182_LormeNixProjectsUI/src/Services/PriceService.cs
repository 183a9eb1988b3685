/*
 * Puts pricing and recosting behind dialogs and event publishing for the projects UI. Most pricing
 * methods forward to an IPricingEngine and hand it the service's shared MaterialCostInitializer. A
 * recost first passes CanRecalculateCost, which checks the transaction state, the selection and
 * the facility privileges. It then saves, loads shallow-loaded transactions in the background,
 * collects the manufacturing facilities and opens a recosting overview resolved from the Unity
 * container with named constructor overrides. An accepted recost either publishes
 * PricingChangedEvent and saves again, or totals and updates each transaction; CanRecalculateCost
 * also keeps the facility it resolved in a field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.Fusion.Model;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Diagnostics;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Projects.UI.Dialogs.Recosting;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Shared.ItemList;
using Prism.Events;
using Resource = LormeNix.Fusion.Resources.Resource;

using Unity;
using Unity.Resolution;
using IBusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.IBusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Services
{
    public sealed class PriceService : DialogService, IPriceService
    {
        #region Fields

        /// <summary>
        /// Resolves the dialog windows and the recosting overview; the overview gets its per-call
        /// arguments as ParameterOverride values.
        /// </summary>
        private readonly IUnityContainer _container;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Passed to every engine call here except the add-materials overload when it is asked not
        /// to update material cost.
        /// </summary>
        private readonly MaterialCostInitializer _materialCostInitializer;
        private readonly IBusinessOrganizationConfigurationService _businessOrganizationConfigurationService;

        /// <summary>
        /// Written by CanRecalculateCost on each call that gets past its selection checks, and read
        /// only there; it holds the facility from the last such check.
        /// </summary>
        private Facility _facility;
        private readonly IFacilityManagerBC _fcmbc;
        private readonly IOrderTransactionManagerBC _otmbc;
        private readonly ICommonDialogService _commonDialogService;
        private readonly ISecurityAPI _securityAPI;

        #endregion

        #region Constructors

        public PriceService(
            IUnityContainer container,
            IEventAggregator eventAggregator,
            MaterialCostInitializer materialCostInitializer,
            IBusinessOrganizationConfigurationService businessOrganizationConfigurationService,
            IFacilityManagerBC facilityManagerBC,
            IOrderTransactionManagerBC otmbc,
            ICommonDialogService commonDialogService,
            ISecurityAPI securityAPI
            )
        {
            _container = container;
            _eventAggregator = eventAggregator;
            _materialCostInitializer = materialCostInitializer;
            _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
            _fcmbc = facilityManagerBC;
            _otmbc = otmbc;
            _commonDialogService = commonDialogService;
            _securityAPI = securityAPI;
        }

        #endregion

        public bool? ShowHandleCostChangesDialog(
            IList<Item> manualCostChangedItems,
            string messageToDisplay,
            out IList<BaseEntity> selectedManualChangeItems)
        {
            // The window is resolved fresh from the container, so each call gets its own view
            // model to initialize with the changed items.
            var dialog = _container.Resolve<HandleManualCostChangeWindow>();
            dialog.ViewModel.Initialize(manualCostChangedItems);
            dialog.ViewModel.MessageText = messageToDisplay;
            dialog.Owner = FindActiveWindow();
            var result = dialog.ShowDialog();
            // The out value is read after the dialog closes, whatever the result, so callers get
            // the view model's selection even when the dialog was cancelled.
            selectedManualChangeItems = dialog.ViewModel.SelectedManualChangeItems;

            return result;
        }

        public void CheckMarginPercentBelowThreshold(OrderTransaction orderTransaction, Guid shellId)
        {
            // The message stays empty unless the margin is below the threshold and there is some
            // cost or price, and it is published in every case.
            var message = string.Empty;

            if (orderTransaction.Pricing.MarginPercent < orderTransaction.TransactionPricingSetting.MarginThresholdPercent)
            {
                // A transaction with zero unit cost and zero contract price gets no warning even
                // with a margin below the threshold.
                if (orderTransaction.Pricing.GetUnitCost() > 0 || orderTransaction.Pricing.GetContractPrice(orderTransaction) > 0)
                {
                    message = Resource.Pricing_MarginPercentBelowThresholdMessage;
                    // The status name fills the format placeholder of the resource text; a missing
                    // status gives an empty name rather than a null.
                    var transactionStatus = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>().Get(orderTransaction.TransactionStatusesId);
                    var name = transactionStatus?.StatusName ?? string.Empty;
                    message = string.Format(message, name);
                }
            }

            var args = new DisplayStatusBarMessageEventArgs(message, shellId);
            _eventAggregator.GetEvent<DisplayStatusBarMessageEvent>().Publish(args);
        }

        public void RecalculateCost(IProjectsController controller, AuditManager auditManager, StructureWrapper auditStructureWrapper)
        {
            // ExecuteShellSave runs only when recosting is allowed, and a failed save (false)
            // stops the recost before any dialog opens.
            if (CanRecalculateCost(controller) && controller.ExecuteShellSave())
            {
                var isProjectLevelRecost = false;

                Log.Info("PriceService.RecalculateCost|Projects shell home tab recost selected|");

                // Adds the project facility's work stations to the application-wide list, matching
                // by Id so repeated recosts don't add them twice.
                foreach (var station in ManagerBCMapper.Instance.GetManagerBC<FacilityWorkStationManagerBC, FacilityWorkStation>()
                    .GetFacilityWorkStationIdAndNames(controller.CachedCurrentProject.FacilityId))
                {
                    //avoid duplication
                    if (!ApplicationModel.AssemblyWorkStationsNames.Any(a => a.Id == station.Id))
                    {
                        ApplicationModel.AssemblyWorkStationsNames.Add(station);
                    }
                }

                var orderTransactions = new List<OrderTransaction>();
                // The cast needs the controller to implement ISelectionContainer, or it throws; a
                // selected Project makes this a project-level recost over all its transactions.
                if (((ISelectionContainer)controller).ClonedSelectedEntity is Project project)
                {
                    isProjectLevelRecost = true;
                    //load shallow loaded order transactions
                    var data = new ProgressDialogWindowViewModelInitArgs(
                        ProjectManagement.Resources.Resource.LoadingTransactions_ProgressTitle,
                        string.Format(ProjectManagement.Resources.Resource.LoadingTransactions_ProgressWindow,
                            1,
                            project.OrderTransactions.Count), false, false, 0, project.OrderTransactions.Count);
                    // LoadTransactions is the worker's DoWork handler, and it receives
                    // project.OrderTransactions as its argument through RunWorkerAsync below.
                    var progressDialogWindowViewModel = _commonDialogService.CreateProgressDialog(data,
                        LoadTransactions);
                    // Each reported progress rewrites the status text through ChangeProgressText.
                    progressDialogWindowViewModel.BackgroundWorker.ProgressChanged += (x, y) =>
                        ChangeProgressText(progressDialogWindowViewModel);

                    progressDialogWindowViewModel.BackgroundWorker.RunWorkerAsync(project.OrderTransactions);
                    // ShowDialog blocks, so the transactions are added below only after the
                    // progress window closes.
                    progressDialogWindowViewModel.View.ShowDialog();
                    orderTransactions.AddRange(project.OrderTransactions);
                }
                else
                {
                    // With anything but a Project selected, only the current cloned transaction is
                    // recosted.
                    var orderTransaction = controller.ClonedCurrentOrderTransaction;
                    orderTransactions.Add(orderTransaction);
                }

                var clonedEntities = new List<BaseEntity>();
                var recostFacilities = new List<Facility>();

                // The transactions themselves are the entities to recost, one entry per
                // transaction.
                foreach (var ot in orderTransactions)
                {
                    clonedEntities.Add(ot);
                }

                // Collects each distinct manufacturing facility Id over all structures of all
                // transactions, so a facility shared by several structures is fetched only once.
                foreach (var fclty in orderTransactions.SelectMany(ot => ot.Structures.Select(str => str.ManufacturingFacilityId)).Distinct())
                {
                    recostFacilities.Add(_fcmbc.Get(fclty));
                }

                // CachedSelectedObject must not be null here, or GetType throws.
                var activeObject = ((ISelectionContainer)controller).CachedSelectedObject.GetType();

                // The overview expands only the transactions when a Project, OrderTransaction or
                // Structure is selected, and expands further for any other selection.
                var expandOnlyOts = activeObject == typeof(Project) || activeObject == typeof(OrderTransaction) || activeObject == typeof(Structure);

                // Each ParameterOverride name must match a constructor parameter name of the
                // resolved overview type, or that argument is not passed by name.
                var dlg = _container.Resolve<IRecostingOverview>(
                    new ParameterOverride("shellId", ((IShellController)controller).ShellId),
                    new ParameterOverride("clonedCurrentOrderTransactions", orderTransactions),
                    new ParameterOverride("entitiesToRecost", clonedEntities),
                    new ParameterOverride("recostFacilities", recostFacilities),
                    new ParameterOverride("projectRecost", true),
                    new ParameterOverride("projectLevelRecost", isProjectLevelRecost),
                    new ParameterOverride("expandOnlyOTs", expandOnlyOts),
                    new ParameterOverride("selectedEntity", ((ISelectionContainer)controller).ClonedSelectedEntity),
                    new ParameterOverride("auditManager", auditManager),
                    new ParameterOverride("auditStructureWrapper", auditStructureWrapper),
                    new ParameterOverride("projectTreeContext", ((ISelectionContainer)controller).ClonedSelectedEntity)
                );

                // Preselects in the overview the items the user had selected in the item list.
                dlg.ViewModel.SelectUserSpecifiedObjects(controller.UserSelectedEntities.Select(li => li.Item).ToList());
                dlg.Owner = FindActiveWindow();

                //Force activate to bypass XAML CompositeTree callback issues
                ((Window)dlg).Activate();
                ((Window)dlg).Focus();
                ((Window)dlg).Topmost = true;
                ((Window)dlg).Topmost = false;

                // The result is read right after Start, so Start must return only once the
                // overview has closed with its DialogResult set.
                dlg.Start();

                // A null DialogResult counts as cancelled.
                if (dlg.DialogResult ?? false)
                {
                    // Subscribers learn the selected entity's Id and the shell, then the recosted
                    // data is saved, which is the second save of this flow.
                    _eventAggregator.GetEvent<PricingChangedEvent>().Publish(new PricingChangedEventArgs(this, ((ISelectionContainer)controller).ClonedSelectedEntity.Id, ((IShellController)controller).ShellId));
                    controller.ExecuteShellSave();
                }
            }
        }

        /// <summary>
        /// The list-based recost opens the overview with projectRecost false and the first
        /// transaction as the selected entity.
        /// </summary>
        public void RecalculateCost(List<OrderTransaction> orderTransactions, List<BaseEntity> entitiesToRecost, Guid shellId, AuditManager auditManager, bool isProjectLevelRecost)
        {
            var recostFacilities = new List<Facility>();
            // Same distinct-facility collection as the controller overload: one Get per
            // manufacturing facility Id.
            foreach (var fclty in orderTransactions.SelectMany(ot => ot.Structures.Select(str => str.ManufacturingFacilityId)).Distinct())
            {
                recostFacilities.Add(_fcmbc.Get(fclty));
            }

            foreach (var ot in orderTransactions)
            {
                // Transactions whose pricing version passes VerifyJobPricingVersion are written
                // back before the overview opens.
                if (PricingEngineFactory.VerifyJobPricingVersion(ot))
                {
                    ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Update(ot);
                }
            }
            var dlg = _container.Resolve<IRecostingOverview>(
                    new ParameterOverride("shellId", shellId),
                    new ParameterOverride("clonedCurrentOrderTransactions", orderTransactions),
                    new ParameterOverride("entitiesToRecost", entitiesToRecost),
                    new ParameterOverride("recostFacilities", recostFacilities),
                    new ParameterOverride("projectRecost", false),
                    new ParameterOverride("projectLevelRecost", isProjectLevelRecost),
                    new ParameterOverride("expandOnlyOTs", true),
                    new ParameterOverride("selectedEntity", orderTransactions.FirstOrDefault()),
                    new ParameterOverride("auditManager", auditManager),
                    new ParameterOverride("auditStructureWrapper", new StructureWrapper()),
                    new ParameterOverride("projectTreeContext", entitiesToRecost.First())
                );
            dlg.Owner = FindActiveWindow();
            dlg.Start();

            // On acceptance each transaction gets its total price set through a fresh engine from
            // PricingEngineFactory and is then updated; on cancel nothing is written here.
            if (dlg.DialogResult ?? false)
            {
                foreach (var ot in orderTransactions)
                {
                    var pe = PricingEngineFactory.Create(ot);
                    _otmbc.SetTotalPriceForStructureRecost(pe, ot);
                    _otmbc.Update(ot);
                }
            }
        }

        public bool CanRecalculateCost(IProjectsController controller)
        {
            // An archived or purged current transaction blocks recosting before any selection or
            // privilege check.
            if (controller.ClonedCurrentOrderTransaction?.IsArchived == true || controller.ClonedCurrentOrderTransaction?.IsPurged == true)
            {
                return false;
            }

            var project = ((ISelectionContainer)controller).ClonedSelectedEntity as Project;

            //if a priceable entity, project with OTs, or structure selected
            if (((ISelectionContainer)controller).ClonedSelectedEntity is IPriceableEntity || (project != null &&
                project.OrderTransactions.Any(ot => ot.Structures.Any())))
            {
                var ot = ((ISelectionContainer)controller).ClonedSelectedEntity as OrderTransaction;
                // A selected transaction with no structures falls through to false.
                if (ot == null || ot.Structures.Any())
                {
                    // Both privileges start at 0, so without a facility neither check below can
                    // pass and the method returns false.
                    Privilege privilege1 = 0;
                    Privilege privilege2 = 0;

                    if (project != null)
                    {
                        // For a project the facility comes from the project itself; otherwise it
                        // comes from the current transaction through the configuration service.
                        _facility = project.Facility;
                    }
                    else
                    {
                        _facility = _businessOrganizationConfigurationService.GetFacility(controller.ClonedCurrentOrderTransaction);
                    }
                    if (_facility != null)
                    {
                        privilege1 = _securityAPI.GetCurrentUserPrivilege(ProjectManagementPermissionIds.ReCostCostSale, _facility.Id);
                        privilege2 = _securityAPI.GetCurrentUserPrivilege(ProjectManagementPermissionIds.ReCostCost, _facility.Id);
                    }

                    // Privilege is tested as bit flags: either permission needs all Update bits
                    // set. Holding only ReCostCost or only ReCostCostSale with Update is enough.
                    if (Privilege.Update == (privilege2 & Privilege.Update) || Privilege.Update == (privilege1 & Privilege.Update))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void CalculatePriceOnRecost(IPricingEngine pricingEngine, IList<Item> itemsToRecost, RecostPriceSettingsArgs recostingArgs, RecostMethod recostingMethod, RecostOptions recostOptions, EntityCollection<BaseEntity> selectedEntitiesToRecost, IEnumerable<OrderTransaction> clonedOrderTransactions, BackgroundWorker sender, Guid? facilityId = null, IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null)
        {
            // Passes false for the engine's flag argument after the transactions; the caller's
            // BackgroundWorker goes through so the engine can report on it.
            pricingEngine.CalculatePriceOnRecost(_materialCostInitializer, itemsToRecost, recostingArgs, recostingMethod, recostOptions, selectedEntitiesToRecost, clonedOrderTransactions, false, sender, facilityId, facilityPartCodeModels);
        }

        public bool ShowSellPriceAdjustmentDialog(IProjectsController controller)
        {
            // Uses the same permission gate as recosting, so a user who may not recost can't
            // adjust sell prices either.
            if (CanRecalculateCost(controller))
            {
                var dialog = _container.Resolve<AdjustSellPriceWindow>();
                dialog.Owner = FindActiveWindow();
                if (dialog.ShowDialog() ?? false)
                {
                    // The percentage is added to 1: an AdjustPercentage of 0.1 gives a multiplier
                    // of 1.1, and -0.1 gives 0.9.
                    var multiplier = dialog.ViewModel.AdjustPercentage + 1;
                    foreach (var li in controller.UserSelectedEntities)
                    {
                        // Each selected line's total is scaled and rounded down, for example
                        // 1234.56 × 1.1 = 1358.016 becomes 1358.
                        li.TotalContractPrice = Math.Floor(li.TotalContractPrice * multiplier);
                    }

                    return true;
                }
            }

            return false;
        }

        public bool CalculatePriceForIndividualOrCompositeItem(IPricingEngine pricingEngine, Item item,
            OrderTransaction transaction, bool recalcStockLengths = false, bool isInStandardItemListMode = false,
            bool ignoreDeliveryCost = false, bool forceRateGroupRefresh = true, Guid? facilityId = null,
            IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null)
        {
            return pricingEngine.CalculatePriceForIndividualOrCompositeItem(_materialCostInitializer, item, transaction, recalcStockLengths,
                isInStandardItemListMode, ignoreDeliveryCost, forceRateGroupRefresh, facilityId,
                facilityPartCodeModels);
        }

        /// <remarks>
        /// The last three parameters are call forms of other callers (the model import, the job
        /// creator's copy): with <paramref name="validateBeforeCalculate"/> the items that are no
        /// items of the transaction (or none) are left out before pricing. The pricing engine has no
        /// dynamic property cache to skip or factory post settings to apply (see PricingEngine), so
        /// <paramref name="skipReCaching"/> and <paramref name="useFactoryPostSettings"/> have nothing
        /// to act on yet.
        /// </remarks>
        public void CalculatePrice(IPricingEngine pricingEngine, IList<Item> items, OrderTransaction transaction, IEnumerable<IDynamicPropertyCalculator> calculators, bool isModelSync = false, bool forceRateGroupRefresh = true, Guid? facilityId = null, IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null, bool skipReCaching = false, bool useFactoryPostSettings = false, bool validateBeforeCalculate = false)
        {
            // With validation on, items 3 long with one null and one from another transaction go
            // to the engine as a list of 1.
            if (validateBeforeCalculate && items != null && transaction != null)
            {
                // Filtering makes a new list, so the caller's list is left as it was.
                items = items.Where(item => item != null && item.OrderTransactionId == transaction.Id).ToList();
            }

            pricingEngine.CalculatePrice(_materialCostInitializer, items, transaction, calculators, isModelSync, forceRateGroupRefresh, facilityId, facilityPartCodeModels);
        }

        /// <summary>
        /// The call form of the add materials dialog: prices the item with its delivery, and reads
        /// its material cost through the service's initializer only when asked to update it (the
        /// engine keeps the cost the item holds otherwise).
        /// </summary>
        public bool CalculatePriceForIndividualOrCompositeItem(IPricingEngine pricingEngine, Item item,
            OrderTransaction transaction, bool recalcStockLengths, bool isInStandardItemListMode,
            bool updateMaterialCost, bool forceRateGroupRefresh, Guid? facilityId,
            IEnumerable<FacilityPartCodeModel> facilityPartCodeModels, bool ignoreDeliveryCost = false)
        {
            // A null initializer here is how the engine is told to keep the item's present
            // material cost.
            return pricingEngine.CalculatePriceForIndividualOrCompositeItem(updateMaterialCost ? _materialCostInitializer : null, item, transaction, recalcStockLengths,
                isInStandardItemListMode, ignoreDeliveryCost, forceRateGroupRefresh, facilityId,
                facilityPartCodeModels);
        }

        public void UpdatePricingForChangingMaterialCostCategoryAtItems(IPricingEngine pricingEngine, IEnumerable<Item> items, OrderTransaction transaction, IMaterialCostCategoryModel materialCostCategory, RecostMethod recostMethod, Guid? facilityId = null, IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null)
        {
            // Forwards the category change to the engine, which reprices the items with the
            // service's initializer and the given recost method.
            pricingEngine.UpdatePricingForChangingMaterialCostCategoryAtItems(_materialCostInitializer, items, transaction, materialCostCategory, recostMethod, facilityId, facilityPartCodeModels);
        }

        public void CalculatePriceForItemAndSumUpToParent(IPricingEngine pricingEngine, Item item, OrderTransaction transaction)
        {
            // Prices the item with the engine's defaults for the optional arguments.
            pricingEngine.CalculatePriceForIndividualOrCompositeItem(_materialCostInitializer, item, transaction);
            // Summing runs after the item is priced, so the transaction totals include the item's
            // new price.
            pricingEngine.SumPricingToOT(transaction);
        }

        private void ChangeProgressText(IProgressDialogWindowViewModel progressDialogWindowViewModel)
        {
            // Shows CurrentProgress + 1 of MaxProgress, so a progress of 0 reads as item 1, like
            // the title text first built in RecalculateCost.
            progressDialogWindowViewModel.StatusText = string.Format(
                ProjectManagement.Resources.Resource.LoadingTransactions_ProgressWindow,
                progressDialogWindowViewModel.CurrentProgress + 1,
                progressDialogWindowViewModel.MaxProgress);
        }

        /// <summary>
        /// Runs on the worker thread as DoWork; it realizes each shallow-loaded transaction through
        /// the transaction manager, in place in the project's list.
        /// </summary>
        private void LoadTransactions(object sender, DoWorkEventArgs e)
        {
            var count = 1;
            var orderTransactions = e.Argument as IEnumerable<OrderTransaction>;

            // The argument must be a sequence of OrderTransaction; anything else makes it null and
            // the loop throws.
            foreach (var ot in orderTransactions)
            {
                if (ot.ShallowLoaded)
                {
                    _otmbc.RealizeShallowLoadedOrderTransaction(ot);
                }

                ((BackgroundWorker)sender).ReportProgress((int)((float)count / orderTransactions.Count() * 100));
                count++;
            }
        }
    }
}
