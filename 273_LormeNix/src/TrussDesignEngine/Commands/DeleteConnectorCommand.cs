using LormeNix.Pieces;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// A command to delete a connector from the modeled truss entity.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class DeleteConnectorCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			// Sealed so connector deletion always reports this identifier. The connector given to
			// Execute is expected to belong to the given frame, just as the one tested by
			// CanExecute.
			get { return TrussDesignEngineCommandIdentifier.DeleteConnector; }

		}

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="trussFrame">The truss frame from which to delete a connector</param>
		/// <param name="connector">The connector to delete</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame trussFrame, IExternalConnectionInfo connector);

		/// <summary>
		/// Executes the command
		/// </summary>
		/// <param name="trussFrame">The truss frame from which to delete a connector</param>
		/// <param name="connector">The connector to delete</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame trussFrame, IExternalConnectionInfo connector);

		#endregion // Methods
	}
}
