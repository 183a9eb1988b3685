/*
 * Base ICommand types whose CanExecute returns true unless a subclass overrides it; the generic
 * form keeps the view model passed at construction for subclasses to act on.
 */
using System;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Commands
{
	public abstract class AlwaysCanExecuteCommand : ICommand
	{
		public abstract void Execute(object parameter);

		public virtual bool CanExecute(object parameter)
		{
			return true;
		}

		public event EventHandler CanExecuteChanged;

		/// <summary>
		/// Subclasses call this to make bound controls re-query CanExecute; with no handler
		/// attached nothing is raised.
		/// </summary>
		protected virtual void OnCanExecuteChanged(EventArgs e)
		{
			if (CanExecuteChanged != null)
			{
				CanExecuteChanged(this, e);
			}
		}
	}

	public abstract class AlwaysCanExecuteCommand<T> : AlwaysCanExecuteCommand
	{
		private T _viewModel = default(T);

		public T ViewModel
		{
			get { return _viewModel; }
		}

		public AlwaysCanExecuteCommand(T viewModel)
		{
			_viewModel = viewModel;
		}
	}
}
