/*
 * Command base tied to a view model that raises PropertyChanged: every property change of that
 * view model raises CanExecuteChanged, so bound controls re-query CanExecute.
 */
using System;
using System.ComponentModel;

namespace LormeNix.Reporting.ViewModel.Commands
{
	public abstract class BaseCommand<T> : AlwaysCanExecuteCommand<T>
		where T : INotifyPropertyChanged
	{
		protected BaseCommand(T viewModel)
			: base(viewModel)
		{
			viewModel.PropertyChanged += OnViewModelPropertyChanged;
		}

		public override bool CanExecute(object parameter)
		{
			return true;
		}

		protected virtual void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.OnCanExecuteChanged(EventArgs.Empty);
		}
	}
}
