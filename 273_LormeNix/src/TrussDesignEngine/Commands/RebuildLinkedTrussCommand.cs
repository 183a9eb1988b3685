using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Base contract for rebuilding a linked truss. It works on the modeled truss, not the frame
    /// used by the other rebuild commands.
    /// </summary>
    public abstract class RebuildLinkedTrussCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The public command value defined in enum <see cref="TrussDesignEngineCommandIdentifier"/>
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed so every linked truss rebuild host answers to the same identifier.
            get
            {
                // Routing depends on this value alone; the linked truss is identified only by the
                // modeled truss argument.
                return TrussDesignEngineCommandIdentifier.RebuildLinkedTruss;
            }
        }

        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <returns>
        /// Returns true if the command can execute, returns false otherwise.
        /// </returns>
        public abstract bool CanExecute(IModeledTruss modeledTruss);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="modeledTruss"></param>
        /// <returns>
        /// Returns true if the command successfully executes.
        /// </returns>
        public abstract bool Execute(IModeledTruss modeledTruss);
    }
}
