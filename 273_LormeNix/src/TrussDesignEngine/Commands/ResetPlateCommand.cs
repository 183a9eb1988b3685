using LormeNix.Pieces;
using LormeNix.ModeledTruss;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Command used to reset a connector plate.
    /// </summary>
    public abstract class ResetPlateCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if the command can execute on the specified plate.
        /// </summary>
        /// <param name="trussFrame"></param>
        /// <param name="plate"></param>
        /// <returns></returns>
        public abstract bool CanExecute(IModeledTrussFrame trussFrame, IPlatedConnection plate);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="trussFrame"></param>
        /// <param name="plate"></param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTrussFrame trussFrame, IPlatedConnection plate);


        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Fixed identifier for this command. It is sealed, so no plug-in subclass can report a
            // different one.
            get { return TrussDesignEngineCommandIdentifier.ResetPlate; }
        }
    }
}
