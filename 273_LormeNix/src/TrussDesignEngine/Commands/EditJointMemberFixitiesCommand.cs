/*
 * Abstract command whose identifier is fixed to EditJointMemberFixitiesCommand that works through
 * a properties object. A caller can turn a selected point into a joint ID with GetJointID, pass
 * that ID to CanExecute to receive the properties, and hand the edited properties to Execute.
 */
using LormeNix.Analogs;
using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    public abstract class EditJointMemberFixitiesCommand : TrussDesignEngineCommand
    {
        public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.EditJointMemberFixitiesCommand;

        /// <summary>
        /// This overload checks the frame alone, before any joint is picked.
        /// </summary>
        public abstract bool CanExecute(IModeledTrussFrame modeledTruss);
        public abstract bool CanExecute(IModeledTrussFrame modeledTruss, int jointID, out IPropertiesBase properties);
        public abstract bool Execute(IModeledTrussFrame modeledTruss, IPropertiesBase properties);

        public abstract int GetJointID(IModeledTrussFrame modeledTruss, LormeNix.Geometry.Point2D selectedLoc);
    }
}
