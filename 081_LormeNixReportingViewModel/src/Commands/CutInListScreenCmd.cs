/*
 * Cut command for a list view model; Execute and CanExecute hand the parameter to the list view
 * model's cut methods, and each of its property changes re-raises CanExecuteChanged.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.ViewModel.Commands
{
    internal class CutInListScreenCmd<TEntity> : BaseCommand<BaseListViewModel<TEntity>>
        where TEntity : BaseEntity
    {
        public CutInListScreenCmd(BaseListViewModel<TEntity> viewModel)
            : base(viewModel)
        {
        }

        public override void Execute(object parameter)
        {
            this.ViewModel.ExecuteCut(parameter);
        }

        public override bool CanExecute(object parameter)
        {
            return this.ViewModel.CanExecuteCut(parameter);
        }
    }
}
