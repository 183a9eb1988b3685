/*
 * Backs a dialog that asks how many units to split off an item. Initialize sets the item name and
 * the largest split allowed. The OK and Cancel commands record the chosen button in
 * MessageBoxResult before they request close. The caller calls Initialize before showing the
 * dialog, then reads QuantitySelected and MessageBoxResult once it closes.
 */
using Prism.Commands;
using System.Windows;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Projects.UI.Dialogs
{
    public sealed class SplitQuantitiesViewModel : EmptyViewModel
    {
        #region ICommand Properties
        public string ItemName
        {
            get => _itemName;
            private set
            {
                if (value != _itemName)
                {
                    _itemName = value;
                    OnPropertyChanged("ItemName");
                }
            }
        }

        /// <summary>
        /// Starts at 1, and this setter accepts any value without checking it against
        /// MaxSplitQuantity.
        /// </summary>
        public int QuantitySelected
        {
            get => _quantitySelected;
            set
            {
                if (value != _quantitySelected)
                {
                    _quantitySelected = value;
                    OnPropertyChanged("QuantitySelected");
                }
            }
        }

        /// <summary>
        /// The command is created on first read and reused after that, so every binding gets the
        /// same instance.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new DelegateCommand(OnOK);
                }

                return _okCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(OnCancel);
                }

                return _cancelCommand;
            }
        }

        /// <summary>
        /// Stays None until OK or Cancel runs, so a caller can tell a dialog closed some other way
        /// from an explicit choice.
        /// </summary>
        public MessageBoxResult MessageBoxResult
        {
            get => _messageBoxResult;
            set
            {
                if (value != _messageBoxResult)
                {
                    _messageBoxResult = value;
                    OnPropertyChanged("MessageBoxResult");
                }
            }
        }

        public int MaxSplitQuantity
        {
            get => _maxSplitQuantity;
            private set
            {
                if (value != _maxSplitQuantity)
                {
                    _maxSplitQuantity = value;
                    OnPropertyChanged("MaxSplitQuantity");
                }
            }
        }

        private string _itemName;
        private int _quantitySelected = 1;
        private int _maxSplitQuantity;
        private ICommand _okCommand;
        private ICommand _cancelCommand;
        private MessageBoxResult _messageBoxResult;

        public void Initialize(string itemName, int itemTotalQuantity)
        {
            ItemName = itemName;
            // For an item with 5 units this gives 4, which leaves one unit behind; for a single
            // unit it gives 0.
            MaxSplitQuantity = itemTotalQuantity - 1; //at least one must be here, new split qty is result
            // Clears any result left from an earlier use of the same instance.
            MessageBoxResult = MessageBoxResult.None;
        }
        #endregion ICommand Properties

        private void OnOK()
        {
            HandleOKCancelButton(MessageBoxResult.OK);
        }

        private void OnCancel()
        {
            HandleOKCancelButton(MessageBoxResult.Cancel);
        }

        /// <summary>
        /// The result is set before the close request, so it is already in place when the caller
        /// reads it.
        /// </summary>
        private void HandleOKCancelButton(MessageBoxResult result)
        {
            MessageBoxResult = result;
            OnRequestClose();
        }
    }
}
