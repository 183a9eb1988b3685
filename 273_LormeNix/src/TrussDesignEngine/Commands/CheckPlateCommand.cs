using LormeNix.ModeledTruss;
using LormeNix.Pieces;


namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// A command to check a modeled truss.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class CheckPlateCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			// Sealed so plate checks always report the same identifier whatever the
			// implementation. CanExecute and Execute take the same frame and plate, so a caller
			// should pass to Execute the pair it just tested.
			get { return TrussDesignEngineCommandIdentifier.CheckPlate; }
		}

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss which contains the applied connection.</param> 
		/// <param name="plate">The applied connector.</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, IPlatedConnection plate);

		/// <summary>
		/// Executes the command
		/// </summary>
		///  <param name="modeledTruss">The modeled truss which contains the applied connection.</param> 
		/// <param name="plate">The applied connector to edit.</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTruss, IPlatedConnection plate);

		#endregion // Methods
	}
}
