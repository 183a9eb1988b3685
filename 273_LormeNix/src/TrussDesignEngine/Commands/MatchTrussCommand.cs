using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Defines the interface for a match truss command.
    /// </summary>
    public abstract class MatchTrussCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// Gets the current command id
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.MatchTruss; }
		}

		/// <summary>
		/// Executes the match truss command.
		/// </summary>
		/// <param name="modeledTruss">The current modeled truss.</param>
		/// <param name="selectedTruss">The selected modeled truss to match.</param>
		/// <returns>true if success</returns>
        public abstract bool Execute(IModeledTruss modeledTruss, IModeledTruss selectedTruss);

        /// <summary>
        /// Takes the same pair as Execute, so the check and the action see the same inputs.
        /// </summary>
        public abstract bool CanExecute(IModeledTruss modeledTruss, IModeledTruss selectedTruss);
    }
}
