using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataCollation;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    /// <summary>
    /// Represents a <see cref="PackagedDeliveryTarget"/>, an optional date context, and pages for printing and file writing methods.
    /// </summary>
    public sealed class PackagedOutputStream :IOutputStream<PackagedOutputStream, PackagedDeliveryTarget>
    {
        private readonly ReportInstruction         _instruction;
        private readonly int                       _executionSequence;
        private          bool                      _hasImportedPages;
        private readonly PackagedDeliveryTarget?     _deliveryTarget;
        private          Constants.DeliveryFieldSet _unresolvedFields;
        private readonly bool                      _isInheritedDeliveryTarget;
        private readonly List<Pages>               _processedPages;
        private          string?                   _processedOutputFileName;
        private          int                       _totalPageCount;

        /// <summary>
        /// Initializes a new instance of the PackagedOutputStream class.
        /// </summary>
        /// <param name="instruction">Instruction that generated these pages.</param>
        /// <param name="executionSequence">Execution sequence for document ordering.</param>
        /// <param name="deliveryTarget">Physical target file location for the pages.</param>
        /// <param name="unresolvedFields">Unresolved fields in <see cref="PackagedDeliveryTarget"/>,
        /// e.g. Scheme in a <see cref="PackagedDeliveryTarget"/>.</param>
        /// <param name="isInheritedDeliveryTarget">True if <paramref name="deliveryTarget"/> was the job level delivery target.</param>
        /// <param name="processedPages">A Pages object to be processed.</param>
        internal PackagedOutputStream(
            ReportInstruction instruction,
            int executionSequence,
            PackagedDeliveryTarget deliveryTarget,
            Constants.DeliveryFieldSet unresolvedFields,
            bool isInheritedDeliveryTarget,
            Pages processedPages)
            : this(instruction, executionSequence, deliveryTarget, unresolvedFields, isInheritedDeliveryTarget)
        {
            // The page list is always created here, even when processedPages is null, so
            // HasProcessedPages is true for every stream built by this constructor.
            _processedPages = new List<Pages>(4);
            if (processedPages != null)
            {
                _processedPages.Add(processedPages);
                // The starting total comes from Count on the first page set, while later imports
                // add PageCount.
                _totalPageCount = processedPages.Count;
            }
        }

        /// <summary>
        /// Initializes a new instance of the PackagedOutputStream class.
        /// </summary>
        /// <param name="instruction">Instruction that generated these pages.</param>
        /// <param name="executionSequence">Execution sequence for document ordering.</param>
        /// <param name="deliveryTarget">Physical target file location for the pages.</param>
        /// <param name="unresolvedFields">Unresolved fields in <see cref="PackagedDeliveryTarget"/>,
        /// e.g. Scheme in a <see cref="PackagedDeliveryTarget"/>.</param>
        /// <param name="isInheritedDeliveryTarget">True if <paramref name="deliveryTarget"/> was the job level delivery target.</param>
        /// <param name="tempFileName">Name of the .rdi file into which the Pages object was serialized.</param>
        internal PackagedOutputStream(
            ReportInstruction instruction,
            int executionSequence,
            PackagedDeliveryTarget deliveryTarget,
            Constants.DeliveryFieldSet unresolvedFields,
            bool isInheritedDeliveryTarget,
            string tempFileName)
            : this(instruction, executionSequence, deliveryTarget, unresolvedFields, isInheritedDeliveryTarget)
        {
            // This path never creates the page list, so HasProcessedPages stays false,
            // AddImportedPages does nothing and TotalPageCount stays zero.
            _processedOutputFileName = tempFileName;
        }

        /// <summary>
        /// Shared by both public constructors, which then choose between an in-memory page list and
        /// a serialized file name.
        /// </summary>
        private PackagedOutputStream(
            ReportInstruction instruction,
            int executionSequence,
            PackagedDeliveryTarget deliveryTarget,
            Constants.DeliveryFieldSet unresolvedFields,
            bool isInheritedDeliveryTarget)
        {
            _instruction               = instruction;
            _executionSequence         = executionSequence;
            _deliveryTarget            = deliveryTarget;
            _unresolvedFields          = unresolvedFields;
            _isInheritedDeliveryTarget = isInheritedDeliveryTarget;
            _totalPageCount = 0;
        }

        /// <inheritdoc />
        public Constants.DeliveryFieldSet UnresolvedFields
        {
            get { return _unresolvedFields; }
            set { _unresolvedFields = value; }
        }

        /// <summary>
        /// If true, <see cref="ProcessedPageSets"/> contains the Pages objects ready for storage in temp files.
        /// </summary>
        public bool HasProcessedPages =>  _processedPages != null;

        /// <summary>
        /// True if any of <see cref="ProcessedPageSets"/> are imported pages from a PDF.
        /// </summary>
        public bool HasImportedPages => _hasImportedPages;

        /// <summary>
        /// Gets the total number of pages to be output in this stream.
        /// </summary>
        public int TotalPageCount => _totalPageCount;

        /// <summary>
        /// Gets the Pages objects ready for storage in temp files.
        /// </summary>
        public List<Pages>? ProcessedPageSets => _processedPages;

        /// <summary>
        /// Gets the name of the .rdi file to which the <see cref="ProcessedPageSets"/> have been serialized. 
        /// </summary>
        public string? ProcessedOutputFileName
        {
            get { return _processedOutputFileName; }
            set { _processedOutputFileName = value; }
        }

        /// <inheritdoc />
        public ReportInstruction? Instruction
        {
            get { return _instruction; }
        }

        /// <inheritdoc />
        public IncludeFileInstruction? IncludeFileInstruction => null;

        /// <inheritdoc />
        public PackagedDeliveryTarget OutputConfiguration
        {
            get { return _deliveryTarget; }
        }

        /// <inheritdoc />
        public bool IsDeliveryDefinitionInherited
        {
            get { return _isInheritedDeliveryTarget; }
        }

        /// <inheritdoc />
        public int ExecutionSequence
        {
            get { return _executionSequence; }
        }

        /// <inheritdoc />
        public List<PackagedOutputStream>? AttachedStreams
        {
            // A packaged stream carries no attached streams: reads return null and writes are
            // discarded.
            get => null;
            set { }
        }

        /// <inheritdoc />
        public List<string>? AdditionalAttachments
        {
            get => null;
            set { }
        }

        /// <summary>
        /// Add imported pages, e.g. from a PDF file, to this stream.
        /// </summary>
        /// <param name="importedPages">Pages to append to this stream.</param>
        public void AddImportedPages(Pages importedPages)
        {
            if (importedPages == null)
            {
                throw new ArgumentNullException(nameof(importedPages));
            }

            // Imported pages are kept only when the stream holds its pages in memory; a stream
            // backed by a temp file ignores them without raising an error.
            if (_processedPages != null)
            {
                _processedPages.Add(importedPages);
                _hasImportedPages = true;
                // Adding to the running total keeps TotalPageCount correct for later renumbering
                // without counting the page sets again.
                _totalPageCount += importedPages.PageCount;
            }
        }

        /// <inheritdoc />
        public int FixupPageNumbers(int startPageNumber, int totalPageCount, bool raiseChangedEvent)
        {
            // Numbering is delegated over every page set in order, imported ones included.
            return Pages.FixupPageNumbers(_processedPages, startPageNumber, totalPageCount, raiseChangedEvent);
        }
    }
}
