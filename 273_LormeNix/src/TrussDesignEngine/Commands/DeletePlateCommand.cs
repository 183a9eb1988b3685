using LormeNix.Pieces;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// A command to delete a connection from the modeled truss entity.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class DeletePlateCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			// Sealed so plate deletion always reports this identifier. As with the other plate
			// commands, the plate passed to Execute should be the one already accepted by
			// CanExecute for the same frame.
			get { return TrussDesignEngineCommandIdentifier.DeletePlate; }

		}

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss which contains the applied connection.</param> 
		/// <param name="plate">The applied connector to delete.</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, IPlatedConnection plate);

		/// <summary>
		/// Executes the command
		/// </summary>
		///  <param name="modeledTruss">The modeled truss which contains the applied connection.</param> 
		/// <param name="plate">The applied connector to delete.</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTruss, IPlatedConnection plate);

		#endregion // Methods
	}
}
