/*
 * Builds a Command from delegates supplied at construction. Execute calls the action, and
 * CanExecute calls the predicate or reports true when none was given.
 */
#region usings
using System;
#endregion

namespace LormeNix.Reporting.Controls
{
	public class DelegateCommand : Command
	{
		#region Fields
		private readonly Predicate<object> _canExecute;

		private readonly Action<object> _execute;
		#endregion
			
		#region Constructors

		public DelegateCommand(Action<object> execute) : this(execute, default(Predicate<object>))
		{
		}

		public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
		{
			_execute = execute;
			_canExecute = canExecute;
		}
		#endregion

		#region Public methods
		public override bool CanExecute(object parameter)
		{
			// A null predicate means executable; for example, a command built with only an action
			// returns true for any parameter.
			return _canExecute == null || _canExecute(parameter);
		}
        #endregion

		#region Command methods
		public override void Execute(object parameter)
		{
			_execute(parameter);
		}
		#endregion
	}
}
