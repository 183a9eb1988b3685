using System;

namespace Daldaren.UI
{
	/// <summary>
	/// Object driven by the debugging console. It supplies the initial text, the parameter names
	/// and the commands, and it responds to executed commands and to the console closing.
	/// </summary>
	interface IDebugConsoleObject
	{
		/// <summary>
		/// A string to display as initial text for the debugging console
		/// </summary>
		string GetInitialDisplayInformation();

		/// <summary>
		/// String array of parameter names to prompt when opening this dialog
		/// </summary>
		/// <returns>Parameter Names</returns>
		string[] GetParameters();

		/// <summary>
		/// Commands the console offers for this object.
		/// </summary>
		ConsoleCommandInfo[] GetCommands();

		/// <summary>
		/// Respond to command being executed
		/// </summary>
		/// <param name="command">Command being Executed</param>
		/// <param name="commandArgs">Arguments for command</param>
		/// <returns>True if the execution is complete and the process should restart. False otherwise</returns>
		bool CommandExecuted(ConsoleCommandInfo command, ConsoleCommandArgument[] commandArgs);

		/// <summary>
		/// Respond to the console closing
		/// </summary>
		void ConsoleClosed();

	}
}
