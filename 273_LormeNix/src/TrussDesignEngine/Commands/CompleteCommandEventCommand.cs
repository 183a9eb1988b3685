using System.Collections.Generic;

using LormeNix.ModeledTruss;


namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// This command completes event traps for UI related events on a command interface.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class CompleteCommandEventCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.CompleteCommandEvent; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Completes event traps for UI related events on a command interface.
		/// </summary>
		/// <param name="trussesUpdated">A list of trusses that have been updated during complete command event</param>
		/// <param name="jobTrussContainer">The job truss contianer that contains all of the open trusses.</param>
		/// <returns>True if the command executed successfully, false otherwise.</returns>
		public abstract bool Execute(IModeledTrussContainer jobTrussContainer, out List<string> trussesUpdated);

		#endregion // Methods
	}
}
