using LormeNix.ModeledTruss;
using LormeNix.TrussDesignEngine.Commands;

namespace LormeNix.ModeledTruss.Commands
{
    /// <summary>
    /// Update the truss load cases.
    /// </summary>
    /// <remarks>
    /// This must be kept synchronized with the commands for the ModeledTrussFrame methods that do the actual refresh.
    /// This allows the IModeledTrussFrame interface to be a trust boundary.
    /// </remarks>
    public abstract class RefreshTrussLoadCases : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determine if we can execute the command to update the truss load cases.
        /// </summary>
        /// <param name="modeledTruss">truss being updated</param>
        /// <returns>true if the command can be executed</returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTruss);

        /// <summary>
        /// Executes the command to update the truss load cases.
        /// </summary>
        /// <param name="modeledTruss">truss to update</param>
        /// <returns>true if execution succeeded</returns>
        public abstract bool Execute(IModeledTrussFrame modeledTruss);

        /// <summary>
        /// Gets the command identifier
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            get
            {
                // Sealed, so every refresh command shares this single identifier.
                return TrussDesignEngineCommandIdentifier.RefreshTrussLoadCases;
            }
        }
    }
}
