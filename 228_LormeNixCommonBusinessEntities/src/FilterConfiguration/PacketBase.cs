namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    using System.Collections.ObjectModel;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// A packet of query properties, as a calendar's work order template is read back (the
    /// scheduling screens, part 183, count its properties through this base).
    /// </summary>
    public abstract class PacketBase : Notifiable
    {
        /// <summary>
        /// Gets the query properties of the packet, in their order.
        /// </summary>
        public abstract ObservableCollection<QueryProperty> QueryProperties { get; }
    }
}
