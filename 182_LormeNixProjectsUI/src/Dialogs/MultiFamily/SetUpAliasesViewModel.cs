/*
 * Backs a dialog that edits the items of one selection list category. Initialize copies the
 * category's items, sorted by ItemOrder, into an observable collection the view binds to, and the
 * commands act on that collection and the currently selected item. Moving up or down swaps the
 * selected item with its neighbour and rewrites ItemOrder so that positions and orders agree, then
 * sets HasChanges. Deleting locks the item, asks for confirmation, deletes it through a service
 * and the item manager, rebuilds the collection from the category and selects a neighbour. Changes
 * of selection or order re-raise the commands' CanExecute checks so that enabled buttons follow
 * the current state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Common.UI.Converters;
using Prism.Commands;
using LormeNix.Common.Resources;
using LormeNix.Foundation.ResourceManagement;

namespace LormeNix.Projects.UI.Dialogs.MultiFamily
{
    public partial class SetUpAliasesViewModel : DeletableBaseViewModel
    {
        /// <summary>
        /// Each command pairs a handler with a CanExecute check, and UpdateCommands re-raises all
        /// four after selection or order changes.
        /// </summary>
        private readonly DelegateCommand _addValueForSLCCommand;
        private readonly DelegateCommand _deleteValueFromSLCCommand;
        private readonly DelegateCommand _moveUpValueForSLCCommand;
        private readonly DelegateCommand _moveDownValueForSLCCommand;

        /// <summary>
        /// Working copy shown by the view. It is rebuilt from
        /// SelectedSLC.ApplicationSelectionListItems on Initialize and after a delete, so the
        /// category's own item list stays the source.
        /// </summary>
        private EnhancedObservableCollection<ApplicationSelectionListItem> _selectionListValues;
        private ApplicationSelectionListItem _selectedSelectionListValue;
        private ApplicationSelectionListCategory _selectedSLC;
        /// <summary>
        /// When null, deletion is limited only by the empty, selection and restriction checks. When
        /// set, only items whose Id appears in it may be deleted (see CanDeleteValue).
        /// </summary>
        private List<ApplicationSelectionListItem> _deletableSelectionListValues;
        private string _title;


        public SetUpAliasesViewModel(SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _selectionListValues = new EnhancedObservableCollection<ApplicationSelectionListItem>();
            this._addValueForSLCCommand = new DelegateCommand(AddValueForSLC, CanAddValue);
            this._deleteValueFromSLCCommand = new DelegateCommand(DeleteValueFromSLC, CanDeleteValue);
            this._moveUpValueForSLCCommand = new DelegateCommand(MoveUpValueForSLC, CanMoveUp);
            this._moveDownValueForSLCCommand = new DelegateCommand(MoveDownValueForSLC, CanMoveDown);
            // Sets modification mode, since the view model edits the existing category passed to
            // Initialize.
            Mode = Foundation.UI.ViewModel.Mode.Modification;
        }

        public ObservableCollection<ApplicationSelectionListItem> SelectionListValues
        {
            get { return _selectionListValues; }
        }

        public ApplicationSelectionListItem SelectedSelectionListValue
        {
            get { return _selectedSelectionListValue; }
            set
            {
                // Command states are refreshed only when SetObject reports a change, because
                // CanMoveUp, CanMoveDown and CanDeleteValue all depend on the selected item.
                if (SetObject(ref _selectedSelectionListValue, value))
                {
                    UpdateCommands();
                }
            }
        }
        public ApplicationSelectionListCategory SelectedSLC
        {
            get { return _selectedSLC; }
        }

        public string Title
        {
            get { return _title; }
        }

        public List<ApplicationSelectionListItem> DeletableSelectionListValues
        {
            get { return _deletableSelectionListValues; }
            set { _deletableSelectionListValues = value; }
        }

        public ICommand AddValueForSLCCommand
        {
            get { return this._addValueForSLCCommand; }
        }
        public ICommand DeleteValueFromSLCCommand
        {
            get { return this._deleteValueFromSLCCommand; }
        }
        public ICommand MoveUpValueForSLCCommand
        {
            get { return this._moveUpValueForSLCCommand; }
        }
        public ICommand MoveDownValueForSLCCommand
        {
            get { return this._moveDownValueForSLCCommand; }
        }

        /// <summary>
        /// Clears any earlier content first, so calling it again for another category leaves no
        /// stale items. Items are sorted by ItemOrder rather than taken in stored order.
        /// </summary>
        public void Initialize(ApplicationSelectionListCategory category, ApplicationSelectionListCategoryType categoryType)
        {
            _selectionListValues.Clear();
            _selectedSLC = category;
            _title = category.CategoryName;
            _selectionListValues.AddRange(SelectedSLC.ApplicationSelectionListItems.OrderBy(item => item.ItemOrder));
            OnPropertyChanged("SelectionListValues");
        }

        /// <summary>
        /// The category, not the selected item, is handed to the base class as the model.
        /// </summary>
        protected override object GetModel()
        {
            return SelectedSLC;
        }

        #region "Command Handler"

        #region "Add Value to SLC"

        /// <summary>
        /// Determines whether value can be added to a selection list.
        /// </summary>
        /// <returns>Return true when SelectedSLC is not null.</returns>
        private bool CanAddValue()
        {
            return SelectedSLC != null;
        }

        #endregion

        #region "Delete Value from SLC"

        /// <summary>
        /// Determines whether value can be deleted from selection list.
        /// </summary>
        /// <returns>True if a list contains at least one item, SelectedSelectionListValue is not null, and SelectedSelectionListValue is not restricted from editing.</returns>
        private bool CanDeleteValue()
        {
            bool canDelete = true;
            // Short-circuit order matters here: Restrictions is read only after the empty-list and
            // null-selection checks have passed.
            if (SelectionListValues.Count == 0 || SelectedSelectionListValue == null ||
                SelectedSelectionListValue.Restrictions.IsRestricted(ApplicationSelectionListItemRestrictions.NoEditing))
            {
                canDelete = false;
            }
            else
            {
                // If a selection list has Deletable List Values and the selected item is not
                // in that list, then we cannot delete it.
                if ((DeletableSelectionListValues != null) &&
                    !DeletableSelectionListValues.Any(sli => sli.Id == SelectedSelectionListValue.Id))
                {
                    canDelete = false;
                }
            }
            return canDelete;
        }

        /// <summary>
        /// Deletes the selected value from SLC.
        /// </summary>
        private void DeleteValueFromSLC()
        {
            if (SelectedSelectionListValue != null)
            {

                // The index is taken before the delete because the collection is rebuilt
                // afterwards, and the same position is used to choose the next selection.
                int selectedItemIndex = _selectionListValues.IndexOf(SelectedSelectionListValue);

                // Deletion proceeds only when an edit lock on the item is obtained; otherwise the
                // locked-entity message is shown instead.
                if (LockHelper.LockEntity(SelectedSelectionListValue.Id).IsEditLock)
                {
                    if (MessageBoxEx.ShowDeleteConfirmationMessage(LormeNix.Common.Resources.Resource.SelectionLists_DeleteConfirmMsg) ==
                        MessageBoxEx.ResultValue.Yes)
                    {
                        var service = new CommonService();
                        var result = service.Delete(SelectedSelectionListValue);
                        if (!result.HasError)
                        {
                            // Passing the category's current DataType means the type branch in
                            // ChangedDataTypeAndItems does nothing. This call therefore only
                            // removes the selected item from the category through the item manager
                            // before the list is rebuilt.
                            ChangedDataTypeAndItems(SelectedSLC.DataType, false);
                            RefreshSelectionListValues();
                            // Selects the item that slid into the deleted slot, or the new last
                            // item if the deleted one was last. Deleting index 2 of three leaves
                            // two items; 2 is not below 2, so index 1 is chosen. Deleting index 0
                            // of three selects the new index 0.
                            if (SelectionListValues.Count > 0)
                            {
                                if (selectedItemIndex < SelectionListValues.Count)
                                {
                                    SelectedSelectionListValue = SelectionListValues[selectedItemIndex];
                                }
                                else
                                {
                                    SelectedSelectionListValue = SelectionListValues[selectedItemIndex - 1];
                                }
                            }
                            else
                            {
                                SelectedSelectionListValue = null;
                            }
                            // SelectedSLC is announced as changed because its item list was
                            // altered.
                            OnPropertyChanged(() => SelectedSLC);
                        }
                        else
                        {
                            MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_DeletingData, result.Errors);
                        }
                    }
                }
                else
                {
                    MessageBoxEx.ShowErrorMessage(string.Format(GlobalResources.GetString("System_LockedEntity"), string.Empty));
                }
            }
        }

        #endregion

        #region "Move Up Item"

        /// <summary>
        /// Determines whether value can be moved up in a selection list.
        /// </summary>
        /// <returns>True if SelectedSelectionListValue is not the first item in SelectionListValues.</returns>
        private bool CanMoveUp()
        {
            // IndexOf yields -1 when nothing is selected, so that case and the first item both
            // disable moving up.
            return _selectionListValues.IndexOf(SelectedSelectionListValue) > 0;
        }

        /// <summary>
        /// Moves the selected item in a selection list up one level.
        /// </summary>
        private void MoveUpValueForSLC()
        {
            int selectedIndex = _selectionListValues.IndexOf(SelectedSelectionListValue);

            if (selectedIndex > 0)
            {
                SwapSelectionListValues(selectedIndex, selectedIndex - 1);
            }
        }

        #endregion

        #region "Move Down Item"

        /// <summary>
        /// Determines whether value can be moved down in a selection list.
        /// </summary>
        /// <returns>True when SelectedSelectionListValue is not the last item in SelectionListValues.</returns>
        private bool CanMoveDown()
        {
            int selectedIndex = _selectionListValues.IndexOf(SelectedSelectionListValue);
            // The lower bound excludes a missing selection (-1) and the upper bound excludes the
            // last item. With an empty list, Count - 1 is -1, so nothing passes.
            return selectedIndex >= 0 && selectedIndex < (SelectionListValues.Count - 1);
        }

        /// <summary>
        /// Moves the selected item in a selection list down one level.
        /// </summary>
        private void MoveDownValueForSLC()
        {
            int selectedIndex = _selectionListValues.IndexOf(SelectedSelectionListValue);

            if (selectedIndex >= 0 && selectedIndex < (SelectionListValues.Count - 1))
            {
                SwapSelectionListValues(selectedIndex, selectedIndex + 1);
            }
        }
        /// <summary>
        /// Adjust the item order for a list of application selection list items.
        /// </summary>
        private void CorrectItemOrder()
        {
            // Renumbers every item to its current zero-based position, so orders that were gapped
            // or duplicated become 0..n-1 before a swap relies on them.
            foreach (ApplicationSelectionListItem item in SelectionListValues)
            {
                item.ItemOrder = SelectionListValues.IndexOf(item);
            }
        }
        #endregion


        #endregion

        #region "Util"
        private void ChangedDataTypeAndItems(LormeNix.Common.BusinessEntities.DataType type, bool removeAllItems)
        {
            // Collects either all of the category's items or just the selected one. With
            // removeAllItems false and no selection, the list stays empty but is still passed to
            // DeleteValue.
            List<ApplicationSelectionListItem> items = new List<ApplicationSelectionListItem>();
            if (removeAllItems)
            {
                items.AddRange(SelectedSLC.ApplicationSelectionListItems);
            }
            else if (SelectedSelectionListValue != null)
            {
                items.Add(SelectedSelectionListValue);
            }

            ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>().DeleteValue(items, SelectedSLC);

            // Validation errors are cleared only when the data type actually changes, and then the
            // new type is stored on the category.
            if (SelectedSLC.DataType != type)
            {
                Validator.RemoveAllErrors();
                SelectedSLC.DataType = type;
            }
        }

        private void RefreshSelectionListValues()
        {
            // Clearing and then reloading ordered by ItemOrder keeps the view's list in step with
            // the category after items were removed. A null or empty item list leaves the view
            // empty.
            _selectionListValues.Clear();
            if (SelectedSLC != null && SelectedSLC.ApplicationSelectionListItems != null &&
                SelectedSLC.ApplicationSelectionListItems.Count > 0)
            {
                _selectionListValues.AddRange(SelectedSLC.ApplicationSelectionListItems.OrderBy(item => item.ItemOrder));
            }
        }


        /// <summary>
        /// Swaps two different selection list items with one another.
        /// </summary>
        /// <param name="indexA">Index of 'A' selection list item.</param>
        /// <param name="indexB">Index of 'B' selection list item.</param>
        private void SwapSelectionListValues(int indexA, int indexB)
        {
            //correct the item order if the item is not moved by the arrorw key of Up arrow and Down arrow
            CorrectItemOrder();

            // For the adjacent indices the callers pass, Move exchanges the two positions. Take
            // X(0), Y(1), Z(2) with X moving down: Move(0, 1) gives Y, X, Z, where Y holds order 1
            // and X order 0. Swapping the values gives Y 0 and X 1, which matches the new
            // positions.
            SelectionListValues.Move(indexA, indexB);
            int temp = SelectionListValues[indexA].ItemOrder;
            SelectionListValues[indexA].ItemOrder = SelectionListValues[indexB].ItemOrder;
            SelectionListValues[indexB].ItemOrder = temp;

            // Moving changes which neighbours exist, so the move commands are re-checked, and
            // HasChanges marks the reorder as unsaved.
            UpdateCommands();
            HasChanges = true;
        }

        private void UpdateCommands()
        {
            // Each RaiseCanExecuteChanged makes bound controls query the matching Can method
            // again.
            _moveDownValueForSLCCommand.RaiseCanExecuteChanged();
            _moveUpValueForSLCCommand.RaiseCanExecuteChanged();
            _addValueForSLCCommand.RaiseCanExecuteChanged();
            _deleteValueFromSLCCommand.RaiseCanExecuteChanged();
        }
        #endregion
    }
}
