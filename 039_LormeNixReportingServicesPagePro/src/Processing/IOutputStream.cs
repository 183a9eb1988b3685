using System.Collections.Generic;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.Instructions.BusinessRules;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    /// <summary>
    /// Provides the definition for all output streams relating to PDF: email, print and save to disk.
    /// </summary>
    public interface IOutputStream
    {
        /// <summary>
        /// Gets a pointer to the instruction object to be processed to fulfill this delivery definition.
        /// </summary>
        /// <value>The instruction that is associated with this transmission or null if no instruction
        /// is to be processed .</value>
        ReportInstruction Instruction { get; }

        /// <summary>
        /// The include-file instruction for this stream.
        /// </summary>
        IncludeFileInstruction IncludeFileInstruction { get; }

        /// <summary>
        /// Gets the configuration data used to deliver a specific file (pdf, image, fax) to
        /// a client or instruction set.
        /// </summary>
        DeliveryDefinition OutputConfiguration { get; }

        /// <summary>
        /// Indicates whether the delivery definition was inherited from the previous instruction 
        /// on the board, or is specifically associated with the current instruction.
        /// </summary>
        bool IsDeliveryDefinitionInherited { get; }

        /// <summary>
        /// Indicates to the board the order in which these output streams are to be rendered.
        /// </summary>
        int ExecutionSequence { get; }

        /// <summary>
        /// Other streams attached to this one. The setter lets callers replace the whole list.
        /// </summary>
        List<IOutputStream> AttachedStreams { get; set; }

        /// <summary>
        /// Additional attachments for this stream, held as strings.
        /// </summary>
        List<string> AdditionalAttachments { get; set; }
    }
}
