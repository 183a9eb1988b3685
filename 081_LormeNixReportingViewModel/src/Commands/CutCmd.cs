/*
 * Cut command for a single-entity view model; Execute and CanExecute pass the parameter to the
 * view model's cut methods, re-queried on each property change.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.ViewModel.Commands
{
    internal class CutCmd<TEntity> : BaseCommand<BaseViewModel<TEntity>>
        where TEntity : BaseEntity
    {
        public CutCmd(BaseViewModel<TEntity> viewModel)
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
