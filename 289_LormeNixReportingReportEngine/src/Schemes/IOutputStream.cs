using LormeNix.Reporting.ReportEngine.DataCollation;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    /// <summary>
    /// Description for IOutputStream.
    /// </summary>
    /// <typeparam name="TDeliveryDefinition">
    /// </typeparam>
    public interface IOutputStream<TOutputStream, TDeliveryDefinition>
        where TOutputStream: IOutputStream<TOutputStream, TDeliveryDefinition>
        where TDeliveryDefinition : IDeliveryDefinition
    {
        #region Properties
        /// <summary>
        /// The Report Instruction objects for this output stream
        /// </summary>
        ReportInstruction Instruction { get; }

        /// <summary>
        /// The include file instruction, available on file includes only
        /// </summary>
        IncludeFileInstruction IncludeFileInstruction { get; }

        /// <summary>
        /// The scheme or report configuration 
        /// </summary>
        TDeliveryDefinition OutputConfiguration { get; }

        /// <summary>
        /// Whether the delivery configuration was inherited (parent or scheme level) or specified (report level).
        /// </summary>
        bool IsDeliveryDefinitionInherited { get; }

        /// <summary>
        /// Output stream execution sequence
        /// </summary>
        int ExecutionSequence { get; }

        /// <summary>
        /// Gets or sets AttachedStreams. The second and subsequent streams attached to the first stream
        /// </summary>
        List<TOutputStream> AttachedStreams { get; set; }

        /// <summary>
        /// Gets or sets Additional attachments for a single recipient
        /// </summary>
        List<string> AdditionalAttachments { get; set; }
        #endregion
    }
}
