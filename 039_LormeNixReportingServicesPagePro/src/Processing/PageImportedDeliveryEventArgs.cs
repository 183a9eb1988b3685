/*
 * Event data for one page brought in from an included file, built from an IncludeFileInstruction
 * together with the imported page, the page count and a last-page flag. The constructor copies the
 * file id and both data selections out of the instruction instead of keeping the instruction, and
 * passes each selection through GetSafeContextSelection.
 */
using System;
using System.Collections.Generic;

using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    public class PageImportedDeliveryEventArgs : BaseDeliveryEventArgs
    {
        /// <summary>
        /// Supplied by the caller rather than read from the instruction.
        /// </summary>
        private Guid _impliedOutputReportId;
        private Guid _importedFileId;
        private Page _importedPage;
        private int _importedPageCount;
        private bool _isLastPage;
        private IList<DataContextPart> _contextSelection;
        private IList<DataContextPart> _originalContextSelection;

        public Guid ImpliedOutputReportId
        {
            get { return _impliedOutputReportId; }
        }

        public Guid ImportedFileId
        {
            get { return _importedFileId; }
        }

        public Page ImportedPage
        {
            get { return _importedPage; }
        }

        public int ImportedPageCount
        {
            get { return _importedPageCount; }
        }

        public bool IsLastPage
        {
            get { return _isLastPage; }
        }

        public IList<DataContextPart> ContextSelection
        {
            get { return _contextSelection; }
        }

        public IList<DataContextPart> OriginalContextSelection
        {
            get { return _originalContextSelection; }
        }

        /// <summary>
        /// The instruction is read at once, so it must not be null; the page, its count and the
        /// last-page flag come straight from the caller.
        /// </summary>
        public PageImportedDeliveryEventArgs(DeliveryState state, Guid jobId, Guid schemeId, Guid impliedOutputReportId, IncludeFileInstruction instruction, Page importedPage, int importedPageCount, bool isLastPage)
            : base(state, jobId, schemeId)
        {
            _impliedOutputReportId = impliedOutputReportId;
            _importedFileId = instruction.IncludeFileId;
            _importedPage = importedPage;
            _importedPageCount = importedPageCount;
            _isLastPage = isLastPage;
            // The current and the original user data selection are kept as two separate lists,
            // each passed through the same helper.
            _contextSelection = BaseDeliveryEventArgs.GetSafeContextSelection(instruction.CurrentDataSelection);
            _originalContextSelection = BaseDeliveryEventArgs.GetSafeContextSelection(instruction.OriginalUserDataSelection);
        }
    }
}
