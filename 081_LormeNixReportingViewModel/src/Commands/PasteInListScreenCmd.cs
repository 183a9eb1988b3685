/*
 * Paste command for a list view model; Execute and CanExecute forward the parameter to its paste
 * methods, and each property change of the list view model re-raises CanExecuteChanged.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.ViewModel.Commands
{
    internal class PasteInListScreenCmd<TEntity> : BaseCommand<BaseListViewModel<TEntity>>
        where TEntity : BaseEntity
    {
        public PasteInListScreenCmd(BaseListViewModel<TEntity> viewModel)
            : base(viewModel)
        {
        }

        public override void Execute(object parameter)
        {
            this.ViewModel.ExecutePaste(parameter);
        }

        public override bool CanExecute(object parameter)
        {
            return this.ViewModel.CanExecutePaste(parameter);
        }
    }
}
