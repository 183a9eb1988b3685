using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// This command copies a new descriptive truss.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class CopyDescriptiveTrussCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.CopyDescriptiveTruss; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="existingTruss">The existing truss that is about to be altered</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame existingTruss);

		/// <summary>
		/// Executes the command
		/// </summary>
		/// <param name="copyTruss">The truss from which to copy design properties from.</param>
		/// <param name="existingTruss">The truss entity to perform the procedures upon.</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTruss copyTruss, IModeledTruss existingTruss);

		#endregion

		#region Deprecated

		/// <summary>
		/// Creates a copy of a descriptive truss.
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss to use as the basis of the new truss copy</param>
		/// <param name="existingTrussObjectCopy">The copy of the truss object that was copied</param>
		public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, out IDesignTruss existingTrussObjectCopy);

		#endregion
	}
}
