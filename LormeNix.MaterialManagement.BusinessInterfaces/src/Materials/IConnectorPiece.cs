namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A connector material placed in a connector assembly.
    /// </summary>
    public interface IConnectorPiece
    {
        IConnectorMaterial MemberMaterial { get; }

        System.Collections.Generic.IReadOnlyList<IFixingInfo> Fixings { get; }
    }
}
