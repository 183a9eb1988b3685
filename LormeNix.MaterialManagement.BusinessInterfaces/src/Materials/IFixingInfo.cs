namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A fastener placed on a connector.
    /// </summary>
    public interface IFixingInfo
    {
        string ConnectionPartsID { get; }

        IFastener Fastener { get; }

        /// <summary>
        /// How many of the fastener the fixing takes.
        /// </summary>
        int Count { get; }
    }
}
