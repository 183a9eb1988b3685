namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    /// <summary>
    /// Extra information of a selected connector; a hanger's is IHangerInfo (HangerInfo, part 059).
    /// </summary>
    public interface IConnectorInfo
    {
    }
}
