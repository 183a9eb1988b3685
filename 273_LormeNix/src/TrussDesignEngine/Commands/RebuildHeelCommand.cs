using LormeNix.Geometry;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Base contract for rebuilding a heel picked by a point on the truss frame; the point selects
    /// which heel.
    /// </summary>
    public abstract class RebuildHeelCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The public command value defined in enum <see cref="TrussDesignEngineCommandIdentifier"/>
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed so every heel rebuild host answers to the same identifier.
            get
            {
                // Both the check and the action take the same point, so a host should judge
                // availability at that exact location.
                return TrussDesignEngineCommandIdentifier.RebuildHeel;
            }
        }

        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <returns>
        /// Returns true if the command can execute, returns false otherwise.
        /// </returns>
        public abstract bool CanExecute(IModeledTrussFrame trussFrame, Point2D location);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="trussFrame"></param>
        /// <returns>
        /// Returns true if the command successfully executes.
        /// </returns>
        public abstract bool Execute(IModeledTrussFrame trussFrame, Point2D location);
    }
}
