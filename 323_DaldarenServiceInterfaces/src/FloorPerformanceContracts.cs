using System;
using System.Collections;
using System.Collections.Generic;
using Lormenix.Design;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Makes the design engines' member payloads from the model's members.
    /// </summary>
    public interface IEngineeringEngineHandler
    {
        IMemberPayload CreateMemberPayload(IExposesMemberProblemSolid structural);
    }

    /// <summary>
    /// The manager of the engineering process (part 134), as the floor performance tools use it.
    /// </summary>
    public partial interface IEngineeringProcessManager : IEntityManager
    {
        /// <summary>
        /// The floor performance settings the report is made from.
        /// </summary>
        IFloorPerformanceProperties FloorPerformanceReportingProperties { get; set; }

        /// <summary>
        /// Whether the engines' debug dumps are on.
        /// </summary>
        bool DebugDumpOn();

        /// <summary>
        /// Brings the entity's design status up to date with the errors and warnings it now
        /// carries (a wall after its geometry checks added or removed messages).
        /// </summary>
        void UpdateEntityErrorsAndWarnings(IJobPortalEx portal, IEntity entity);

        /// <summary>
        /// The floor performance report's rows, one per level: its floor systems, modeled and
        /// selected materials with their ratings, and the job's totals (part 066's
        /// FloorPerformanceReportProperties makes them from the manager; part 186 reports them).
        /// </summary>
        List<Daldaren.Shared.FloorPerformanceReportPropertiesData> LevelList { get; }
    }

    /// <summary>
    /// The floor performance settings (part 066's DisplayFloorPerformanceProperties).
    /// </summary>
    public interface IFloorPerformanceProperties
    {
    }
    /// <summary>
    /// The openings (PolygonN) of a floor, found from its bearings.
    /// </summary>
    public delegate ArrayList HoleCalculator(IJobPortalEx jp, IPlanarLoaded floor, BearingsCollection bearings);
    /// <summary>
    /// The price of a product in the job.
    /// </summary>
    public delegate float PriceCalculator(IProduct product, IJobPortalEx jp);
    /// <summary>
    /// Lets a long task be stopped: the task checks Interrupted between steps.
    /// </summary>
    public class Interrupter
    {
        public bool Interrupted { get; set; }
    }
    public delegate void SelectionTypeEventHandler(ReframeSelection selection, bool keepSelectedEntities);
    public delegate void SystemSelectionEventHandler(IFloorPerformanceProperties properties);
    public delegate void LevelSelectionEventHandler(string levelName);
    public delegate void RequiredFloorDesignReframingSelectionHandler(bool reframingItemsSelected);
    public delegate void UpdateEntitySelectionEventHandler(List<IEntity> entities);
    public delegate void ClearEntitySelectionEventHandler();
}
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that carries plane loads (a floor container).
    /// </summary>
    public partial interface IPlanarLoaded
    {
    }
}
