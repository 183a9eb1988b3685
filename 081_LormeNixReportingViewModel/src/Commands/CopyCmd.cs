/*
 * Copy command for a single-entity view model; Execute and CanExecute pass the parameter on to the
 * view model's copy methods.
 */
using LormeNix.Infrastructure.Entity;
using System.ComponentModel;

namespace LormeNix.Reporting.ViewModel.Commands
{
    internal class CopyCmd<TEntity> : BaseCommand<BaseViewModel<TEntity>>
        where TEntity : BaseEntity
    {
        public CopyCmd(BaseViewModel<TEntity> viewModel)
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

        /// <summary>
        /// Left empty so property changes of the view model do not raise CanExecuteChanged for this
        /// command, unlike the base class.
        /// </summary>
        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
