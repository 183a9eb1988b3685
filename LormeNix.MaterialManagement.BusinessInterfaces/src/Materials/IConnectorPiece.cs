namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A connector material placed in a connector assembly.
    /// </summary>
    public interface IConnectorPiece
    {
        IConnectorMaterial MemberMaterial { get; }

        System.Collections.Generic.IReadOnlyList<IFixingInfo> Fixings { get; }

        /// <summary>
        /// How many of the member material the connector uses (its class keeps it as a byte, 0 to 255).
        /// </summary>
        int ConnectorQuantity { get; }
    }
}
