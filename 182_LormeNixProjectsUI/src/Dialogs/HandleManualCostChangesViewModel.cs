/*
 * Holds the state behind the manual cost change dialog: the changed items to show, and the subset
 * the user has picked. Initialize supplies the items and starts an empty selection. It must run
 * before any command fires, because the selection list is null until then. Check box, select all
 * and unselect all commands edit that selection in place. OK asks the base view model to close
 * with a true result, after which the caller can read SelectedManualChangeItems.
 */
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace LormeNix.Projects.UI.Dialogs
{
   public  class HandleManualCostChangesViewModel : EmptyViewModel
    {

        private ICommand _checkBoxManualChangeCommand;
        private ICommand _selectAllCommand;
        private ICommand _unSelectAllCommand;
        private ICommand _okCommand;

        private IList<Item> _manualCostChangedItems;
        /// <summary>
        /// The getter hands out this same list instance, so the caller sees every edit the commands
        /// make.
        /// </summary>
        private IList<BaseEntity> _selectedManualChangeItems;

        private string _messageText;

        public HandleManualCostChangesViewModel()
        {
            _checkBoxManualChangeCommand = new DelegateCommand<object>(this.OnCheckBoxManualChangeClicked);
            _selectAllCommand = new DelegateCommand<object>(this.OnSelectAll);
            _unSelectAllCommand = new DelegateCommand<object>(this.OnUnSelectAll);

            _okCommand = new DelegateCommand<object>(this.OnCloseWithOK);

        }

        public IList<BaseEntity> SelectedManualChangeItems
        {
            get
            {
                return _selectedManualChangeItems;
            }

        }

        public ICommand OKCommand => _okCommand;
        public ICommand SelectAllCommand => _selectAllCommand;
        public ICommand UnSelectAllCommand => _unSelectAllCommand;
        public ICommand CheckBoxManualChangeCommand => _checkBoxManualChangeCommand;
        public string MessageText
        {
            get
            {
                return _messageText;
            }
            set
            {
                _messageText = value;
            }
        }
        public IList<Item> ManualCostChangedItems
        {
            get { return _manualCostChangedItems; }
        }

        private void OnCloseWithOK(object parameter)
        {
            base.OnRequestClose(true);
        }
        private void OnCheckBoxManualChangeClicked(object parameter)
        {
            // The parameter must be a two-element list: the Item at index 0 and the check box
            // state as a nullable bool at index 1. For example, [item, true] adds the item and
            // [item, false] removes it.
            IList<object> strItem = parameter as IList<object>;
            var product = strItem[0] as Item;
            var result = (bool?)strItem[1];

            // A null state, as from an indeterminate check box, leaves the selection unchanged.
            if (result.HasValue)
            {
                if (result.Value)
                {
                    _selectedManualChangeItems.Add(product);
                }
                else
                {
                    _selectedManualChangeItems.Remove(product);
                }
            }
        }

        private void OnSelectAll(object parameter)
        {
            foreach (var item in _manualCostChangedItems)
            {

                // Skipping items already present keeps each item at most once, so pressing Select
                // All twice adds nothing new.
                if (!_selectedManualChangeItems.Contains(item))
                {

                    _selectedManualChangeItems.Add(item);
                }
            }
            // The list is changed in place rather than replaced, so this notification is what
            // prompts bindings to re-read the selection.
            base.OnPropertyChanged("SelectedManualChangeItems");

        }

        private void OnUnSelectAll(object parameter)
        {
            _selectedManualChangeItems.Clear();
            base.OnPropertyChanged("SelectedManualChangeItems");

        }


        public void Initialize(IList<Item> manualCostChangedItems)
        {
            _manualCostChangedItems = manualCostChangedItems;
            // A fresh list per call drops any selection left from earlier use of this view model.
            _selectedManualChangeItems = new List<BaseEntity>();
        }


    }
}
