using LormeNix.DisplayProperties;
using LormeNix.Pieces;
using LormeNix.ModeledTruss;
using LormeNix.Foundation.Units;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// A command to delete an overhang load from the modeled truss entity.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class DeleteOverhangLoadCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			// Sealed identifier. Both methods take only the frame and no load, so the overhang
			// load to delete has to be found from the frame's own state.
			get { return TrussDesignEngineCommandIdentifier.DeleteOverhangLoad; }

		}

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss which contains the overhang load.</param> 
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss);

		/// <summary>
		/// Executes the command
		/// </summary>
		///  <param name="modeledTruss">The modeled truss which contains the overhang load.</param> 
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTruss);

		#endregion // Methods
	}

}
