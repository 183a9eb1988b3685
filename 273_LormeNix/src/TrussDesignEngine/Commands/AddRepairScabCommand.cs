using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Base contract for placing a repair scab on a host member along a dimension line; the
    /// optional reference scab selects the scab that secondary scabs are added for.
    /// </summary>
    public abstract class AddRepairScabCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The public command value defined in enum <see cref="TrussDesignEngineCommandIdentifier"/>
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed so every scab host answers to the same identifier.
            get
            {
                // The engine finds scab placement by this value; the settings lookup shares the
                // same command and identity.
                return TrussDesignEngineCommandIdentifier.AddRepairScab;
            }
        }

        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the command can be executed; <c>false</c> if not.
        /// </returns>
        public abstract bool CanExecute();

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="modeledTrussFrame">The trussModel.</param>
        /// <param name="scabProperties">The scab properties.</param>
        /// <param name="hostMember">Member where full scab will be applied.</param>
        /// <param name="startPoint">The start point of the dimension line.</param>
        /// <param name="endPoint">The end point of the dimension line.</param>
        /// <param name="referencePoint">The reference point to define the height of the dimension line.</param>
        /// <param name="referenceScab">The reference part of the scab for which the secondary scabs must be added</param>
        /// <returns>
        /// Returns true if the command successfully executes.
        /// </returns>
        public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, IDisplayProperties scabProperties, IMember hostMember, Point2D startPoint, Point2D endPoint, Point2D referencePoint, IRepairScab referenceScab = null);
        /// <summary>
        /// Retrieves the truss repair scab settings.
        /// </summary>
        /// <param name="modeledTruss">The modeled truss.</param>
        /// <returns></returns>
        public abstract RepairScabInfo RetrieveTrussScabSettings(IModeledTrussFrame modeledTruss);
    }
}
