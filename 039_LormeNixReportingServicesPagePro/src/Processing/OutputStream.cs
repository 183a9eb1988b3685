using System;
using System.Collections.Generic;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Services.PageProcessingService.Processing;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
	/// <summary>
	/// Implements an implementation of a class that implements the <see cref="IOutputStream"/> interface.
	/// </summary>
	public class OutputStream : IOutputStream
	{
		#region Private Instance Fields...

		private ReportInstruction _instruction;
		private IncludeFileInstruction _includeFileInstruction;
		private DeliveryDefinition _outputConfiguration;
		private BusinessEntities.Output.DeliveryFieldSet _unresolvedFields;
		/// <summary>
		/// The sequence is a tie-breaker that keeps the order of equal streams consistent across
		/// stable sorts.
		/// </summary>
		private int _executionSequence;
		private bool _hasImportedPages;
		private bool _isInheritedDeliveryDef;

		/// <summary>
		/// Every public constructor creates this list, so HasProcessedPages is false only after
		/// ProcessedPageSets is set to null.
		/// </summary>
		private List<Pages> _processedPages;
		private string _processedOutputFileName;
		/// <summary>
		/// The total is updated only as page sets are added. Assigning ProcessedPageSets directly
		/// does not change it.
		/// </summary>
		private int _totalPageCount;
		// Attachments provided via manner that are oob for the report definition.
		private List<string> _additionalAttachments;
		// Attachments that are created by deliveries attached to the stream
		private List<IOutputStream> _attachedStreams;

		//Variable used to contain the dummy pages created from appended attachments of a stream
		private Pages _additionalAttachmentsDummyPages;

		#endregion
		#region Public Properties...

		/// <summary>
		/// A set of fields that are not bound to their field data and must be resolved against the output context
		/// </summary>
		public BusinessEntities.Output.DeliveryFieldSet UnresolvedFields { get { return _unresolvedFields; } set { _unresolvedFields = value; } }

		/// <summary>
		/// Whether the stream has any page sets.
		/// </summary>
		public bool HasProcessedPages { get { return _processedPages != null; } }

		/// <summary>
		/// Whether the stream has pages from imported attachments.
		/// </summary>
		public bool HasImportedPages { get { return _hasImportedPages; } }

		/// <summary>
		/// The total page count for the stream.
		/// </summary>
		public int TotalPageCount { get { return _totalPageCount; } }

		/// <summary>
		/// List of processed page sets in this stream, for multi-rule report definition. 
		/// </summary>
		public List<Pages> ProcessedPageSets { get { return _processedPages; } set { _processedPages = value; } }

		/// <summary>
		/// Whether the stream has processed output files.
		/// </summary>
		public bool HasProcessedOutput { get { return !string.IsNullOrWhiteSpace(_processedOutputFileName); } }

		/// <summary>
		/// The processed output file name.
		/// </summary>
		public string ProcessedOutputFileName { get { return _processedOutputFileName; } set { _processedOutputFileName = value; } }

		/// <summary>The list of additional attachments that can be co-appended to the stream for rendering.</summary>
		public List<string> AdditionalAttachments { get { return _additionalAttachments; } set { _additionalAttachments = value; } }

		/// <summary>
		/// The list of streams that correspond to stream attachments, added by deliveries.
		/// For example, if a Memo delivery has MemoDoAsNative set to false, then all its attachments will be placed in the attachment list.
		/// </summary>
		public List<IOutputStream> AttachedStreams { get { return _attachedStreams; } set { _attachedStreams = value; } }

		/// <summary>
		/// The attachement pages.
		/// </summary>
		public Pages AdditionalAttachmentsDummyPages { get { return _additionalAttachmentsDummyPages; } set { _additionalAttachmentsDummyPages = value; } }
		#endregion
		#region IOutputStream Members

		/// <summary>
		/// The output stream instruction (for regular reports it's a ReportInstruction, for IncludeFile instruction IncludeFileInstruction).
		/// </summary>
		public ReportInstruction Instruction { get { return _instruction; } }

		/// <summary>
		/// The IncludeFile instruction.
		/// </summary>
		public IncludeFileInstruction IncludeFileInstruction { get { return _includeFileInstruction; } }

		/// <summary>
		/// The output delivery configuration.
		/// </summary>
		public DeliveryDefinition OutputConfiguration { get { return _outputConfiguration; } }

		/// <summary>
		/// Whether the output configuration is inherited from the report definition output scheme.
		/// </summary>
		public bool IsDeliveryDefinitionInherited { get { return _isInheritedDeliveryDef; } }

		/// <summary>
		/// The execution sequence field which is used to ensure consistency on stable-sorts.
		/// </summary>
		public int ExecutionSequence { get { return _executionSequence; } }

		#endregion
		#region Constructors...

		/// <summary>
		/// Creates the output stream.
		/// </summary>
		/// <param name="instruction">The report instruction.</param>
		/// <param name="sequence">The execution sequence.</param>
		/// <param name="outputConfig">The output configuration to use.</param>
		/// <param name="variableFields">The variable bolts to resolve from the field data.</param>
		/// <param name="isInheritedDeliveryDef">
		/// Indicates if the devdef used to make up this instance is an inherited definition from the report definition output scheme.
		/// This is determined by the origin at the time of execution.
		/// </param>
		/// <param name="processedPages">The processed page.</param>
		public OutputStream(ReportInstruction instruction, int sequence, DeliveryDefinition outputConfig, BusinessEntities.Output.DeliveryFieldSet variableFields,
			bool isInheritedDeliveryDef, Pages processedPages) : this(instruction, sequence, outputConfig, variableFields, isInheritedDeliveryDef)
		{
			// The capacity leaves room for the first set plus imported sets. Null pages give an
			// empty list and a count of 0.
			_processedPages = new List<Pages>(4);
			if (processedPages != null)
			{
				_processedPages.Add(processedPages);
				_totalPageCount = processedPages.Count;
			}
			else
			{
				_totalPageCount = 0;
			}
		}

		/// <summary>
		/// Creates the output stream.
		/// </summary>
		/// <param name="instruction">The report instruction.</param>
		/// <param name="sequence">The execution sequence.</param>
		/// <param name="outputConfig">The output configuration to use.</param>
		/// <param name="variableFields">The variable bolts to resolve from the field data.</param>
		/// <param name="isInheritedDeliveryDef">
		/// Indicates if the devdef used to make up this instance is an inherited definition from the report definition output scheme.
		/// This is determined by the origin at the time of execution.
		/// </param>
		/// <param name="tempFileName">The path of the relevant output.</param>
		/// <param name="fakePreviewPages">The list of pages.</param>
		public OutputStream(ReportInstruction instruction, int sequence, DeliveryDefinition outputConfig, BusinessEntities.Output.DeliveryFieldSet variableFields,
			bool isInheritedDeliveryDef, string tempFileName, Pages fakePreviewPages) : this(instruction, sequence, outputConfig, variableFields, isInheritedDeliveryDef)
		{
			_processedOutputFileName = tempFileName;

			// note: difference with other constructor is that fakePreviewPages is a workaround,
			// meaning that we're not going to count on the pages on the second page set
			// because those are made up to be used by some deliveries that need a set
			// of pages, but they're NOT the generated output

			this._processedPages = new List<Pages>(1);
			// The fake pages are added even when null, so the list can hold a null entry. The
			// count is then 0.
			this._processedPages.Add(fakePreviewPages);
			this._totalPageCount = (fakePreviewPages != null ? fakePreviewPages.Count : 0);
		}

		/// <summary>
		/// Creates the output stream.
		/// </summary>
		/// <param name="instruction">The include file instruction.</param>
		/// <param name="sequence">The execution sequence.</param>
		/// <param name="outputConfig">The output configuration to use.</param>
		/// <param name="variableFields">The variable bolts to resolve from the field data.</param>
		/// <param name="isInheritedDeliveryDef">
		/// Indicates if the devdef used to make up this instance is an inherited definition from the report definition output scheme.
		/// This is determined by the origin at the time of execution.
		/// </param>
		public OutputStream(IncludeFileInstruction instruction, int sequence, DeliveryDefinition outputConfig,
			BusinessEntities.Output.DeliveryFieldSet variableFields, bool isInheritedDeliveryDef)
		{
			_includeFileInstruction = instruction;
			_outputConfiguration = outputConfig;
			_unresolvedFields = variableFields;
			_executionSequence = sequence;
			_isInheritedDeliveryDef = isInheritedDeliveryDef;
			// An include-file stream has no report instruction, so Instruction stays null. The
			// report constructors likewise leave IncludeFileInstruction null.
			_processedPages = new List<Pages>(1);
			_totalPageCount = 0;
		}

		/// <summary>
		/// Creates the output stream.
		/// </summary>
		/// <param name="instruction">The report instruction.</param>
		/// <param name="sequence">The execution sequence.</param>
		/// <param name="outputConfig">The output configuration to use.</param>
		/// <param name="variableFields">The variable bolts to resolve from the field data.</param>
		/// <param name="isInheritedDeliveryDef">
		/// Indicates if the devdef used to make up this instance is an inherited definition from the report definition output scheme.
		/// This is determined by the origin at the time of execution.
		/// </param>
		private OutputStream(ReportInstruction instruction, int sequence, DeliveryDefinition outputConfig, 
			BusinessEntities.Output.DeliveryFieldSet variableFields, bool isInheritedDeliveryDef)
		{
			// This constructor leaves _processedPages null. Each public report constructor chains
			// here and then creates the list.
			_instruction = instruction;
			_outputConfiguration = outputConfig;
			_unresolvedFields = variableFields;
			_executionSequence = sequence;
			_isInheritedDeliveryDef = isInheritedDeliveryDef;
			_totalPageCount = 0;
		}

		#endregion
		#region Public Methods...

		/// <summary>
		/// Add set of imported pages to the output stream.
		/// </summary>
		/// <param name="importedPages">The pages that need to be added</param>
		public void AddImportedPages(Pages importedPages)
		{
			if (importedPages == null)
				throw new ArgumentNullException("importedPages");
			// If there is no page list, the imported pages are dropped and HasImportedPages stays
			// false.
			if (_processedPages != null)
			{
				_processedPages.Add(importedPages);
				_hasImportedPages = true;
				_totalPageCount += importedPages.PageCount;
			}
		}

		/// <summary>
		/// Updates the page numbering among all pages collected
		/// of the incoming report instruction.
		/// This method can be used to recalculate and re-apply
		/// the page numbering of all the collected report instructions
		/// that are being passed to a set of deliveries.
		/// Bear in mind that page numbers will be unconditionally overwritten,
		/// so this method should not be called after any page number bolt has been applied.
		/// </summary>		
		public int FixupPageNumbers(int startPageNumber, int totalPageCount, bool raiseChangedEvent)
		{
			// Numbering runs across all page sets in list order, and the value returned by
			// Pages.FixupPageNumbers is passed back.
			return Pages.FixupPageNumbers(_processedPages, startPageNumber, totalPageCount, raiseChangedEvent);
		}

		#endregion
	}
}
