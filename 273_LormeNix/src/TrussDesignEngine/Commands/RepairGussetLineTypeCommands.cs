using System;
using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.ModeledTruss;

// The engine's repair gusset commands that part 324's gusset line type command asks the loaded
// engine for (written from its calls, as AddRepairGussetCommand beside them); the engine is the
// host's.
namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Fits a repair gusset again along a line of another type, from the picked points.
    /// </summary>
    public abstract class RedefineGussetLineTypeCommand : TrussDesignEngineCommand
    {
        public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.RedefineGussetLineType;

        /// <summary>
        /// Fits the gusset the properties describe along their line type through the points.
        /// </summary>
        public abstract GussetSolutionResult Execute(IModeledTrussFrame modeledTruss, IDisplayProperties gussetProperties, Point2D selectedPoint1, Point2D selectedPoint2);

        /// <summary>
        /// The material list (consider list) of the truss, which its gussets take their sheathing from.
        /// </summary>
        public abstract Guid RetrieveTrussMaterialListID(IModeledTrussFrame modeledTruss);
    }

    /// <summary>
    /// Removes a repair gusset from the truss.
    /// </summary>
    public abstract class DeleteRepairGussetCommand : TrussDesignEngineCommand
    {
        public sealed override TrussDesignEngineCommandIdentifier CommandID => TrussDesignEngineCommandIdentifier.DeleteRepairGusset;

        public abstract bool Execute(IModeledTrussFrame modeledTruss, IRepairGusset gusset);
    }
}
