/*
 * Event data for one delivered report page, carrying the page and either a last-page flag or the
 * page items the event concerns.
 */
using System;
using System.Collections.Generic;

using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    public class PageDeliveryEventArgs : ReportDeliveryEventArgs
    {
        /// <summary>
        /// Shared zero-length array used when no items are given; it is fixed size, so handlers
        /// cannot add to it.
        /// </summary>
        private static readonly PageItem[] _noPageItems = new PageItem[0];

        private Page _reportPage;
        private IList<PageItem> _affectedPageItems;
        private bool _isLastPage;

        public Page ReportPage
        {
            get { return _reportPage; }
        }

        public IList<PageItem> AffectedPageItems
        {
            get { return _affectedPageItems; }
        }

        public bool IsLastPage
        {
            get { return _isLastPage; }
        }

        /// <summary>
        /// This form has no affected items and carries the caller's last-page flag.
        /// </summary>
        public PageDeliveryEventArgs(DeliveryState state, Guid jobId, Guid schemeId, ReportInstruction instruction, Report runtimeReport, Page reportPage, bool isLastPage)
            : base(state, jobId, schemeId, instruction, runtimeReport)
        {
            _reportPage = reportPage;
            _affectedPageItems = _noPageItems;
            _isLastPage = isLastPage;
        }

        /// <summary>
        /// This form always reports IsLastPage as false and replaces a null item list with the
        /// shared empty array.
        /// </summary>
        public PageDeliveryEventArgs(DeliveryState state, Guid jobId, Guid schemeId, ReportInstruction instruction, Report runtimeReport, Page reportPage, IList<PageItem> affectedItems) 
            : base(state, jobId, schemeId, instruction, runtimeReport) 
        {
            _reportPage = reportPage;
            _affectedPageItems = affectedItems ?? _noPageItems;
            _isLastPage = false;
        }
    }
}
