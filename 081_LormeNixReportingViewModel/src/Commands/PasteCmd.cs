/*
 * Paste command for a single-entity view model; Execute and CanExecute forward the parameter to
 * the view model's paste methods, re-queried on each property change.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.ViewModel.Commands
{
    internal class PasteCmd<TEntity> : BaseCommand<BaseViewModel<TEntity>>
        where TEntity : BaseEntity
    {
        public PasteCmd(BaseViewModel<TEntity> viewModel)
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
