using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Base contract for overriding a design failure, keyed by the truss frame and the single
    /// design result item being overridden.
    /// </summary>
    public abstract class OverrideDesignFailuresCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The public command value defined in enum <see cref="TrussDesignEngineCommandIdentifier"/>
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed so the override command is always found under the same identifier.
            get
            {
                // Routing uses this value alone; which failure is overridden comes only from the
                // result item argument.
                return TrussDesignEngineCommandIdentifier.OverrideDesignFailure;
            }
        }

        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <param name="modeledTrussFrame">The truss frame.</param>
        /// <param name="designResultItem">The design result item.</param>
        /// <returns>
        ///   <c>true</c> if the command can be executed; <c>false</c> if not.
        /// </returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, INoteDesignResultItem designResultItem);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="modeledTrussFrame">The truss frame.</param>
        /// <param name="designResultItem">The design result item.</param>
        /// <returns>
        /// Returns true if the command successfully executes.
        /// </returns>
        public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, INoteDesignResultItem designResultItem);
    }
}
