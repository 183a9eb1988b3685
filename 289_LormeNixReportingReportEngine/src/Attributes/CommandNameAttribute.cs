using System;

namespace LormeNix.Reporting.ReportEngine.Attributes
{
	/// <summary>
	/// Used to identify a command prompt executable command.
	/// </summary>
	[AttributeUsageAttribute(AttributeTargets.Class)]
	public sealed class CommandNameAttribute : Attribute
	{
		#region Private Members

		/// <summary>
		/// Set only in the constructor, and the property below has no setter.
		/// </summary>
		string _commandName;

		#endregion //Private Members

		/// <summary>
		/// Creates a new CommandNameAttribute.
		/// </summary>
		/// <param name="commandName">Localized command identifier.</param>
		public CommandNameAttribute(string commandName)
		{
			// The name is stored as given, with no null or empty check.
			_commandName = commandName;
		}

		#region Public Members

		/// <summary>
		/// String corresponding to the command name.
		/// </summary>
		public string CommandName { get { return _commandName; } }

		#endregion //Public Members
	}
}
