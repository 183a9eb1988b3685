/*
 * Copy command for a list view model; Execute and CanExecute forward to its copy methods, and each
 * property change of the list view model raises CanExecuteChanged through the base class.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.ViewModel.Commands
{
    internal class CopyInListScreenCmd<TEntity> : BaseCommand<BaseListViewModel<TEntity>>
        where TEntity : BaseEntity
    {
        public CopyInListScreenCmd(BaseListViewModel<TEntity> viewModel)
            : base(viewModel)
        {
        }

        public override void Execute(object parameter)
        {
            this.ViewModel.ExecuteCopy(parameter);
        }

        public override bool CanExecute(object parameter)
        {
            return this.ViewModel.CanExecuteCopy(parameter);
        }
    }
}
