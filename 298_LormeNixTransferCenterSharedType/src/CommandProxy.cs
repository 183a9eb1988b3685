using System;
using System.Windows.Input;

namespace LormeNix.TransferCenter.SharedTypes
{
	/// <summary>
	/// A command that a configuration module hands across the application domain boundary to the
	/// plug-in's view model proxy (part 135's transfer center configuration module): it runs the
	/// command it wraps, and Refresh tells the view that its state may have changed.
	/// </summary>
	public sealed class CommandProxy : LifetimeMarshalByRefObject, ICommandProxy
	{
		private readonly ICommand _command;

		public CommandProxy(ICommand command)
		{
			_command = command ?? throw new ArgumentNullException(nameof(command));
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return _command.CanExecute(parameter);
		}

		public void Execute(object parameter)
		{
			_command.Execute(parameter);
		}

		public void Refresh()
		{
			CanExecuteChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
