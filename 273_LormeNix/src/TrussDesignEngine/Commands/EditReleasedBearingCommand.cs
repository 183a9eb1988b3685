using LormeNix.Bearings;
using LormeNix.IntegrationInterfaces.Resources;
using LormeNix.ModeledTruss;
namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Command for editing the released status of a bearing.
    /// </summary>
    public abstract class EditReleasedBearingCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if the bearings's released status can be edited.
        /// </summary>
        /// <param name="trussFrame"></param>
        /// <param name="bearing"></param>
        /// <returns></returns>
        public abstract bool CanExecute(IModeledTrussFrame trussFrame, IBearing bearing);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="trussFrame"></param>
        /// <param name="bearing"></param>
        /// <param name="isReleased"></param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTrussFrame trussFrame, IBearing bearing, bool isReleased);


        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so a subclass can change how the released status is edited but not which
            // command it identifies as.
            get { return TrussDesignEngineCommandIdentifier.EditReleasedBearing; }
        }
    }
}
