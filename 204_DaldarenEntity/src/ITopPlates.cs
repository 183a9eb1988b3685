/*
 * Editable top plates with settable start and end capping plate holdbacks, and per-end queries for
 * whether each capping plate is user-defined or connection-defined.
 */
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public interface ITopPlates:IEntity,IEditablePlates
    {
        Plates.HoldBack CappingPlateStartHoldback { get; set; }
        Plates.HoldBack CappingPlateEndHoldback { get; set; }
        bool IsCappingPlateStartUserDefined();
        bool IsCappingPlateEndUserDefined();
        bool IsCappingPlateStartConnectionDefined();
        bool IsCappingPlateEndConnectionDefined();

    }

}
