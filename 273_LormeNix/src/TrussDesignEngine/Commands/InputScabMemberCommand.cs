using LormeNix.Geometry;
using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Command used to input a truss scab.
    /// </summary>
    public abstract class InputScabMemberCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if a scab member can be added to the truss.
        /// </summary>
        /// <param name="trussFrame"></param>
        /// <returns></returns>
        public abstract bool CanExecute(ModeledTruss.IModeledTrussFrame trussFrame);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="trussFrame">Modeled truss frame</param>
        /// <param name="memberReferenceLine">
        /// A reference line from which to place the member in alignment relative to an 
        /// application face.
        /// </param>
        /// <param name="startCutLine">
        /// A line from which to measure the start of the member or the starting extension
        /// distance followed by a line to which the start of the member will be
        /// cut.
        /// </param>
        /// <param name="endCutLine">
        /// A line from which to measure the end of the member or the ending extension
        /// distance followed by a line to which the end of the member will be cut.
        /// </param>
        /// <param name="startExtension">
        /// If the startCutLine is nulll, then a starting length from the reference line
        /// to cut the start of the member. If the startCutLine is not null, then a 
        /// amount by which to extend the starting cut location from the start-cut line.
        /// </param>
        /// <param name="endExtension">
        /// If the endCutLine is nulll, then a ending length from the reference line
        /// to cut the end of the member. If the endCutLine is not null, then a 
        /// amount by which to extend the ending cut location from the end-cut line.
        /// </param>
        /// <param name="face">The application face of the scab member.</param>
        /// <param name="inputSettings">Member input settings leveraged by the added member.</param>
        /// <returns>True if the resulting command completes successfully.</returns>
        public abstract bool Execute(ModeledTruss.IModeledTrussFrame trussFrame, FabricatedItems.IMLine memberReferenceLine, FabricatedItems.IMLine startCutLine, FabricatedItems.IMLine endCutLine, float startExtension, float endExtension, ApplicationFace face, IMemberInputSettings inputSettings);


        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports InputScabMember.
            get { return TrussDesignEngineCommandIdentifier.InputScabMember; }
        }

        /// <summary>
        /// Alternative form of the Execute method that takes points as its starting location inputs.
        /// </summary>
        /// <param name="trussFrame">Modeled truss</param>
        /// <param name="memberReferenceLine">
        /// A reference line from which to place the member in alignment relative to an 
        /// application face.
        /// </param>
        /// <param name="start">Start point</param>
        /// <param name="end">End point</param>
        /// <param name="startExtension">
        /// If the startCutLine is nulll, then a starting length from the reference line
        /// to cut the start of the member. If the start parameter is not null, then a 
        /// amount by which to extend the starting cut location from the start-cut point.
        /// </param>
        /// <param name="endExtension">
        /// If the endCutLine is null, then a ending length from the reference line
        /// to cut the end of the member. If the end parameter is not null, then a 
        /// amount by which to extend the ending cut location from the end-cut point.
        /// </param>
        /// <param name="face">The application face of the scab member.</param>
        /// <param name="inputSettings">Member input settings leveraged by the added member.</param>
        /// <returns></returns>
        public virtual bool ExecutePointToPoint(ModeledTruss.IModeledTrussFrame trussFrame, FabricatedItems.IMLine memberReferenceLine, Point2D start, Point2D end, float startExtension, float endExtension, ApplicationFace face, IMemberInputSettings inputSettings)
        {
            // Default returns false and adds no member. Only the line-based Execute is abstract,
            // so point input works only where a subclass overrides this.
            return false;
        }

        /// <summary>
        /// Specifies the truss face on which the member is to be applied.
        /// </summary>
        public enum ApplicationFace
        {
            /// <summary>
            /// Front is the first member, so default(ApplicationFace) is Front, not Both.
            /// </summary>
            Front,
            Back,
            Both
        }
    }
}
