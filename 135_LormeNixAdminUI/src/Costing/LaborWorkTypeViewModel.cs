/*
 * Maintains an editable, ordered list of labor work types for an admin tab. The list is loaded
 * through the controller from the manager's items. Each selection change is handled later on the
 * dispatcher, where it is rolled back or switches the edit mode. The move commands swap the
 * ItemOrder values and list positions of neighbouring entries. Saving first renumbers ItemOrder to
 * match list positions, then hands the manager's stored items and the edited list to the manager
 * together.
 */
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LicenseManager = LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Common.Sync;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace LormeNix.Admin.UI.Costing
{
    public sealed class LaborWorkTypeViewModel : DeletableBaseViewModel, IAdminLockable
    {
        /// <summary>
        /// Working list bound to the view. Its order is the display order, and after renumbering in
        /// DoSave it also gives each saved ItemOrder.
        /// </summary>
        private readonly OrderedEntityCollection<LaborWorkType> _laborWorkTypesSource = new OrderedEntityCollection<LaborWorkType>();

        private readonly IAdminController _controller;
        private readonly IAdminSyncManager _syncManager;
        private readonly AdminLockingInfo _lockingInfo;

        private readonly SystemConfigurationService _systemConfigurationService;

        private readonly IList _quantitiesView;
        private readonly ObservableCollection<ApplicationSelectionListItem> _laborTypesView;
        private readonly ObservableCollection<ApplicationSelectionListItem> _workTypesView;

        private LaborWorkType _selectedLaborWorkType;
        /// <summary>
        /// Last selection that OnSelectionChanged accepted, restored when CancelChanges returns
        /// true.
        /// </summary>
        private LaborWorkType _previousLaborWorkType;

        private bool _isNameTextBoxFocused;

        #region Command
        private readonly DelegateCommand _newCommand;
        private readonly DelegateCommand _moveLaborTypeUpCommand;
        private readonly DelegateCommand _moveLaborTypeDownCommand;
        /// <summary>
        /// Read once in the constructor and not refreshed afterwards.
        /// </summary>
        private readonly bool _isFullyLicensed;

        public bool IsFullyLicensed => _isFullyLicensed;
        #endregion

        #region properties

        public AdminLockingInfo LockingInfo => _lockingInfo;

        public bool IsNameTextBoxFocused
        {
            get { return _isNameTextBoxFocused; }
            set { Set(ref _isNameTextBoxFocused, value, nameof(IsNameTextBoxFocused)); }
        }

        public OrderedEntityCollection<LaborWorkType> LaborWorkTypesSource => _laborWorkTypesSource;

        public LaborWorkType SelectedLaborWorkType
        {
            get => _selectedLaborWorkType;
            set
            {
                if (Set(ref _selectedLaborWorkType, value, nameof(SelectedLaborWorkType)))
                {
                    // OnSelectionChanged is queued at ApplicationIdle instead of running inline,
                    // so it runs after the current binding update completes, and it may then put
                    // the previous selection back.
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => OnSelectionChanged()), DispatcherPriority.ApplicationIdle);
                }
            }
        }

        public ObservableCollection<ApplicationSelectionListItem> LaborTypesView => _laborTypesView;

        public ObservableCollection<ApplicationSelectionListItem> WorkTypesView => _workTypesView;

        public IList QuantitiesView => _quantitiesView;

        public ICommand NewCommand => _newCommand;

        public ICommand MoveLaborTypeUpCommand => _moveLaborTypeUpCommand;

        public ICommand MoveLaborTypeDownCommand => _moveLaborTypeDownCommand;

        #endregion

        /// <summary>
        /// The commands are created before the list is loaded, because EnableDisableUpDownButtons,
        /// called right after loading, raises events on them.
        /// </summary>
        public LaborWorkTypeViewModel(IAdminController controller, IAdminSyncManager syncManager, SystemConfigurationService systemConfigurationService, SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _systemConfigurationService = systemConfigurationService;

            _syncManager = syncManager;
            _controller = controller;

            _newCommand = new DelegateCommand(NewLaborWorkType);
            _moveLaborTypeUpCommand = new DelegateCommand(() => { MoveUpDown(true); }, CanMoveUp);
            _moveLaborTypeDownCommand = new DelegateCommand(() => { MoveUpDown(false); }, CanMoveDown);

            RefreshCloneListFromCacheList();
            EnableDisableUpDownButtons();

            _laborTypesView = _systemConfigurationService.GetAppSelectionListItems(ApplicationSelectionListCategoryType.ProjectLaborTimeKindCodeExport);
            _workTypesView = _systemConfigurationService.GetAppSelectionListItems(ApplicationSelectionListCategoryType.ProjectLaborTimeWorkCodeExport);

            // Enum.GetValues returns an Array, which implements IList, holding every
            // QuantityToApply value.
            _quantitiesView = Enum.GetValues(typeof(QuantityToApply));

            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.LaborWorkTypeLockingId);
            _isFullyLicensed = LicenseManager.ManagementLicenseManager.Instance.IsFullyLicensed;
        }

        #region DeletableBaseViewModel Methods

        protected override object GetModel()
        {
            return SelectedLaborWorkType;
        }

        /// <summary>
        /// Does nothing when there is no selection. Otherwise it reloads the working list through
        /// the controller, then Sort restores the ItemOrder sequence.
        /// </summary>
        public override void DiscardChanges()
        {
            if (SelectedLaborWorkType is null)
            {
                return;
            }

            RefreshCloneListFromCacheList();
            Sort();
        }

        /// <summary>
        /// The source collection is refreshed through the sync manager before the working list is
        /// reloaded from the manager's items.
        /// </summary>
        public void Refresh()
        {
            _laborWorkTypesSource.RefreshCollectionNotInParentEntity(_syncManager, false);
            RefreshCloneListFromCacheList();
        }

        /// <summary>
        /// The selected entry is removed from the working list only after the base handling has run
        /// and only when the delete reported no error.
        /// </summary>
        protected override void PostDelete(ResultInfo resultInfo)
        {
            base.PostDelete(resultInfo);

            if (!resultInfo.HasError)
            {
                if (SelectedLaborWorkType != null)
                {
                    _laborWorkTypesSource.Remove(SelectedLaborWorkType);
                }
            }
        }

        /// <summary>
        /// False with no selection or when the selection is already first.
        /// </summary>
        private bool CanMoveUp()
        {
            if (SelectedLaborWorkType is null)
            {
                return false;
            }

            return LaborWorkTypesSource.IndexOf(SelectedLaborWorkType) != 0;
        }

        /// <summary>
        /// False with no selection or when the selection is already last.
        /// </summary>
        private bool CanMoveDown()
        {
            if (SelectedLaborWorkType is null)
            {
                return false;
            }

            return LaborWorkTypesSource.IndexOf(SelectedLaborWorkType) != LaborWorkTypesSource.Count - 1;
        }
        #endregion

        /// <summary>
        /// Renumbering makes each ItemOrder equal its list index, for example orders 0, 2, 5 become
        /// 0, 1, 2; its return value is ignored here. The manager then receives a fresh collection
        /// of all its items alongside the edited list, and its result is wrapped in a ResultInfo.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            ReNumberingItemOrderSortInSequentialOrder();
            var managerBC = ManagerBCMapper.Instance.GetManagerBC<LaborWorkTypeManagerBC, LaborWorkType>();
            return new ResultInfo(managerBC.SaveNewLaborWorkTypes(new OrderedEntityCollection<LaborWorkType>(managerBC.GetAllItems().Cast<LaborWorkType>()), LaborWorkTypesSource));
        }

        /// <summary>
        /// Acts only when the selection differs from the last accepted one. When CancelChanges
        /// returns true, the previous selection is put back. When the new selection has no cache
        /// entry for its Id, it is an unsaved entry, so HasChanges is set and the mode becomes
        /// AddNew. Otherwise the mode becomes Edit.
        /// </summary>
        private void OnSelectionChanged()
        {
            if (!ReferenceEquals(_previousLaborWorkType, _selectedLaborWorkType))
            {
                // rolls back changes
                if (CancelChanges())
                {
                    // The field is assigned directly, bypassing the setter, so no second
                    // OnSelectionChanged is queued; the change is announced explicitly instead.
                    _selectedLaborWorkType = _previousLaborWorkType;
                    OnPropertyChanged(() => SelectedLaborWorkType);
                }
                else if (SelectedLaborWorkType != null && EntityCacheFactory.Instance.GetCache<LaborWorkType>().GetValue(SelectedLaborWorkType.Id) is null)
                {
                    HasChanges = true;
                    Mode = Mode.AddNew;
                }
                else
                {
                    Mode = Mode.Edit;
                }

                _previousLaborWorkType = _selectedLaborWorkType;
                IsNameTextBoxFocused = true;
                EnableDisableUpDownButtons();
            }
        }

        /// <summary>
        /// Bubble sort on ItemOrder: each pass moves the largest remaining order to position i, and
        /// the pass range then shrinks. For example, orders 2, 0, 1 become 0, 2, 1 at j = 1 and 0,
        /// 1, 2 at j = 2. Equal orders are never moved.
        /// </summary>
        private void Sort()
        {
            IComparer<int> comparer = Comparer<int>.Default;
            for (int i = LaborWorkTypesSource.Count - 1; i >= 0; --i)
            {
                for (int j = 1; j <= i; ++j)
                {
                    IOrderable previousLaborWorkType = LaborWorkTypesSource[j - 1];
                    IOrderable currentLaborWorkType = LaborWorkTypesSource[j];

                    if (comparer.Compare(previousLaborWorkType.ItemOrder, currentLaborWorkType.ItemOrder) > 0)
                    {
                        // Moves the entry at j - 1 one place later, which swaps the two
                        // neighbours.
                        LaborWorkTypesSource.Move(j - 1, j);
                    }
                }
            }
        }

        /// <summary>
        /// Loads all the manager's items and lets the controller fill the working list from them.
        /// If the selection is missing or no longer in the list, the first entry is selected, or
        /// null when the list is empty; this goes through the setter, so OnSelectionChanged is
        /// queued.
        /// </summary>
        private void RefreshCloneListFromCacheList()
        {
            var sourceList = ManagerBCMapper.Instance.GetManagerBC<LaborWorkTypeManagerBC, LaborWorkType>().GetAllItems().ToList();
            _controller.RefreshCloneListFromCacheList(sourceList, LaborWorkTypesSource);

            if (SelectedLaborWorkType == null || !LaborWorkTypesSource.Contains(SelectedLaborWorkType))
            {
                SelectedLaborWorkType = LaborWorkTypesSource.FirstOrDefault();
            }
        }

        /// <summary>
        /// Up means index minus one. The selection and its neighbour swap both their ItemOrder
        /// values and their list positions. For example, a selection at index 2 with order 7 and a
        /// neighbour at index 1 with order 4 end with the selection at index 1 with order 4, and
        /// the neighbour at index 2 with order 7. A destination outside the list changes nothing.
        /// </summary>
        private void MoveUpDown(bool isMoveUp)
        {
            if (SelectedLaborWorkType is null)
            {
                return;
            }

            // Kept before the selection's ItemOrder is overwritten, so the neighbour can receive
            // it.
            int currentItemOrder = SelectedLaborWorkType.ItemOrder;
            int currentSelectedIndex = LaborWorkTypesSource.IndexOf(SelectedLaborWorkType);

            int destinationIndex = currentSelectedIndex + (isMoveUp ? -1 : 1);
            if (destinationIndex < 0 || destinationIndex > LaborWorkTypesSource.Count - 1)
            {
                return;
            }

            LaborWorkType destinationLaborWorkType = LaborWorkTypesSource[destinationIndex];

            // switch itemOrder
            SelectedLaborWorkType.ItemOrder = destinationLaborWorkType.ItemOrder;
            destinationLaborWorkType.ItemOrder = currentItemOrder;

            // convert places
            LaborWorkTypesSource[destinationIndex] = _selectedLaborWorkType;
            LaborWorkTypesSource[currentSelectedIndex] = destinationLaborWorkType;

            // Command state is re-queried because the selection's position has changed.
            HasChanges = true;

            EnableDisableUpDownButtons();
        }

        /// <summary>
        /// Returns true when any ItemOrder was changed. A null or empty list returns false.
        /// </summary>
        private bool ReNumberingItemOrderSortInSequentialOrder()
        {
            bool result = false;
            if (LaborWorkTypesSource is null || LaborWorkTypesSource.Count == 0)
                return result;

            for (int i = 0; i < LaborWorkTypesSource.Count; ++i)
            {
                LaborWorkType currentLaborWorkType = LaborWorkTypesSource[i];
                if (currentLaborWorkType.ItemOrder != i)
                {
                    currentLaborWorkType.ItemOrder = i;
                    result = true;
                }
            }

            return result;
        }

        private void EnableDisableUpDownButtons()
        {
            // Raising CanExecuteChanged makes bound buttons query CanMoveUp and CanMoveDown again.
            _moveLaborTypeDownCommand.RaiseCanExecuteChanged();
            _moveLaborTypeUpCommand.RaiseCanExecuteChanged();
        }

        #region NewCommand
        /// <summary>
        /// Proceeds when nothing is selected or when CancelChanges returns false. Both selection
        /// lists must be non-empty, and their first items become the new entry's labor and work
        /// types. An ItemOrder equal to Count places the entry after the others when they are
        /// numbered 0 to n - 1. Selecting the entry queues OnSelectionChanged, which finds no cache
        /// entry for it and switches to AddNew.
        /// </summary>
        private void NewLaborWorkType()
        {
            if (_selectedLaborWorkType is null || !CancelChanges())
            {
                if (_laborTypesView.Count > 0 && _workTypesView.Count > 0)
                {
                    var newLaborWorkType = MaterialsLaborCostingConfigurationService.CreateNewLaborWorkType(_laborTypesView[0], _workTypesView[0]);
                    // A null result from the creation call adds nothing and leaves the selection
                    // as it was.
                    if (!(newLaborWorkType is null))
                    {
                        newLaborWorkType.ItemOrder = LaborWorkTypesSource.Count;
                        LaborWorkTypesSource.Add(newLaborWorkType);
                        SelectedLaborWorkType = newLaborWorkType;
                    }
                }
            }
        }
        #endregion
    }
}
