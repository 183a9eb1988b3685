namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A fastener placed on a connector.
    /// </summary>
    public interface IFixingInfo
    {
        string ConnectionPartsID { get; }
    }
}
