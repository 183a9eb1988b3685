using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Specifies the command used to rebuild the webbing of the specified truss file.
    /// </summary>
    public abstract class RebuildWebbingCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The public command value defined in enum <see cref="TrussDesignEngineCommandIdentifier"/>
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed so every webbing rebuild host answers to the same identifier.
            get
            {
                // Only the webbing is rebuilt under this identifier; the full truss rebuild has
                // its own.
                return TrussDesignEngineCommandIdentifier.RebuildWebbing;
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
        /// Executes the command.
        /// </summary>
        /// <param name="trussFrame"></param>
        /// <returns>
        /// Returns true if the command successfully executes.
        /// </returns>
        public abstract bool Execute(IModeledTrussFrame trussFrame);
    }
}
