/*
 * Backs the sell-price adjustment dialog. It holds the entered percentage, raising change
 * notification through Set. It also offers a close command that discards pending changes and then
 * requests closing with a false result.
 */
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using Prism.Commands;
using System.Windows.Input;

namespace LormeNix.Projects.UI.Dialogs
{
    public class AdjustSellPriceViewModel : SavableBaseViewModel
    {
        private readonly DelegateCommand _closeCommand;
        private decimal _adjustPercentage;
        public AdjustSellPriceViewModel(SavableViewModelDependencies savableViewModelDependencies) : base(savableViewModelDependencies)
        {
            
            _closeCommand = new DelegateCommand(CloseDialog);
        }
        public decimal AdjustPercentage
        {
            get { return _adjustPercentage; } set { Set(ref _adjustPercentage, value); }
        }

        public ICommand CloseCommand
        {
            get { return _closeCommand; }
        }
        /// <summary>
        /// Discarding comes first, so edits to AdjustPercentage are dropped before the close
        /// request goes out.
        /// </summary>
        private void CloseDialog()
        {
            DiscardChanges();
            OnRequestClose(false);
        }
       

    }
}
