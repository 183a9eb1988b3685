/*
 * Deletes the bound entity after the user confirms; CanExecute is true only when the view model
 * allows deletion and is not in AddNew mode.
 */
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.View;

namespace LormeNix.Reporting.ViewModel.Commands
{
    public class DeleteCmd<TEntity> : BaseCommand<BaseViewModel<TEntity>>
        where TEntity : BaseEntity
    {
        public DeleteCmd(BaseViewModel<TEntity> viewModel)
            : base(viewModel)
        {
        }

        public override void Execute(object parameter)
        {
            DeleteViewModel();
        }

        public override bool CanExecute(object parameter)
        {
            return this.ViewModel.CanDelete && this.ViewModel.Mode != EditMode.AddNew;
        }

        /// <summary>
        /// Returns true only when the user confirms and Delete succeeds, which DeleteAndCloseCmd
        /// uses to decide whether to close. A declined prompt returns false without touching
        /// Errors; a failed delete shows the view model's errors and then clears them.
        /// </summary>
        protected virtual bool DeleteViewModel()
        {
            bool _returnValue = false;

            if (WindowHelper.ShowDeleteConfirmationMessage(
                string.Format(Resource.System_Delete_Confirmation_Msg, this.ViewModel.ObjectName)))
            {
                if (this.ViewModel.Delete())
                    _returnValue = true;
                else
                {
                    this.ViewModel.ShowErrorMessages(this.ViewModel.Errors);
                    this.ViewModel.Errors.Clear();
                }
            }

            return _returnValue;
        }
    }
}
