using LormeNix.DisplayProperties;
using LormeNix.Geometry;
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Base contract for placing a repair gusset from two picked points. When no gusset is passed,
    /// the argument defaults to null.
    /// </summary>
    public abstract class AddRepairGussetCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The public command value defined in enum <see cref="TrussDesignEngineCommandIdentifier"/>
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed so every gusset host answers to the same identifier for both execute
            // overloads.
            get
            {
                // The same identifier covers both the point-driven execute and the parameterless
                // one called from the builder.
                return TrussDesignEngineCommandIdentifier.AddRepairGusset;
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
        /// <param name="modeledTruss">The modeled truss.</param>
        /// <param name="gussetProperties">The gusset properties.</param>
        /// <param name="selectedPoint1">The first normal selected point by the user.</param>
        /// <param name="selectedPoint2">The second normal selected point by the user.</param>
        /// <param name="gusset">The Gusset.</param>
        /// <returns>
        /// Returns the result of the gusset solution.
        /// </returns>
        public abstract GussetSolutionResult Execute(IModeledTrussFrame modeledTruss, IDisplayProperties gussetProperties, Point2D selectedPoint1, Point2D selectedPoint2, IRepairGusset gusset = null);

        /// <summary>
        /// Execute the command externally called from builder
        /// </summary>
        /// <returns>
        /// Returns true if the command successfully executes.
        /// </returns>
        public abstract bool Execute();

        /// <summary>
        /// Retrieves the truss repair gusset settings.
        /// </summary>
        /// <param name="modeledTruss">The modeled truss.</param>
        /// <returns></returns>
        public abstract GussetInfo RetrieveTrussGussetSettings(IModeledTrussFrame modeledTruss);
    }
}
