namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A connector assembly: a connector material with its fixings.
    /// </summary>
    public interface IConnector : IComposite
    {
        System.Collections.Generic.IReadOnlyList<IConnectorPiece> ConnectorPieces { get; }
    }
}
