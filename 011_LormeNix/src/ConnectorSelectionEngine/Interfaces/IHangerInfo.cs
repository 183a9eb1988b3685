/*
 * Extends IConnectorInfo with hanger seat and overall dimensions and the installation gap, so
 * IConnector.ExtraInfo can carry it.
 */
namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public interface IHangerInfo : IConnectorInfo
    {
        float SeatLength { get; }
        float SeatWidth { get; }
        float OverallHeight { get; }
        float OverallWidth { get; }
        float InstallationGap { get; }
    }
}
