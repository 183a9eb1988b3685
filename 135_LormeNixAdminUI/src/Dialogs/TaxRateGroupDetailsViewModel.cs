/*
 * Backs the dialog that edits one tax rate group. Initialize copies the group's other-group
 * assignments and its tax rate types into one mixed entity collection, and a view sorted by
 * SequenceOrder shows that collection as a single ordered list. The command handlers add, remove
 * and reorder entries through OperationsCostsManagementService, passing both the group and that
 * shared collection, and most of them then recompute the group's RatePercent. Initialize has to
 * run with a non-null group before any command is used, because the shared collection is only
 * created there. Saving asks for confirmation when the group lacks types or other groups. After a
 * successful save of a default group, the other default groups in the passed list lose that flag.
 */
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessLogic.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Admin.UI.Services;
using LormeNix.Common;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Extensions;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.UI.Services;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace LormeNix.Admin.UI.Dialogs
{
    public class TaxRateGroupDetailsViewModel : SavableBaseViewModel
    {
        /// <summary>
        /// The commands are created once in the constructor and exposed through read-only
        /// properties; each handler receives the bound command parameter as a plain object and
        /// casts or checks it itself.
        /// </summary>
        private readonly DelegateCommand<object> _taxOnTaxCommand;
        private readonly DelegateCommand<object> _requiresFromToRangeCommand;
        private readonly DelegateCommand<object> _addTaxRateTypeCommand;
        private readonly DelegateCommand<object> _addOtherTaxRateGroupCommand;
        private readonly DelegateCommand<object> _removeCommand;
        private readonly DelegateCommand<object> _moveUpCommand;
        private readonly DelegateCommand<object> _moveDownCommand;
        private readonly DelegateCommand<object> _setActiveStatusCommand;
        /// <summary>
        /// Used only for its ShellId, which is handed to the assign-tax-rate-type dialog.
        /// </summary>
        private readonly IAdminController _controller;
        private readonly OperationsCostsManagementService _operationsCostManagementService;

        /// <summary>
        /// Sorted view over the mixed collection; Swap and ResetSequenceOrder index into this view,
        /// so an index means display position, not insertion position.
        /// </summary>
        private ListCollectionView _taxRateTypesAndOtherTaxRateGroupsView;
        /// <summary>
        /// Holds both TaxRateGroupAssignment and TaxRateGroupType items, and is passed to the
        /// service's add and remove calls together with the group.
        /// </summary>
        private EntityCollection<BaseEntity> _taxRateTypesAndTaxOtherRateGroups;

        /// <summary>
        /// Index offsets for Swap: -1 targets the entry shown just above the moved one, 1 the entry
        /// just below.
        /// </summary>
        private const int StepUp = -1;
        private const int StepDown = 1;

        public TaxRateGroupDetailsViewModel(IAdminController controller, OperationsCostsManagementService operationsCostManagementService, SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _controller = controller;
            _operationsCostManagementService = operationsCostManagementService;

            _taxOnTaxCommand = new DelegateCommand<object>(OnTaxOnTaxChanged);
            _requiresFromToRangeCommand = new DelegateCommand<object>(OnRequiresFromToRangeSelected);
            _addTaxRateTypeCommand = new DelegateCommand<object>(OnAddingTaxRateTypesToTaxRateGroup);
            _addOtherTaxRateGroupCommand = new DelegateCommand<object>(OnAddingOtherTaxRateGroupsToTaxRateGroup);
            _removeCommand = new DelegateCommand<object>(OnRemoveObject);
            _moveUpCommand = new DelegateCommand<object>(OnMoveUp);
            _moveDownCommand = new DelegateCommand<object>(OnMoveDown);
            _setActiveStatusCommand = new DelegateCommand<object>(OnSetActiveSatus);
        }

        public TaxRateGroup TaxRateGroup
        {
            get;
            private set;
        }

        public IList<TaxRateGroup> TaxRateGroups
        {
            get;
            private set;
        }

        public IOrganization Organization
        {
            get;
            private set;
        }

        public ListCollectionView TaxRateTypesAndTaxOtherRateGroups
        {
            get
            {
                // Builds the view lazily only if Initialize has not already built it; both places
                // sort by SequenceOrder ascending.
                if (_taxRateTypesAndOtherTaxRateGroupsView == null)
                {
                    _taxRateTypesAndOtherTaxRateGroupsView = new ListCollectionView(_taxRateTypesAndTaxOtherRateGroups);
                    _taxRateTypesAndOtherTaxRateGroupsView.SortDescriptions.Add(new SortDescription("SequenceOrder", ListSortDirection.Ascending));
                }
                return _taxRateTypesAndOtherTaxRateGroupsView;
            }
        }

        public EntityCollection<TaxRateGroup> AvailableTaxRateGroups
        {
            get;
            private set;
        }

        public EntityCollection<CompanyProfile> CompanyProfiles
        {
            get;
            private set;
        }

        public string DefaultGroupForOrganization
        {
            // Organization may be null; the null-conditional then passes null to string.Format,
            // which formats it as empty text.
            get { return string.Format(Resource.TaxRateGroup_DefaultTaxGroup, Organization?.Name); }
        }

        public DelegateCommand<object> TaxOnTaxCommand
        {
            get
            {
                return _taxOnTaxCommand;
            }
        }

        public DelegateCommand<object> RequiresFromToRangeCommand
        {
            get
            {
                return _requiresFromToRangeCommand;
            }
        }

        public DelegateCommand<object> AddTaxRateTypeCommand
        {
            get
            {
                return _addTaxRateTypeCommand;
            }
        }

        public DelegateCommand<object> AddOtherTaxRateGroupCommand
        {
            get
            {
                return _addOtherTaxRateGroupCommand;
            }
        }

        public DelegateCommand<object> RemoveCommand
        {
            get
            {
                return _removeCommand;
            }
        }

        public DelegateCommand<object> MoveUpCommand
        {
            get
            {
                return _moveUpCommand;
            }
        }

        public DelegateCommand<object> MoveDownCommand
        {
            get
            {
                return _moveDownCommand;
            }
        }

        public DelegateCommand<object> SetActiveStatusCommand
        {
            get
            {
                return _setActiveStatusCommand;
            }
        }

        protected override Foundation.Validation.ResultInfo DoSave()
        {
            ChangedEntity[] changedEntities = null;
            // Changes are only queried in Edit mode; in AddNew changedEntities stays null, and the
            // condition below never reads it because its Mode checks short-circuit first.
            if (Mode == Mode.Edit)
            {
                changedEntities = ManagerBCMapper.Instance.GetManagerBC<TaxRateGroupManagerBC, TaxRateGroup>().GetChanges(GetModel() as TaxRateGroup);
            }

            var isSave = true;
            // The missing-contents warning applies to a new group or to an edited group with at
            // least one change; an unchanged edit skips it and saves.
            if (Mode == Mode.AddNew || (Mode == Mode.Edit && changedEntities.Length > 0))
            {
                if (TaxRateGroupBC.IsMissingTaxRateTypesOrOtherTaxRateGroups(GetModel() as TaxRateGroup))
                {
                    // OK continues the save; any other answer cancels it.
                    if (MessageBoxEx.ShowWarningMessage(Resource.TaxRateGroup_MissingTaxRateTypesOrOtherTaxRateGroup, "") == MessageBoxEx.ResultValue.OK)
                    {
                        isSave = true;
                    }
                    else
                    {
                        isSave = false;
                    }
                }
            }

            if (isSave)
            {
                return base.DoSave();
            }

            // A cancelled save still reports a valid result, so the caller sees no error.
            return Foundation.Validation.ResultInfo.ValidResult;
        }

        protected override void PostSave(Foundation.Validation.ResultInfo info)
        {
            // Runs only after an error-free save of a group marked default, and only when a list
            // of groups was supplied to Initialize.
            if (!info.HasError && TaxRateGroups != null && TaxRateGroup.IsDefault)
            {
                CommonService commonService = null;
                foreach (var taxRateGroup in TaxRateGroups.Where(trg => trg.Id != TaxRateGroup.Id && trg.IsDefault))
                {
                    // The flag is cleared on a clone rather than on the entity from TaxRateGroups,
                    // and the clone is what gets sent to Update.
                    TaxRateGroup removeTaxRateGrp = taxRateGroup.Clone() as TaxRateGroup;
                    removeTaxRateGrp.IsDefault = false;
                    // The service is created only once, and only if at least one other default
                    // group exists.
                    if (commonService == null)
                    {
                        commonService = new CommonService();
                    }
                    commonService.Update(removeTaxRateGrp);
                }
            }

            base.PostSave(info);
        }

        public void Initialize(TaxRateGroup taxRateGroup, IList<TaxRateGroup> taxRateGroups, IOrganization organization)
        {
            // A null group leaves the mixed collection, AvailableTaxRateGroups and CompanyProfiles
            // unset.
            TaxRateGroup = taxRateGroup;
            TaxRateGroups = taxRateGroups;
            Organization = organization;
            if (TaxRateGroup != null)
            {
                _taxRateTypesAndTaxOtherRateGroups = new EntityCollection<BaseEntity>();
                // Assignments are added before types, but the view's SequenceOrder sort, not this
                // order, decides what the user sees.
                foreach (var taxRateGroupAssignment in TaxRateGroup.OtherTaxRateGroups)
                {
                    _taxRateTypesAndTaxOtherRateGroups.Add(taxRateGroupAssignment);
                }

                foreach (var taxRateGroupType in TaxRateGroup.TaxRateTypes)
                {
                    _taxRateTypesAndTaxOtherRateGroups.Add(taxRateGroupType);
                }

                // The view is rebuilt here so it wraps the collection just created, replacing any
                // view the lazy getter made earlier.
                _taxRateTypesAndOtherTaxRateGroupsView = new ListCollectionView(_taxRateTypesAndTaxOtherRateGroups);
                _taxRateTypesAndOtherTaxRateGroupsView.SortDescriptions.Add(new SortDescription("SequenceOrder", ListSortDirection.Ascending));
                // Asks for the groups that can still be assigned, given the group's
                // ConfigurationBlock, its current other groups and the group itself.
                AvailableTaxRateGroups = _operationsCostManagementService.GetAvailableTaxRateGroups(TaxRateGroup.ConfigurationBlock, TaxRateGroup.OtherTaxRateGroups, TaxRateGroup);
                // Recalculated on load so RatePercent matches the group's current contents before
                // editing starts.
                TaxRateGroup.RatePercent = _operationsCostManagementService.RatePercentCalculation(TaxRateGroup);
                CompanyProfiles = _operationsCostManagementService.GetCompanyProfilesByTaxRateGroup(TaxRateGroup);
            }
        }

        protected override object GetModel()
        {
            return TaxRateGroup;
        }

        /// <summary>
        /// This method is used for calculating the Rate Percentage
        /// </summary>
        private void OnTaxOnTaxChanged(object parameter)
        {
            // Only a TaxRateGroupType parameter triggers the recalculation; anything else is
            // ignored.
            if (parameter is TaxRateGroupType)
            {
                TaxRateGroup.RatePercent = _operationsCostManagementService.RatePercentCalculation(TaxRateGroup);
            }
        }

        /// <summary>
        /// This method is used to select whether requires from to range is true or not.
        /// </summary>
        private void OnRequiresFromToRangeSelected(object parameter)
        {
            // Turning the range on resets the bounds to 0 through 999999999; turning it off keeps
            // the old bounds. The rate is recalculated in both cases.
            int maxTaxableAmount = 999999999;
            var taxRateGroupType = parameter as TaxRateGroupType;
            if (taxRateGroupType != null)
            {
                if (taxRateGroupType.IsRequiresFromToRange)
                {
                    taxRateGroupType.FromTaxableAmount = new decimal?(default(decimal));
                    taxRateGroupType.ToTaxableAmount = new decimal?(maxTaxableAmount);
                }
                TaxRateGroup.RatePercent = _operationsCostManagementService.RatePercentCalculation(TaxRateGroup);
            }
        }

        private void OnAddingTaxRateTypesToTaxRateGroup(object parameter)
        {
            // Opens the assignment dialog under the controller's shell; a null result skips the
            // add.
            var addedTaxRateTypes = _operationsCostManagementService.ShowAssignTaxRateTypeToTaxRateGroupDialog(TaxRateGroup, _controller.ShellId);
            if (addedTaxRateTypes != null)
            {
                // Copies the returned collection into an array, which is the form AddTaxRateTypes
                // takes.
                var taxRateTypes = new TaxRateGroupType[addedTaxRateTypes.Count];
                addedTaxRateTypes.CopyTo(taxRateTypes, 0);
                _operationsCostManagementService.AddTaxRateTypes(TaxRateGroup, taxRateTypes, _taxRateTypesAndTaxOtherRateGroups);
            }
            // Recalculated even when nothing was added.
            TaxRateGroup.RatePercent = _operationsCostManagementService.RatePercentCalculation(TaxRateGroup);
        }

        private void OnAddingOtherTaxRateGroupsToTaxRateGroup(object parameter)
        {
            // The available list is fetched again with the group's current other groups, so it
            // reflects assignments made since Initialize.
            AvailableTaxRateGroups = _operationsCostManagementService.GetAvailableTaxRateGroups(TaxRateGroup.ConfigurationBlock, TaxRateGroup.OtherTaxRateGroups, TaxRateGroup);

            if (AvailableTaxRateGroups.Count > 0)
            {
                // Each command adds only the first available group; when none is available the
                // command does nothing at all.
                _operationsCostManagementService.AddTaxRateGroup(TaxRateGroup, AvailableTaxRateGroups[0], _taxRateTypesAndTaxOtherRateGroups);
                TaxRateGroup.RatePercent = _operationsCostManagementService.RatePercentCalculation(TaxRateGroup);
            }
        }

        private void OnRemoveObject(object parameter)
        {
            // The parameter is expected to be the list of selected rows. A non-list, an empty list
            // or a cancelled confirmation removes nothing.
            var selectedEntities = parameter as IList;

            if (selectedEntities != null && selectedEntities.Count > 0 && MessageBoxEx.ShowQuestionMessage(Resource.TaxRateGroup_Remove_TaxRateGroup, MessageBoxEx.MessageBoxExButton.OKCancel) == MessageBoxEx.ResultValue.OK)
            {
                BaseEntity[] selectedEntityList = new BaseEntity[selectedEntities.Count];
                // The selection is copied into an array before anything is removed, so the loops
                // below read a fixed snapshot rather than the live selection.
                selectedEntities.CopyTo(selectedEntityList, 0);
                List<TaxRateGroupAssignment> otherTaxRateGroups = new List<TaxRateGroupAssignment>();

                // Assignments and types are split by runtime type and removed by separate service
                // calls; selected items of any other type are ignored.
                foreach (var entityItem in selectedEntityList)
                {
                    TaxRateGroupAssignment trgAssignment = entityItem as TaxRateGroupAssignment;
                    if (trgAssignment != null)
                    {
                        otherTaxRateGroups.Add(trgAssignment);
                    }
                }
                _operationsCostManagementService.RemoveTaxRateGroups(TaxRateGroup, otherTaxRateGroups, _taxRateTypesAndTaxOtherRateGroups);

                List<TaxRateGroupType> taxRateTypes = new List<TaxRateGroupType>();
                foreach (var entityItem in selectedEntityList)
                {
                    TaxRateGroupType taxRateGroupType = entityItem as TaxRateGroupType;
                    if (taxRateGroupType != null)
                    {
                        taxRateTypes.Add(taxRateGroupType);
                    }
                }
                _operationsCostManagementService.RemoveTaxRateTypes(TaxRateGroup, taxRateTypes, _taxRateTypesAndTaxOtherRateGroups);
                // Renumbers the remaining entries from 1 in display order, closing the gaps left
                // by the removal.
                ResetSequenceOrder();
                TaxRateGroup.RatePercent = _operationsCostManagementService.RatePercentCalculation(TaxRateGroup);
            }
        }

        private void OnMoveUp(object parameter)
        {
            // A null parameter does nothing.
            if (parameter != null)
            {
                Swap(parameter, StepUp);
            }
        }

        private void OnMoveDown(object parameter)
        {
            if (parameter != null)
            {
                Swap(parameter, StepDown);
            }
        }

        /// <summary>
        /// When the TaxRateGroup is set inactive while in use, asks whether to keep it inactive
        /// </summary>
        /// <param name="parameter">TaxRateGroup Selected</param>
        private void OnSetActiveSatus(object parameter)
        {
            // Only acts when the group has just been set inactive; setting it active needs no
            // check.
            if (TaxRateGroup.IsActive)
            {
                return;
            }

            // For a group in use, OK keeps it inactive and any other answer sets IsActive back to
            // true; a group not in use stays inactive without asking.
            if (_operationsCostManagementService.IsTaxRateGroupInUsed(TaxRateGroup))
            {
                if (MessageBoxEx.ShowQuestionMessage(Resource.TaxRateGroup_Active_SetInUseObjectToInactive) == MessageBoxEx.ResultValue.OK)
                {
                    TaxRateGroup.IsActive = false;
                }
                else
                {
                    TaxRateGroup.IsActive = true;
                }
            }
        }

        private void Swap(object moveObject, int step)
        {
            // Finds the neighbour in display order and exchanges the two entries' positions
            // through the service. For example, moving index 0 up gives -1, and moving the last of
            // 3 entries down gives 3; both return without change.
            int currentIndex = _taxRateTypesAndOtherTaxRateGroupsView.IndexOf(moveObject);
            int previousIndex = currentIndex + step;
            if ((previousIndex < 0) || (previousIndex >= _taxRateTypesAndOtherTaxRateGroupsView.Count))
            {
                return;
            }
            object replaceObject = _taxRateTypesAndOtherTaxRateGroupsView.GetItemAt(previousIndex);
            this._operationsCostManagementService.SwapSequenceOrderInTaxRateGroup(moveObject, replaceObject);
            // Refresh re-sorts the view after the swap call, and MoveCurrentTo makes the moved
            // entry current again so the selection follows it.
            _taxRateTypesAndOtherTaxRateGroupsView.Refresh();
            _taxRateTypesAndOtherTaxRateGroupsView.MoveCurrentTo(moveObject);
        }

        private void ResetSequenceOrder()
        {
            // Walks the view in its sorted order and numbers entries from 1; for example, orders
            // 1, 3, 4 left after a removal become 1, 2, 3. Items of neither type get no number and
            // use up none.
            int currentSequence = 0;
            for (int iTaxRateGroupTypeAssignment = 0; iTaxRateGroupTypeAssignment < _taxRateTypesAndOtherTaxRateGroupsView.Count; iTaxRateGroupTypeAssignment++)
            {
                TaxRateGroupAssignment taxRateGroupAssignment = null;
                TaxRateGroupType taxRateGroupType = null;

                if ((taxRateGroupAssignment = _taxRateTypesAndOtherTaxRateGroupsView.GetItemAt(iTaxRateGroupTypeAssignment) as TaxRateGroupAssignment) != null)
                {
                    taxRateGroupAssignment.SequenceOrder = ++currentSequence;
                }
                else if ((taxRateGroupType = _taxRateTypesAndOtherTaxRateGroupsView.GetItemAt(iTaxRateGroupTypeAssignment) as TaxRateGroupType) != null)
                {
                    taxRateGroupType.SequenceOrder = ++currentSequence;
                }
            }
        }
    }
}
