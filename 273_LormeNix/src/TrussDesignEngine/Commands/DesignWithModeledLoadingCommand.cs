using LormeNix.DisplayProperties;
using LormeNix.Pieces;
using LormeNix.ModeledTruss;
using LormeNix.Foundation.Units;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// Represents a design command should be run after modeled loads are applied.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class DesignWithModeledLoadingCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.DesignWithModeledLoading; } }

		#endregion // Elements

		#region Methods
		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <returns>True if the trusses are in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute();
		/// <summary>
		/// Executes the command
		/// </summary>
		/// <param name="modeledTrussFrame">The truss entity to perform the procedures upon.</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTrussFrame);

		#endregion // Methods
	}
}
