using LormeNix.FabricatedItems;
using LormeNix.IntegrationInterfaces.Resources;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
    // Commands allow for custom handling.
    // Commands allow for notifying plug-ins when something is happening.
    public abstract class DeleteHingeDetailCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Indicates if the hinge detail can be deleted from this truss
        /// </summary>
        /// <param name="modeledTrussFrame"></param>
        /// <returns></returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame);

        /// <summary>
        /// Determines if the context click delete hinge detail command should be enabled.
        /// </summary>
        /// <param name="modeledTrussFrame">Modeled truss frame</param>
        /// <param name="hingeDetail">Selected hinge detail</param>
        /// <returns>True if the delete hinge detail context command should be enabled</returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, IHingeDetailInfo hingeDetail);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="modeledTrussFrame">Modeled truss frame</param>
        /// <param name="hingeDetail">Hinge detail to be deleted</param>
        /// <param name="leaveAsSplice">Output variable indicating if the member should be left as a splice</param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, IHingeDetailInfo hingeDetail, out bool leaveAsSplice);

        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports DeleteHingeDetail. Execute also reports through
            // leaveAsSplice whether the member should stay split after the detail is removed.
            get { return TrussDesignEngineCommandIdentifier.DeleteHingeDetail; }
        }
    }
}
