/*
 * Contracts that report whether a displayed North American truss is descriptive and that return
 * top-chord bearing reaction limits for given query data.
 */
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;

namespace LormeNix.BuildingCode.NorthAmerica
{
    public interface IBuildingCodeDisplayTrussNA
    {
        bool IsDescriptiveTruss { get; }
    }

    public interface ITopChordBearingDetail
    {
        ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData);
    }
}
