using LormeNix.FabricatedItems;
using LormeNix.IntegrationInterfaces.Resources;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
    // Commands allow for custom handling.
    // Commands allow for notifying plug-ins when something is happening.
    public abstract class MoveHingeDetailCommand : TrussDesignEngineCommand
    {
        #region Abstract Methods
        /// <summary>
        /// Determines if the detail can be moved to the given location along the
        /// passed member in the passed modeled truss frame, and determines eligible
        /// ranges within which the detail can be moved.
        /// </summary>
        /// <param name="modeledTrussFrame">Modeled truss frame in which the member exists</param>
        /// <param name="hingeDetail">Detail contained in the member</param>
        /// <param name="member">Member along which the detail is being repositioned</param>
        /// <param name="minLength">OUT: minimum length</param>
        /// <param name="maxLength">OUT: maximum length</param>
        /// <returns>True if the given hinge detail can be repositioned to the given length-along-member, otherwise false</returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, IHingeDetailInfo hingeDetail, IWoodMember member, out float minLength, out float maxLength);

        /// <summary>
        /// Determines if the hinge detail on the given wood member can be moved to the requested length-along-member in the passed
        /// modeled truss frame.
        /// </summary>
        /// <param name="modeledTrussFrame">Modeled truss frame</param>
        /// <param name="hingeDetail">Hinge detail being repositioned in the member</param>
        /// <param name="member">Member along which the hinge is being repositioned</param>
        /// <param name="measureUsing">Measure scheme for the given hinge used in the measurement parameter</param>
        /// <param name="measurement">Measurement length along the member</param>
        /// <returns>True if the given hinge can be repositioned to the given length-along-member, otherwise false</returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, IHingeDetailInfo hingeDetail, IWoodMember member, HingeFieldDetailMeasureUsing measureUsing, float measurement);

        /// <summary>
        /// Moves hinge detail to the requested length-along-member within the given field member in the passed modeled truss frame.
        /// </summary>
        /// <param name="modeledTrussFrame">Modeled truss frame</param>
        /// <param name="hingeDetail">Hinge detail being repositioned inside the member</param>
        /// <param name="member">Member along which the hinge is being repositioned</param>
        /// <param name="measureUsing">Patter that reflects the caller's intention for the space context of the measurement parameter; ie truss-left, node-left, etc</param>
        /// <param name="measurement">Measurement location along the member in the space context described by the measureUsing parameter</param>
        /// <returns>True if the given hinge is repositioned, otherwise false</returns>
        public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, IHingeDetailInfo hingeDetail, IWoodMember member, HingeFieldDetailMeasureUsing measureUsing, float measurement);

        /// <summary>
        /// Determines if the passed gapMember and joint can have its position changed within its allowable ranges to the requested length.
        /// </summary>
        /// <param name="modeledTrussFrame">Modeled truss frame</param>
        /// <param name="hingeDetail">Hinge detail to be moved</param>
        /// <param name="gapMember">Gap member being repositioned</param>
        /// <param name="newGapWidth">New gap length requested</param>
        /// <returns>True if the given hingeDetail can be repositioned to the given newGapWidth, otherwise false</returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, IHingeDetailInfo hingeDetail, IMember gapMember, float newGapWidth);

        /// <summary>
        /// Changes the length of the passed gap member to the requested length in the given modeled truss frame.
        /// </summary>
        /// <param name="modeledTrussFrame">Modeled truss frame</param>
        /// <param name="hingeDetail">Hinge detail to be moved</param>
        /// <param name="gapMember">Gap member being repositioned</param>
        /// <param name="newGapWidth">New gap width requested</param>
        /// <returns>True if the joint position is changed within its allowable ranges to the requested length</returns>
        public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, IHingeDetailInfo hingeDetail, IMember gapMember, float newGapWidth);

        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports MoveHingeDetail. There are two move forms:
            // repositioning along a member, checked against the minLength and maxLength from
            // CanExecute, and resizing a gap member.
            get { return TrussDesignEngineCommandIdentifier.MoveHingeDetail; }
        }
        #endregion
    }
}
