using LormeNix.ModeledTruss;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Command allows for custom handling when an AutoDesign action has completed.
    /// </summary>
    public abstract class HandleWhenUpdateTrussHasCompletedCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if the command can execute to handle his when an attempt has been made to update the truss.
        /// </summary>
        /// <returns></returns>
        public abstract bool CanExecute();

       /// <summary>
       /// Executes the command.
       /// </summary>
       /// <param name="jobTrussContainer"></param>
       /// <returns></returns>
        public abstract bool Execute(IModeledTrussContainer jobTrussContainer);

        /// <summary>
        /// Returns the command identifier
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports HandleWhenUpdateTrussHasCompleted.
            get { return TrussDesignEngineCommandIdentifier.HandleWhenUpdateTrussHasCompleted; }
        }
    }
}
