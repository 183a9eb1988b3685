/*
 * Saves the bound entity; CanExecute mirrors the view model's CanSave flag.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.ViewModel.Commands
{
    public class SaveCmd<TEntity> : BaseCommand<BaseViewModel<TEntity>>
        where TEntity : BaseEntity
    {
        public SaveCmd(BaseViewModel<TEntity> viewModel)
            : base(viewModel)
        {
        }

        public override void Execute(object parameter)
        {
            SaveViewModel();
        }

        public override bool CanExecute(object parameter)
        {
            return this.ViewModel.CanSave;
        }

        /// <summary>
        /// Returns true and resets HasChanges when Save succeeds; on failure it shows the errors,
        /// which stay in Errors, and returns false so SaveAndCloseCmd does not close.
        /// </summary>
        protected virtual bool SaveViewModel()
        {
            bool _returnValue = false;
            if (this.ViewModel.Save())
            {
                this.ViewModel.HasChanges = false;
                _returnValue = true;
            }
            else
            {
                this.ViewModel.ShowErrorMessages(this.ViewModel.Errors);
            }

            return _returnValue;
        }
    }
}
