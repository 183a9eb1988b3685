using LormeNix.ModeledTruss;


namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary> 
	/// This command is used to create a copy of a truss that is going to be added 
	/// to a truss library from a job.  It will take a descriptive truss and make it 
	/// a customized truss and reset the the geometry and basics for the truss.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class CopyTrussForTrussLibrariesCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.CopyTrussForTrussLibrariesCommand; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="originalTruss">The original truss that is going to be copied.</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IDesignTruss originalTruss);

		/// <summary>
		/// Executes the command
		/// </summary>
		/// <param name="originalTruss">The original truss that is going to be copied.</param>
		/// <param name="copiedTruss">(OUT) The copy of the truss entity to perform the procedures upon.</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IDesignTruss originalTruss, out IDesignTruss copiedTruss);
		#endregion // Methods
	}
}
