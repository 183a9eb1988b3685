/*
 * Edits the ordered list of order transaction statuses for the configuration block chosen in the
 * business-level modifier, splitting the rows into a main flow and an exceptional group. Every
 * stored TransactionStatus gets a row: a clone of its stored block detail, or a fresh detail with
 * order -1 if it has none. Each row raises PropertyChanged, which marks the view model dirty and
 * records edited statuses. Commands for new, delete, move and exception toggling change the shared
 * grid collection and then rebuild the two ordered lists from it. DoSave renumbers, diffs against
 * storage, and writes status and numbering-system edits ahead of the other changes.
 */
using LormeNix.Admin.UI.Shared;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Infrastructure.UI;
using LormeNix.Management.Settings;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Resource = LormeNix.Administration.Resources.Resource;
using InfrastructureResource = LormeNix.Infrastructure.Resources.Resource;

namespace LormeNix.Admin.UI.Configuration
{
    /// <summary>
    /// Savable view model behind the transaction status grid; it also supplies admin locking info
    /// and detaches its event handlers on cleanup.
    /// </summary>
    public class OrderTransactionStatusListViewModel : SavableBaseViewModel, IViewAware<IOrderTransactionStatusListView>, IAdminLockable, ICleanupable
    {
        private readonly IAdminController _controller;
        private readonly IAdminSyncManager _syncManager;
        private readonly AdminLockingInfo _lockingInfo;
        private readonly IOrderTransactionStatusListView _view;

        private readonly DelegateCommand _newTransactionStatusCommand;
        private readonly DelegateCommand<TransactionStatusBlockDetail> _deleteTransactionStatusCommand;
        private readonly DelegateCommand<TransactionStatusBlockDetail> _moveDownCommand;
        private readonly DelegateCommand<TransactionStatusBlockDetail> _moveUpCommand;
        private readonly DelegateCommand<TransactionStatusBlockDetail> _checkExceptionCommand;

        /// <summary>
        /// Rows bound to the grid, and the single source from which the main and exceptional lists
        /// are rebuilt after each structural change.
        /// </summary>
        private readonly ObservableCollection<TransactionStatusBlockDetail> _transactionStatusBlockDetails;
        /// <summary>
        /// Main-flow rows in the order given by TransactionStatusSorter; Move, CheckException and
        /// the delete check use positions in this list, and index 0 is treated as the initial
        /// status.
        /// </summary>
        private readonly List<TransactionStatusBlockDetail> _mainStatuses = new List<TransactionStatusBlockDetail>();
        private readonly List<TransactionStatusBlockDetail> _exceptionalStatuses = new List<TransactionStatusBlockDetail>();
        /// <summary>
        /// Rows created in this session; after a successful save each one still in the grid is
        /// swapped for a fresh clone, and the list is emptied again by InitializeViewData and
        /// DoSave.
        /// </summary>
        private readonly List<TransactionStatusBlockDetail> _newStatuses = new List<TransactionStatusBlockDetail>();
        /// <summary>
        /// Added to a row's index in the main list, so -1 moves it one place up and 1 moves it one
        /// place down.
        /// </summary>
        private readonly int _stepUp = -1;
        private readonly int _stepDown = 1;
        private readonly BusinessLevelModifierViewModel _modifier;

        private readonly ManagementUserSettings _managementUserSettings;
        /// <summary>
        /// When false, inactive statuses are left out of the grid; the value is read from and
        /// written back to the management user settings.
        /// </summary>
        private bool _isDisplayAll;

        private readonly bool _isProductionCommunicationAvailable;
        private readonly TransactionStatusBlockDetailManagerBC _transactionStatusBlockDetailManagerBC;
        private readonly TransactionStatusManagerBC _transactionStatusManagerBC;
        /// <summary>
        /// Filled by the property-changed handler and by NewTransactionStatus, and cleared only
        /// after a successful save; a status edited several times is added once per change.
        /// </summary>
        private readonly List<TransactionStatus> _changedTransactionStatuses = new List<TransactionStatus>();

        /// <summary>
        /// Numbering systems of the displayed rows, handed to the manager when a new status is
        /// created from the selected one.
        /// </summary>
        private readonly ObservableCollection<NumberingSystem> _numberingSystemsSource = new ObservableCollection<NumberingSystem>();

        private TransactionStatusBlockDetail _selectedTransactionStatusBlockDetail;

        public OrderTransactionStatusListViewModel(IOrderTransactionStatusListView view, IAdminSyncManager syncManager, IAdminController controller, 
            BusinessLevelModifierViewModel modifier, SavableViewModelDependencies dependencies, ManagementUserSettings managementUserSettings)
            : base(dependencies)
        {
            _view = view;
            _syncManager = syncManager;
            _controller = controller;
            _modifier = modifier;
            _managementUserSettings = managementUserSettings;
            _isDisplayAll = _managementUserSettings.DisplayAllTransactionStatuses;

            _moveDownCommand = new DelegateCommand<TransactionStatusBlockDetail>(MoveDown);
            _moveUpCommand = new DelegateCommand<TransactionStatusBlockDetail>(MoveUp);
            _checkExceptionCommand = new DelegateCommand<TransactionStatusBlockDetail>(CheckException);
            _newTransactionStatusCommand = new DelegateCommand(NewTransactionStatus);
            _deleteTransactionStatusCommand = new DelegateCommand<TransactionStatusBlockDetail>(DeleteTransactionStatus);

            _modifier.InitializeConfigurationBlock(typeof(OTStatusConfigurationBlockElement));

            _transactionStatusBlockDetails = new ObservableCollection<TransactionStatusBlockDetail>();
            // Evaluated once for the current organization; a later change to feature suppression
            // is not seen until a new instance is built.
            _isProductionCommunicationAvailable = !new FeatureSuppressionSettingsHelper().GetIsSuppressed(_controller.CurrentOrganization.Id,
                        FeatureSuppressionTypes.Integration, FeatureSuppressionLevel.Production);
            _transactionStatusBlockDetailManagerBC = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusBlockDetailManagerBC, TransactionStatusBlockDetail>();
            _transactionStatusManagerBC = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>();

            // A single-facility setup has no other level to edit, so the modifier is forced to
            // local.
            if (_modifier.IsLocal == false && _controller.IsSingleFacility)
            {
                _modifier.IsLocal = true;
            }

            // Locking info is only built for a local modifier that has a configuration block, so
            // LockingInfo returns null in every other case.
            if (_modifier.IsLocal && _modifier.ConfigurationBlock != null)
            {
                _lockingInfo = new AdminLockingInfo(AdminLockingInfo.OrderTransactionStatusListLockingId, _modifier.ConfigurationBlock.Organization);
            }
        }

        public ObservableCollection<TransactionStatusBlockDetail> TransactionStatusBlockDetails
        {
            get { return _transactionStatusBlockDetails; }
        }

        public AdminLockingInfo LockingInfo
        {
            get { return _lockingInfo; }
        }

        public IOrderTransactionStatusListView View
        {
            get { return _view; }
        }

        /// <summary>
        /// Exposes the live list, so clearing it in DoSave also empties what callers hold.
        /// </summary>
        public IList<TransactionStatus> ChangedTransactionStatuses => _changedTransactionStatuses;

        public bool IsDisplayAll
        {
            get => _isDisplayAll;
            set
            {
                // When CancelChanges returns true the toggle is abandoned and the flag keeps its
                // old value.
                if (CancelChanges())
                {
                    return;
                }

                Set(ref _isDisplayAll, value, nameof(IsDisplayAll));
                // Rebuilds every row from storage, so rows shown before the toggle are replaced by
                // new clones.
                InitializeViewData();
            }
        }

        public TransactionStatusBlockDetail SelectedTransactionStatusBlockDetail
        {
            get { return _selectedTransactionStatusBlockDetail; }
            set { SetObject(ref _selectedTransactionStatusBlockDetail, value, nameof(SelectedTransactionStatusBlockDetail)); }
        }

        public BusinessLevelModifierViewModel Modifier
        {
            get { return _modifier; }
        }

        public ICommand NewCommand
        {
            get { return _newTransactionStatusCommand; }
        }

        public ICommand DeleteTransactionStatusCommand
        {
            get { return _deleteTransactionStatusCommand; }
        }

        public ICommand MoveDownCommand
        {
            get { return _moveDownCommand; }
        }

        public ICommand MoveUpCommand
        {
            get { return _moveUpCommand; }
        }

        public ICommand CheckExceptionCommand
        {
            get { return _checkExceptionCommand; }
        }
        
        /// <summary>
        /// The production option appears only when integration with production is not suppressed
        /// and the system setting asks to show all such options.
        /// </summary>
        public bool ShowValidForProductionOption => 
                _isProductionCommunicationAvailable && ApplicationModel.SystemSetting.ShowAllCommunicateWithProductionOptions;

        public override void DiscardChanges()
        {
            // Rows that have no persisted counterpart (judged by Contains) lose their grid row
            // validation before Refresh rebuilds the grid from storage.
            IEnumerable<TransactionStatusBlockDetail> transactionStatusBlockDetails = _transactionStatusBlockDetailManagerBC
                                                .GetAllItems(typeof(ConfigurationBlock), _modifier.ConfigurationBlock.Id).Cast<TransactionStatusBlockDetail>();

            foreach (TransactionStatusBlockDetail transactionStatusBlockDetail in _transactionStatusBlockDetails)
            {
                if (!transactionStatusBlockDetails.Contains(transactionStatusBlockDetail)
                    && Validator != null)
                {
                    Validator.RemoveDataGridRowValidation(transactionStatusBlockDetail);
                }
            }

            // Refresh reloads models and then replaces every row, which drops any unsaved edits.
            Refresh();
        }

        public void Cleanup()
        {
            //Detaching to avoid to update a garbage collected object (PropertyChanged).
            foreach (TransactionStatusBlockDetail transactionStatusBlockDetail in _transactionStatusBlockDetails)
            {
                transactionStatusBlockDetail.PropertyChanged -= CloneStatus_PropertyChanged;
                transactionStatusBlockDetail.TransactionStatus.PropertyChanged -= CloneStatus_PropertyChanged;
            }

            // Saves the current filter choice so the next instance starts with the same
            // IsDisplayAll value.
            _managementUserSettings.DisplayAllTransactionStatuses = IsDisplayAll;
        }

        public void Refresh()
        {
            // All TransactionStatus items and this block's details are gathered into one list so
            // the controller refreshes them together before the collection is resynchronised.
            if (_modifier.ConfigurationBlock != null)
            {
                List<BaseEntity> allItems = new List<BaseEntity>();
                foreach (TransactionStatus transactionStatus in _transactionStatusManagerBC.GetAllItems())
                {
                    allItems.Add(transactionStatus);
                }

                foreach (TransactionStatusBlockDetail transactionStatusBlockDetail in _transactionStatusBlockDetailManagerBC.GetTransactionStatusBlockDetails(_modifier.ConfigurationBlock))
                {
                    allItems.Add(transactionStatusBlockDetail);
                }

                _controller.RefreshModels(allItems);
                System.Collections.IList transactionStatusBlockDetails = _transactionStatusBlockDetailManagerBC.GetAllItems(typeof(ConfigurationBlock), _modifier.ConfigurationBlock.Id);
                // The block's detail collection is refreshed through the sync manager with a fill
                // info pairing the configuration block and its details.
                _syncManager.RefreshCollection(ManagerBCHelper.CreateEntityCollectionFillInfo<ConfigurationBlock, TransactionStatusBlockDetail>((ConfigurationBlock)_modifier.ConfigurationBlock, transactionStatusBlockDetails));

            }

            // The grid is rebuilt after the model refresh so the new clones are taken from the
            // refreshed data.
            InitializeViewData();
            RefreshView();
        }

        private void RefreshView()
        {
            View.Refresh();
        }

        /// <summary>
        /// Build the main flow statuses and exceptional statuses collections from the statuses OT status collection.
        /// </summary>
        /// <param name="statuses"></param>
        private void BuildMainAndExceptionStatuses(List<TransactionStatusBlockDetail> mainStatuses, List<TransactionStatusBlockDetail> exceptionalStatuses, IEnumerable<TransactionStatusBlockDetail> statuses)
        {
            // The caller's lists are cleared and refilled in place; view model fields passed here
            // keep their identity, so anything holding them sees the new content.
            if (mainStatuses == null)
            {
                mainStatuses = new List<TransactionStatusBlockDetail>();
            }
            else
            {
                mainStatuses.Clear();
            }
            
            if (exceptionalStatuses == null)
            {
                exceptionalStatuses = new List<TransactionStatusBlockDetail>();
            }
            else
            {
                exceptionalStatuses.Clear();
            }

            IList<TransactionStatusBlockDetail> newStatuses = new List<TransactionStatusBlockDetail>();
            // Organize statuses into main and exceptional statuses
            foreach (TransactionStatusBlockDetail tsbd in statuses)
            {
                // An order of -1 marks a row that has not been placed yet; it is set aside so it
                // can be appended after the already ordered rows of its group.
                if (tsbd.StatusOrder == -1)
                {
                    newStatuses.Add(tsbd);
                }
                else
                {
                    if (tsbd.IsException)
                    {
                        exceptionalStatuses.Add(tsbd);
                    }
                    else
                    {
                        mainStatuses.Add(tsbd);
                    }
                }
            }

            // New rows are numbered after their group's existing count: with 3 ordered main rows
            // and 2 new main rows, the new ones get 4 and 5, while exceptional numbering starts
            // separately at its own count plus one.
            int statusOrderOfMainStatuses = mainStatuses.Count + 1;
            int statusOrderOfExceptionalStatuses = exceptionalStatuses.Count + 1;

            foreach (TransactionStatusBlockDetail ts in newStatuses)
            {
                if (ts.IsException)
                {
                    // Writing the order here means the row is no longer treated as new on the next
                    // rebuild.
                    ts.StatusOrder = statusOrderOfExceptionalStatuses++;
                    exceptionalStatuses.Add(ts);
                }
                else
                {
                    ts.StatusOrder = statusOrderOfMainStatuses++;
                    mainStatuses.Add(ts);
                }
            }

            // Both groups are sorted with the same sorter after new rows are appended, so the
            // final order is the sorter's, not the order of insertion.
            TransactionStatusSorter sorter = new TransactionStatusSorter();

            mainStatuses.Sort(sorter);
            exceptionalStatuses.Sort(sorter);

        }

        /// <summary>
        /// Updates the values of the main and exceptional status lists to contain if they are exception or not.
        /// </summary>
        /// <param name="currentStatus">Current OT status to set.</param>
        /// <param name="statuses">List of OT statuses.</param>
        private void UncheckExceptionCheckbox(TransactionStatusBlockDetail currentStatus, IEnumerable<TransactionStatusBlockDetail> statuses, 
                            List<TransactionStatusBlockDetail> mainStatuses, List<TransactionStatusBlockDetail> exceptionalStatuses)
        {
            if (currentStatus != null
                    && statuses != null)
            {
                // Called after IsException has already been cleared, so the status's own order
                // takes part in finding the last main-flow order.
                int lastOrder = GetLastMainFlowStatusOrder(statuses);

                // A status coming back from the exception group is pushed behind the main flow:
                // with main orders 1 to 4 and the status at 2, it becomes 5; if its order is
                // already the highest it is left as is.
                if (currentStatus.StatusOrder < lastOrder)
                {
                    currentStatus.StatusOrder = lastOrder + 1;
                }

                BuildMainAndExceptionStatuses(mainStatuses, exceptionalStatuses, statuses);

                int index = mainStatuses.IndexOf(currentStatus);
                if (index > 0) //If the current OT status isn't the first element in the list.
                {
                    // A status placed after a restricted-access status inherits the restriction.
                    TransactionStatusBlockDetail previousStatus = mainStatuses[index - 1];

                    if (previousStatus != null 
                        && previousStatus.IsRestrictedAccess)
                    {
                        currentStatus.IsRestrictedAccess = true;
                    }
                }
                
                // A status not found in the main list has index -1 and so gets neither the
                // restriction nor the initial flag.
                if (index == 0) //First element in the list should be initial status.
                {
                    currentStatus.IsInitialStatus = true;
                }

            }
        }

        // Return the LAST status order that refers to a main flow status. This will be used in order to change the StatusOrder of the selected TransactionStatus.
        // The new selected status will be set to the next status order.
        private int GetLastMainFlowStatusOrder(IEnumerable<TransactionStatusBlockDetail> statuses)
        {
            // Returns 0 when there is no main-flow status or every main order is 0 or below, such
            // as only unplaced rows at -1.
            int currentStatusOrder = 0;
            foreach (TransactionStatusBlockDetail tsbd in statuses)
            {
                if (!tsbd.IsException && tsbd.StatusOrder > currentStatusOrder)
                {
                    currentStatusOrder = tsbd.StatusOrder;
                }
            }
            return currentStatusOrder;
        }

        private void SortStatusOrders()
        {
            // Exceptional rows are numbered after the main rows: with 3 main rows the exceptions
            // become 4, 5 and so on, while main orders are left as they are.
            int statusOrderOfMainStatus = _mainStatuses.Count + 1;

            var sorter = new TransactionStatusSorter();

            _mainStatuses.Sort(sorter);
            _exceptionalStatuses.Sort(sorter);

            foreach (TransactionStatusBlockDetail ts in _exceptionalStatuses)
            {
                ts.StatusOrder = statusOrderOfMainStatus;

                statusOrderOfMainStatus++;
            }

            // Orders are copied onto the grid rows by matching TransactionStatus with ==, main
            // rows from the main list and exception rows from the exceptional list.
            foreach (TransactionStatusBlockDetail blockDetail in TransactionStatusBlockDetails)
            {
                if (blockDetail.IsException)
                {
                    foreach (TransactionStatusBlockDetail ts in _exceptionalStatuses)
                    {
                        if (blockDetail.TransactionStatus == ts.TransactionStatus)
                        {
                            blockDetail.StatusOrder = ts.StatusOrder;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (TransactionStatusBlockDetail ts in _mainStatuses)
                    {
                        if (blockDetail.TransactionStatus == ts.TransactionStatus)
                        {
                            blockDetail.StatusOrder = ts.StatusOrder;
                            break;
                        }
                    }
                }
            }
        }

        protected override ResultInfo DoSave()
        {
            List<ChangedEntity> cet = new List<ChangedEntity>();
            List<ChangedEntity> otherChanges = new List<ChangedEntity>();

            //Sort the collection to update StatusOrder.
            SortStatusOrders();

            // The stored details for the block are the baseline that the grid rows are compared
            // with to find added, modified and removed entities.
            IList<TransactionStatusBlockDetail> fromDataBase = _transactionStatusBlockDetailManagerBC
                                               .GetAllItems(typeof(ConfigurationBlock), _modifier.ConfigurationBlock.Id).Cast<TransactionStatusBlockDetail>().ToList();

            IEntityCollection originalCollection = new EntityCollection<TransactionStatusBlockDetail>(fromDataBase);
            IEntityCollection currentCollection = new EntityCollection<TransactionStatusBlockDetail>(_transactionStatusBlockDetails);

            // Unchanged entities are dropped, so only real differences reach UpdateChanges.
            foreach (ChangedEntity changed in ManagerBCHelper.GetChanges(originalCollection, currentCollection,
                EntityCacheFactory.Instance.GetCache<TransactionStatusBlockDetail>()).Where(x => x.Status != ChangedStatus.Unchanged))
            {
                if (changed.Status == ChangedStatus.Modified)
                {
                    if (changed.Entity is TransactionStatus || changed.Entity is NumberingSystem)
                    {
                        //If we need to save TransactionStatus / NumberingSystem entities, we should save them before TransactionStatusBlockDetail(s).
                        ChangedEntity clone = new ChangedEntity(changed.Entity, changed.Status);
                        cet.Add(clone);
                        continue;
                    }
                }

                otherChanges.Add(changed);
            }

            // Modified status and numbering-system entities were added first, so they precede the
            // detail changes in the array passed on.
            cet.AddRange(otherChanges);

            ResultInfo result = UpdateChanges(cet.ToArray());

            if (!result.HasError)
            {
                // New rows that are still in the grid are removed and replaced by a fresh clone,
                // which is appended at the end of the collection with its own change handlers.
                foreach (TransactionStatusBlockDetail newStatus in _newStatuses)
                {
                    if (!_transactionStatusBlockDetails.Contains(newStatus))
                    {
                        continue;
                    }

                    _transactionStatusBlockDetails.Remove(newStatus);
                    _transactionStatusBlockDetails.Add(GetClonedTransactionStatusBlockDetail(newStatus, newStatus.TransactionStatus));
                }

                _newStatuses.Clear();

                View.Refresh();
                // Lists are rebuilt after the swap so they hold the new clones rather than the
                // removed rows.
                BuildMainAndExceptionStatuses(_mainStatuses, _exceptionalStatuses, _transactionStatusBlockDetails);

                // Only cleared when the save reports no error, so a failed save keeps the record
                // of edited statuses.
                ChangedTransactionStatuses.Clear();
            }

            return result;
        }

        private ResultInfo UpdateChanges(ChangedEntity[] changes)
        {
            List<BrokenRule> result = new List<BrokenRule>();
            List<ChangedEntity> entitiesWithSecurity = new List<ChangedEntity>();

            foreach (ChangedEntity change in changes)
            {
                // Every changed TransactionStatus adds the permission-privilege changes that its
                // IsSecure value calls for.
                if (change.Entity is TransactionStatus transactionStatus)
                {
                    entitiesWithSecurity.AddRange(SecurityAPI.Instance.GetDynamicPermissionPriviledgeChangesToSave(transactionStatus.Id,
                        typeof(TransactionStatus).Name, transactionStatus.IsSecure).ToList());
                }
            }

            // With security changes, entities and privileges are saved in one TransactionManager
            // call; without them the block detail manager saves the changes alone.
            if (entitiesWithSecurity.Count > 0)
            {
                result = TransactionManager.DefaultInstance.Save(changes, typeof(UserPermissionPrivilege).Name,
                    UserPermissionPrivilegeBC.CustomFunction.UpdateAllPermissionPrivilegeListByEntityList, entitiesWithSecurity);

                ResultInfo securityChangesResult = new ResultInfo(result);
                // If the combined save fails, the role permission configuration is skipped and the
                // error is returned at once.
                if (securityChangesResult.HasError)
                {
                    return securityChangesResult;
                }
                else
                {
                    // On success, role permissions for the new objects are configured and their
                    // broken rules are added to the save result.
                    result.AddRange(TransactionManager.DefaultInstance.ExecuteCustomFunction<IEnumerable<BrokenRule>, RolePermissionPrivilege>(
                        RolePermissionBC.CustomFunction.ConfigureRolePermissionForNewObjects, entitiesWithSecurity));
                }

            }
            else
            {
                result = _transactionStatusBlockDetailManagerBC.UpdateChanges(changes.ToArray());
            }
            
            return new ResultInfo(result);
        }

        private void InitializeViewData()
        {
            // Builds one row per stored TransactionStatus, not per stored detail, so a status
            // without a detail for this block still appears.
            IList<TransactionStatus> transactionStatuses = _transactionStatusManagerBC.GetAllItems();

            IList<TransactionStatusBlockDetail> transactionStatusBlocks = _transactionStatusBlockDetailManagerBC.GetAllItems(typeof(ConfigurationBlock), _modifier.ConfigurationBlock.Id)
                                                                                    .Cast<TransactionStatusBlockDetail>().ToList();

            _newStatuses.Clear();
            _transactionStatusBlockDetails.Clear();
            List<TransactionStatusBlockDetail> statusBlocks = new List<TransactionStatusBlockDetail>();

            foreach (TransactionStatus status in transactionStatuses)
            {
                // The first detail whose TransactionStatusId matches is used; with none, a new
                // detail is created at order -1.
                statusBlocks.Add(GetClonedTransactionStatusBlockDetail(transactionStatusBlocks.FirstOrDefault(ctsd => ctsd.TransactionStatusId == status.Id), status));
            }

            foreach (TransactionStatusBlockDetail block in statusBlocks)
            {
                // Inactive rows are kept only when IsDisplayAll is on.
                if (_isDisplayAll || block.IsActive)
                {
                    _transactionStatusBlockDetails.Add(block);
                }
            }


            BuildMainAndExceptionStatuses(_mainStatuses, _exceptionalStatuses, _transactionStatusBlockDetails);

            // Selects the first main-flow row, or null when there is none.
            SelectedTransactionStatusBlockDetail = _mainStatuses.FirstOrDefault();

            // Refilled from the displayed rows only, one entry per row.
            _numberingSystemsSource.Clear();
            foreach (TransactionStatusBlockDetail transactionStatusBlock in _transactionStatusBlockDetails)
            {
                _numberingSystemsSource.Add(transactionStatusBlock.NumberingSystem);
            }

            View.Refresh();
        }

        private TransactionStatusBlockDetail GetClonedTransactionStatusBlockDetail(TransactionStatusBlockDetail transactionStatusBlockDetail, TransactionStatus status)
        {
            if (transactionStatusBlockDetail == null)
            {
                // A status with no detail for this block gets a new one; order -1 lets
                // BuildMainAndExceptionStatuses append it to the end of its group.
                transactionStatusBlockDetail = _transactionStatusBlockDetailManagerBC.CreateTransactionStatus(null, _modifier.ConfigurationBlock, status, string.Empty);
                transactionStatusBlockDetail.StatusOrder = -1;
                transactionStatusBlockDetail.TransactionStatus = (TransactionStatus)status.Clone();
            }
            else
            {
                // The grid edits the objects returned by Clone, both the detail and its status,
                // not the ones returned by the manager.
                transactionStatusBlockDetail = (TransactionStatusBlockDetail)transactionStatusBlockDetail.Clone();
                transactionStatusBlockDetail.TransactionStatus = (TransactionStatus)transactionStatusBlockDetail.TransactionStatus.Clone();
            }

            // Both the detail and its status are subscribed so that edits on either mark the view
            // model dirty; Cleanup removes both handlers.
            transactionStatusBlockDetail.PropertyChanged += CloneStatus_PropertyChanged;
            transactionStatusBlockDetail.TransactionStatus.PropertyChanged += CloneStatus_PropertyChanged;
            return transactionStatusBlockDetail;
        }

        private void CloneStatus_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is TransactionStatus transactionStatus)
            {
                // Only TransactionStatus senders are recorded; detail edits only set HasChanges.
                _changedTransactionStatuses.Add(transactionStatus);
            }

            HasChanges = true;
        }

        /// <summary>
        /// Moves the current element to a given step in the collection, swapping its order with the neighbouring status.
        /// </summary>
        /// <param name="selectedObject">Current OT status object.</param>
        /// <param name="step">Step value, can either be up or down.</param>
        private void Move(TransactionStatusBlockDetail selectedObject, int step)
        {
            // Only main-flow rows move; exceptional rows, rows not in the main list, and moves
            // past either end return without change.
            int index = _mainStatuses.IndexOf(selectedObject);

            int newIndex = index + step;

            if (selectedObject.IsException || index < 0 || newIndex < 0 || newIndex >= _mainStatuses.Count)
            {
                return;
            }

            TransactionStatusBlockDetail newStatus = _mainStatuses[newIndex];

            if (newStatus.IsException)
            {
                return;
            }

            TransactionStatusBlockDetail statusWithNumberingSchemeToCheck = null;

            // Only a move that changes the first place is checked: moving up into index 0 checks
            // the selected row, and moving down from index 0 checks the neighbour that takes its
            // place.
            if (newIndex == 0 || index == 0)
            {
                if (step == _stepUp)
                {
                    statusWithNumberingSchemeToCheck = selectedObject;
                }
                else
                {
                    statusWithNumberingSchemeToCheck = newStatus;
                }
            }

            // A status whose numbering scheme is not Blank cannot become first, so the move is
            // refused with an error.
            if (statusWithNumberingSchemeToCheck != null 
                && statusWithNumberingSchemeToCheck.NumberingSystem != null
                && statusWithNumberingSchemeToCheck.NumberingSystem.SchemeType != NumberingScheme.Blank)
            {
                MessageBoxEx.ShowErrorMessage(statusWithNumberingSchemeToCheck.TransactionStatus.StatusName + Resource.TransactionStatus_MoveToFirst);
                return;
            }

            // The two rows swap StatusOrder values: with A at 1 and B at 2, moving B up gives B 1
            // and A 2, and B becomes the initial status.
            int auxStatusOrder = selectedObject.StatusOrder;
            selectedObject.StatusOrder = newStatus.StatusOrder;
            newStatus.StatusOrder = auxStatusOrder;
            HasChanges = true;

            if (step == _stepUp)
            {
                if (newIndex == 0)
                {
                    selectedObject.IsInitialStatus = true;
                    newStatus.IsInitialStatus = false;
                }
            }
            else
            {
                // On a move down, newIndex 1 means the selected row left index 0, so the neighbour
                // that moved up becomes initial.
                if (newIndex == 1)
                {
                    newStatus.IsInitialStatus = true;
                    selectedObject.IsInitialStatus = false;
                }
            }
            
            RefreshView();
            // The lists are rebuilt so they follow the new orders before the moved row is selected
            // again.
            BuildMainAndExceptionStatuses(_mainStatuses, _exceptionalStatuses, _transactionStatusBlockDetails);

            SelectedTransactionStatusBlockDetail = selectedObject;
        }

        /// <summary>
        /// Stepdown logic.
        /// </summary>
        /// <param name="status">Current OT status.</param>
        private void MoveDown(TransactionStatusBlockDetail status)
        {
            if (status != null)
            {
                Move(status, _stepDown);
            }
        }

        /// <summary>
        /// Stepup logic.
        /// </summary>
        /// <param name="status">Current OT status.</param>
        private void MoveUp(TransactionStatusBlockDetail status)
        {
            if (status != null)
            {
                Move(status, _stepUp);
            }
        }

        /// <summary>
        /// Manages the exception check box functionality.
        /// </summary>
        /// <param name="status">Current OT status that is being modified.</param>
        private void CheckException(TransactionStatusBlockDetail status)
        {
            if (!(status is null))
            {
                // Taking a status out of the exception group needs confirmation; if declined, its
                // flags and orders are not changed before the lists are rebuilt and renumbered.
                if (status.IsException)
                {
                    if (MessageBoxEx.ShowWarningMessage(Resource.TransactionStatus_ExceptionToMainFlowWarning) == MessageBoxEx.ResultValue.Yes)
                    {
                        status.IsException = false;
                        UncheckExceptionCheckbox(status, _transactionStatusBlockDetails, _mainStatuses, _exceptionalStatuses);
                    }
                }
                else
                {
                    int index = _mainStatuses.IndexOf(status);

                    TransactionStatusBlockDetail nextMainStatus = null;

                    //We could be the last element because the added Exceptions should be in the end of main flow statuses list.
                    if (index < _mainStatuses.Count - 1)
                    {
                        nextMainStatus = _mainStatuses[index + 1];
                    }

                    // When the first main status becomes an exception, the next one becomes
                    // initial, unless its numbering scheme is not Blank, in which case the change
                    // is undone with an error.
                    if (index == 0 && nextMainStatus != null)
                    {
                        if (nextMainStatus.NumberingSystem != null
                            && nextMainStatus.NumberingSystem.SchemeType != NumberingScheme.Blank)
                        {
                            status.IsException = false;
                            MessageBoxEx.ShowErrorMessage(nextMainStatus.TransactionStatus.StatusName + Resource.TransactionStatus_MainFlowToExceptionFail);
                            return;
                        }
                        nextMainStatus.IsInitialStatus = true;
                    }

                    // An exceptional status is never initial and has CreateVersion turned off on
                    // its transaction status.
                    status.IsException = true;
                    status.IsInitialStatus = false;
                    status.TransactionStatus.CreateVersion = false;
                }

                RefreshView();
                BuildMainAndExceptionStatuses(_mainStatuses, _exceptionalStatuses, _transactionStatusBlockDetails);

                // After rebuilding, orders are made dense across both groups: with 3 main and 2
                // exceptional rows, main get 1 to 3 and exceptions 4 and 5.
                int currentIndex = 1;
                foreach (TransactionStatusBlockDetail mainStatus in _mainStatuses)
                {
                    mainStatus.StatusOrder = currentIndex;
                    currentIndex++;
                }

                foreach (TransactionStatusBlockDetail exceptionalStatus in _exceptionalStatuses)
                {
                    exceptionalStatus.StatusOrder = currentIndex;
                    currentIndex++;
                }

                SelectedTransactionStatusBlockDetail = status;
            }
        }

        /// <summary>
        /// Creates a new status based on the selected status and selects it.
        /// </summary>
        private void NewTransactionStatus()
        {
            // The manager builds the new detail from the selected row, the current numbering
            // systems and the main-flow list.
            TransactionStatusBlockDetail tsbdClone = _transactionStatusBlockDetailManagerBC.CreateNewTransactionStatusFromSelectedStatus(SelectedTransactionStatusBlockDetail, 
                                                                                        _numberingSystemsSource, _modifier.ConfigurationBlock, null, _mainStatuses);

            _transactionStatusBlockDetails.Add(tsbdClone);
            _newStatuses.Add(tsbdClone);

            // The new row is placed by the rebuild, which appends it to its group if its order is
            // -1.
            BuildMainAndExceptionStatuses(_mainStatuses, _exceptionalStatuses, _transactionStatusBlockDetails);

            SelectedTransactionStatusBlockDetail = tsbdClone;
            View.SetFocusOnValueField(tsbdClone);

            HasChanges = true;
            // Its TransactionStatus is recorded as changed even though no property event has fired
            // yet.
            _changedTransactionStatuses.Add(tsbdClone.TransactionStatus);
        }

        private void DeleteTransactionStatus(TransactionStatusBlockDetail currentStatus)
        {
            // The first-status rule is checked before the confirmation, so a refused delete shows
            // only the error.
            if (currentStatus != null
                    && ValidateCanDeleteOTStatus(currentStatus)
                    && MessageBoxEx.ShowWarningMessage(InfrastructureResource.System_Delete_Warning_Msg) == MessageBoxEx.ResultValue.Yes)
            {
                // The status is deleted through its manager at once, before any save; broken rules
                // leave the row in place.
                List<BrokenRule> result = _transactionStatusManagerBC.Delete(currentStatus.TransactionStatus);

                if (result != null && result.Count > 0)
                {
                    MessageBoxEx.ShowErrorMessages(InfrastructureResource.System_Error_DeletingData, result);
                    return;
                }

                DataGridFunctions.ClearValidation(currentStatus, View);

                // Its numbering system and the row are removed from their collections, so the next
                // new status is not built with them.
                _numberingSystemsSource.RemoveEntityFromCollection(currentStatus.NumberingSystem);

                _transactionStatusBlockDetails.RemoveEntityFromCollection(currentStatus);

                _newStatuses.Remove(currentStatus);

                // A user setting that pointed at the deleted status is reset to null.
                if (_managementUserSettings.NewOrderTransactionStatusId == currentStatus.TransactionStatusId)
                {
                    _managementUserSettings.NewOrderTransactionStatusId = null;
                }

                BuildMainAndExceptionStatuses(_mainStatuses, _exceptionalStatuses, _transactionStatusBlockDetails);

                SelectedTransactionStatusBlockDetail = _mainStatuses.FirstOrDefault();
            }
        }

        private bool ValidateCanDeleteOTStatus(TransactionStatusBlockDetail currentStatus)
        {
            // Deleting the first main status would make the second one first, so this is refused
            // when that second status is main-flow and its numbering scheme is not Blank.
            if (_mainStatuses.IndexOf(currentStatus) == 0 && !currentStatus.IsException)
            {
                TransactionStatusBlockDetail tsbdSecond = null;

                if (_mainStatuses.Count > 1)
                {
                    tsbdSecond = _mainStatuses[1];
                }

                if (tsbdSecond != null && !tsbdSecond.IsException)
                {
                    if (tsbdSecond.NumberingSystem.SchemeType != NumberingScheme.Blank)
                    {
                        MessageBoxEx.ShowErrorMessage(currentStatus.TransactionStatus.StatusName + Resource.TransactionStatus_CanNotDeleteFirstMainFlow);
                        return false;
                    }
                }
            }
            return true;
        }

    }
}
