using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    /// <summary>
    /// Description for IOutputStreamGroup.
    /// </summary>
    public interface IOutputStreamGroup<TOutputStream, TDeliveryDefinition>
        where TOutputStream : IOutputStream<TOutputStream, TDeliveryDefinition>
        where TDeliveryDefinition : IDeliveryDefinition
    {
        #region Properties
        /// <summary>
        /// The key for this group
        /// </summary>
        TDeliveryDefinition KeyDeliveryDefinition { get; }

        /// <summary>
        /// Returns the output streams in this group
        /// </summary>
        IReadOnlyList<TOutputStream> OutputStreams { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Resolves the required page numbering for each output stream in the group
        /// </summary>
        /// <param name="raiseChangedEvent">Whether to raise the changed event</param>
        void ResolvePageNumbering(bool raiseChangedEvent);
        #endregion

    }
}
