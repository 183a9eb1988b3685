using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Base contract for a full truss rebuild. The enhanced rebuild and the unique settings reset
    /// are optional; their defaults do nothing.
    /// </summary>
    public abstract class RebuildTrussCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The public command value defined in enum <see cref="TrussDesignEngineCommandIdentifier"/>
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed so every rebuild host answers to the same identifier.
            get
            {
                // Routing depends only on this value; whether the enhanced rebuild is used depends
                // on the host override.
                return TrussDesignEngineCommandIdentifier.RebuildTruss;
            }
        }

        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <param name="trussFrame"></param>
        /// <returns>
        /// Returns true if the command can execute, returns false otherwise.
        /// </returns>
        public abstract bool CanExecute(IModeledTrussFrame trussFrame);

        /// <summary>
        /// Performs enhanced rebuild to the specified truss.
        /// </summary>
        /// <param name="trussFrame">The truss frame.</param>
        /// <returns>Returns true if execution is successful.</returns>
        public virtual bool PerformEnhancedRebuild(IModeledTrussFrame trussFrame)
        {
            // The default reports no enhanced rebuild, so a host that does not override it signals
            // failure, not success.
            return false;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="trussFrame"></param>
        /// <returns>
        /// Returns true if the command successfully executes.
        /// </returns>
        public abstract bool Execute(IModeledTrussFrame trussFrame);

        /// <summary>
        /// Resets all unique design settings to its default value 
        /// </summary>
        /// <param name="trussFrame">The truss model</param>
        public virtual void ResetUniqueSettings(IModeledTrussFrame trussFrame, bool excludeSpecifiedUniqueSettings = false)
        {
            
        }
    }
}
