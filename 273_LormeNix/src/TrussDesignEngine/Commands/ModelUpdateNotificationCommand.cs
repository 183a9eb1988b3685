using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Handles notifications from the Truss Designer pertaining to stages in the process of updating the modeled truss.
    /// </summary>
    public abstract class ModelUpdateNotificationCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The public command value defined in enum <see cref="TrussDesignEngineCommandIdentifier"/>
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed so every implementation reports the same identifier, which keeps notification
            // routing independent of the host class.
            get
            {
                // This value names the notification slot, not a specific update stage; the stage
                // is implied by when the engine invokes the execute method.
                return TrussDesignEngineCommandIdentifier.ModelUpdateNotification;
            }
        }

        /// <summary>
        /// Executes after the ModeledTruss has been populated and just before the model is finalized.
        /// </summary>
        /// <param name="modeledTruss">The modeled truss.</param>
        /// <returns>
        ///   <c>true</c> if modeled truss needs update. Otherwise; <c>false</c>.
        /// </returns>
        public abstract bool Execute(IModeledTruss modeledTruss);
    }
}
