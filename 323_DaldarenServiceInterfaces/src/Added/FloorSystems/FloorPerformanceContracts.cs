using System;
using System.Collections;
using System.Collections.Generic;
using Lormenix.Design;

namespace Daldaren.ServiceInterfaces
{
    public interface IEngineeringEngineHandler { }
    public interface IEngineeringProcessManager { }
    public interface IFloorPerformanceProperties { }
    public delegate ArrayList HoleCalculator(IJobPortalEx jp, IPlanarLoaded floor, BearingsCollection bearings);
    public delegate float PriceCalculator(IProduct product, IJobPortalEx jp);
    public class Interrupter { public bool Interrupted; }
    public delegate void SelectionTypeEventHandler(ReframeSelection selection, bool keepSelectedEntities);
    public delegate void SystemSelectionEventHandler(IFloorPerformanceProperties properties);
    public delegate void LevelSelectionEventHandler(string levelName);
    public delegate void RequiredFloorDesignReframingSelectionHandler(bool reframingItemsSelected);
    public delegate void UpdateEntitySelectionEventHandler(List<IEntity> entities);
    public delegate void ClearEntitySelectionEventHandler();
}
namespace Daldaren.ServiceInterfaces
{
    public partial interface IPlanarLoaded { }
}
namespace Daldaren.ServiceInterfaces
{
    public interface IMemberProblemSolid : IMemberProblem { }
}
