/*
 * Provides a base for WPF commands that records a dispatcher when built, ties CanExecuteChanged to
 * CommandManager.RequerySuggested, and can queue any ICommand for execution on a chosen
 * dispatcher. Subclasses supply CanExecute and Execute. OnCanExecuteChanged moves to the recorded
 * dispatcher's thread before asking CommandManager to requery.
 */
#region Using Directives

using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

#endregion

namespace LormeNix.Reporting.Controls
{
	public abstract class Command : ICommand
	{
		#region private members
		/// <summary>
		/// OnCanExecuteChanged uses this dispatcher to run the requery on the thread it belongs to.
		/// </summary>
		private readonly Dispatcher _dispatcher;

		private delegate void ExecuteCommandHandler(ICommand command, object parameter);

		/// <summary>
		/// Gives DispatchCommand a typed delegate that BeginInvoke can queue with the argument
		/// array.
		/// </summary>
		private static readonly ExecuteCommandHandler _executeCommandHandler = ExecuteCommand;

		#endregion

		#region constructors

		/// <summary>
		/// Uses the application's dispatcher when an Application exists; otherwise it uses the
		/// dispatcher of the thread running the constructor.
		/// </summary>
		protected Command()
		{
			if (Application.Current != null)
			{
				_dispatcher = Application.Current.Dispatcher;
			}
			else
			{
				_dispatcher = Dispatcher.CurrentDispatcher;
			}
		}

		#endregion

		#region public static methods

		/// <summary>
		/// Queues command.Execute(parameter) on the given dispatcher and returns at once. A null
		/// dispatcher or command makes it do nothing, and CanExecute is not consulted.
		/// </summary>
		public static void DispatchCommand(Dispatcher thread, DispatcherPriority priority, ICommand command, object parameter)
		{
			if (thread != null && command != null)
			{
				thread.BeginInvoke(_executeCommandHandler, priority, new object[] { command, parameter });
			}
		}

		#endregion

		#region ICommand Members

		public abstract bool CanExecute(object parameter);

		/// <summary>
		/// Handlers join CommandManager's global event, so any requery raises this for every
		/// command, not only this one.
		/// </summary>
		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public abstract void Execute(object parameter);

		#endregion

		#region protected methods

		/// <summary>
		/// When called off the dispatcher's thread, it re-invokes itself there synchronously and
		/// returns.
		/// </summary>
		protected virtual void OnCanExecuteChanged()
		{
			if (!_dispatcher.CheckAccess())
			{
				_dispatcher.Invoke(new ThreadStart(OnCanExecuteChanged), DispatcherPriority.Normal);
				return;
			}

			CommandManager.InvalidateRequerySuggested();
		}

		#endregion

		#region private static methods
		private static void ExecuteCommand(ICommand command, object parameter)
		{
			if (command != null)
			{
				command.Execute(parameter);
			}
		}

		#endregion
	}
}
