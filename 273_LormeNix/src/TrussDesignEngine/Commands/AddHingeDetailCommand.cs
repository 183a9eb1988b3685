using LormeNix.Analogs;
using LormeNix.DisplayProperties;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using System.Collections.Generic;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.TrussDesignEngine.Commands
{
    // Commands allow for custom handling.
    // Commands allow for notifying plug-ins when something is happening.
    public abstract class AddHingeDetailCommand : TrussDesignEngineCommand
    {
        #region Abstract Methods
        /// <summary>
        /// Determines if the command can be executed in the passed modeled truss frame,
        /// and along the passed member
        /// </summary>
        /// <param name="modeledTrussFrame"></param>
        /// <returns></returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame);

        /// <summary>
        /// Determines if the context click add hinge detail command should be enabled.
        /// </summary>
        /// <param name="modeledTrussFrame">Modeled truss frame</param>
        /// <param name="hingeDetail">Selected hinge detail</param>
        /// <returns>True if the add hinge detail context command should be enabled</returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, IHingeDetailInfo hingeDetail);

        /// <summary>
        /// Determines if the command can be executed in the passed modeled truss frame,
        /// for the given detailType on the member at the passed location.
        /// </summary>
        /// <param name="modeledTrussFrame">Modeled truss frame</param>
        /// <param name="detailType">Type of hinge detail to be added</param>
        /// <param name="member">Member on which detail will exist</param>
        /// <param name="point">Point location for the detail</param>
        /// <returns>True if the given hinge detail type can be added at the given location on the given member</returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, HingeFieldDetailType detailType, IWoodMember member, Geometry.Point2D point);

        /// <summary>
        /// Determines if the command can be executed in the passed modeled truss frame,
        /// for the given detailType on the members.
        /// </summary>
        /// <param name="modeledTrussFrame"></param>
        /// <param name="detailType">Type of hinge detail for which the call is seeing if it can be added</param>
        /// <param name="member1">First member</param>
        /// <param name="member2">Second member</param>
        /// <returns>True if the given hinge detail type can be added between the given members</returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, HingeFieldDetailType detailType, IWoodMember member1, IWoodMember member2);

        /// <summary>
        /// Determines if the command can be executed in the passed modeled truss frame,
        /// at the passed location along the passed member, and fills in the list of detail
        /// types that are supported at the passed location.
        /// </summary>
        /// <param name="modeledTrussFrame"></param>
        /// <param name="member"></param>
        /// <param name="point"></param>
        /// <param name="allowedTypes"></param>
        /// <returns></returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, IWoodMember member, Geometry.Point2D point, out List<HingeFieldDetailType> allowedTypes);

        /// <summary>
        /// Determines if the command can be executed in the passed modeled truss frame,
        /// between the two given wood members, and fills in the list of detail
        /// types that are supported between the two members.
        /// </summary>
        /// <param name="modeledTrussFrame"></param>
        /// <param name="member1"></param>
        /// <param name="member2"></param>
        /// <param name="allowedTypes"></param>
        /// <returns></returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, IWoodMember member1, IWoodMember member2, out List<HingeFieldDetailType> allowedTypes);

        /// <summary>
        /// Determines if the command can be executed in the passed modeled truss frame,
        /// for the given detailType at the joint location.
        /// </summary>
        /// <param name="modeledTrussFrame"></param>
        /// <param name="detailType">Type of hinge detail to be added</param>
        /// <param name="joint">Joint on which detail is being requested</param>
        /// <param name="point">Point location for the detail</param>
        /// <returns></returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, HingeFieldDetailType detailType, IJoint2 joint, Geometry.Point2D point);

        /// <summary>
        /// Determines if the command can be executed in the passed modeled truss frame,
        /// at the given joint, and fills in the list of detail
        /// types that are supported at the passed location.
        /// </summary>
        /// <param name="modeledTrussFrame"></param>
        /// <param name="joint"></param>
        /// <param name="point"></param>
        /// <param name="allowedTypes"></param>
        /// <returns></returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTrussFrame, IJoint2 joint, Geometry.Point2D point, out List<HingeFieldDetailType> allowedTypes);

        /// <summary>
        /// Routes the request to the appropriate method based on the specific command overloaded or directly calls the overloaded.
        /// </summary>
        /// <param name="modeledTrussFrame"></param>
        /// <param name="hingeDetail"></param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, IHingeDetailInfo hingeDetail);

        /// <summary>
        /// Routes the request to the appropriate method based on the specific command overloaded or directly calls the overloaded.
        /// </summary>
        /// <param name="modeledTrussFrame"></param>
        /// <param name="detailType"></param>
        /// <param name="detailProperties"></param>
        /// <param name="member"></param>
        /// <param name="point"></param>
        /// <param name="isOnSplice"></param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, HingeFieldDetailType detailType, IDisplayProperties detailProperties, IWoodMember member, Geometry.Point2D point, bool isOnSplice);

        /// <summary>
        /// Routes the request to the appropriate method based on the specific command overloaded or directly calls the overloaded.
        /// </summary>
        /// <param name="modeledTrussFrame"></param>
        /// <param name="detailType"></param>
        /// <param name="detailProperties"></param>
        /// <param name="member1"></param>
        /// <param name="member2"></param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, HingeFieldDetailType detailType, IDisplayProperties detailProperties, IWoodMember member1, IWoodMember member2);

        /// <summary>
        /// Routes the request to the appropriate method based on the specific command overloaded or directly calls the overloaded.
        /// </summary>
        /// <param name="modeledTrussFrame"></param>
        /// <param name="detailType"></param>
        /// <param name="detailProperties"></param>
        /// <param name="joint"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, HingeFieldDetailType detailType, IDisplayProperties detailProperties, IJoint2 joint, Geometry.Point2D point);

        /// <summary>
        /// Returns the level of license restriction to apply to the hinge detail
        /// tool to be added.
        /// </summary>
        public abstract HingeDetailToolLicenseLevel HingeDetailToolLicenseLevel { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports AddHingeDetail. The CanExecute and Execute
            // overloads above are all abstract, so an implementation must supply every placement
            // form: single member at a point, between two members, and at a joint.
            get { return TrussDesignEngineCommandIdentifier.AddHingeDetail; }
        }
        #endregion
    }
}
