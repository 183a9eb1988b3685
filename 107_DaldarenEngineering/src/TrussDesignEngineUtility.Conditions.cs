// The reporting of a multi condition truss (part 186's truss drawing shows the condition the
// report asks for, then restores the one it was reported in), which no part holds: written from
// those callers and the engine's conditions command.
namespace Daldaren.Engineering
{
    using LormeNix.ModeledTruss;
    using LormeNix.TrussDesignEngine;
    using LormeNix.TrussDesignEngine.Commands;

    using Daldaren.ServiceInterfaces;

    public static partial class TrussDesignEngineUtility
    {
        /// <summary>
        /// Applies the condition of the given index to the truss's modeled truss through the
        /// loaded engine's conditions command, so the truss is drawn in that condition. The job is
        /// not marked changed (a report only looks). Nothing happens without an engine, a modeled
        /// truss, several conditions or a valid index.
        /// </summary>
        public static void ApplyConditionForReports(IJobPortalEx jobPortal, ITrussProfile trussProfile, int conditionIndex)
        {
            IModeledTrussFrame modeledTrussFrame = trussProfile == null ? null : trussProfile.ModeledTrussFrame();
            if (modeledTrussFrame == null || conditionIndex < 0 || Engine == null)
            {
                return;
            }
            ConditionsCommand command = Engine.GetCommand<ConditionsCommand>(TrussDesignEngineCommandIdentifier.ManageConditions);
            if (command != null && command.HasMultipleConditions(modeledTrussFrame))
            {
                command.ApplyConditionByIndex(modeledTrussFrame, conditionIndex);
            }
        }
    }
}
