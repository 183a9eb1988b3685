/*
 * Save-as command for a list view model: Execute calls InitializeSaveAs without arguments and
 * CanExecute asks CanExecuteSaveAs, re-queried on each property change of the list view model.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.ViewModel.Commands
{
    internal class SaveAsInListScreenCmd<TEntity> : BaseCommand<BaseListViewModel<TEntity>> 
        where TEntity : BaseEntity
    {
        public SaveAsInListScreenCmd(BaseListViewModel<TEntity> viewModel)
            : base(viewModel)
        {
        }

        public override void Execute(object parameter)
        {
            this.ViewModel.InitializeSaveAs();            
        }

        public override bool CanExecute(object parameter)
        {
            return this.ViewModel.CanExecuteSaveAs();
        }

    }
}
