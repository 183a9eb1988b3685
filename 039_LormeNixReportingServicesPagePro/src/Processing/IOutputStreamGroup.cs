using System.Collections.Generic;
using LormeNix.Reporting.BusinessEntities.Output;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    /// <summary>
    /// Provides the definition for a container of one or more delivery definitions.
    /// </summary>
    /// <remarks>
    /// The primary responsibility of the container is the correct allocation of page numbers.
    /// </remarks>
    public interface IOutputStreamGroup<T> where T : IOutputStream
    {
        /// <summary>
        /// Returns a pointer to <see cref="DeliveryDefinition"/> for all T in the OutputStreamGroup.
        /// </summary>
        /// <value>A key pointer to the deliver definition for all T in the group.</value>
        DeliveryDefinition KeyDeliveryDefinition { get; }

        /// <summary>
        /// Gets a read only list of all <see cref="IOutputStream"/> T in the OutputStreamGroup.
        /// </summary>
        /// <remarks>
        /// All the IOutputStreams in the returned list will have the same DeliveryDefinition.</remarks>
        /// <value>Returns a read only list of IOutputStreams with an identical DeliveryDefinition.</value>
        IList<T> OutputStreams { get; }

        /// <summary>
        /// Allocates page numbers across the streams in the group. The flag chooses whether a
        /// change event is raised.
        /// </summary>
        void ResolvePageNumbering(bool raiseChangedEvent);
    }
}
