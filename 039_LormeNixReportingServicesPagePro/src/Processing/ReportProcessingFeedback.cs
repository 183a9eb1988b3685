/*
 * Carries the outcome of processing a report back to the caller as one object: the report, its
 * pages, the accumulated error text and the maximum error severity passed in. Values are set once
 * in the constructor and only read afterwards through the four properties. None of them is
 * checked, so nulls pass through as given.
 */
using LormeNix.Infrastructure.Entity.Documents;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using LormeNix.Reporting.Utilities.MathHelper;
using System.Printing;

using BusInterfaces = LormeNix.Reporting.BusinessLogic.Interfaces;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    /// <summary>
    /// Transit-holder for Report-processing methods.
    /// </summary>
    public class ReportProcessingFeedback
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rpt"></param>
        /// <param name="pgs"></param>
        public ReportProcessingFeedback(Report rpt, Pages pgs, string accumulatedErrors, int errorMaxSeverity)
        {
            _rpt = rpt;
            _pgs = pgs;
            this._errorMaximumSeverity = errorMaxSeverity;
            this._accumulatedErrors = accumulatedErrors;
        }
        #endregion
        #region Properties

        /// <summary>
        /// These are getters only; nothing in this class changes the stored values after
        /// construction.
        /// </summary>
        public Report ProcessedReport { get { return _rpt; } }
        public Pages ProcessedPages { get { return _pgs; } }
        public string AccumulatedErrors { get { return _accumulatedErrors; } }
        public int ErrorMaximumSeverity { get { return _errorMaximumSeverity; } }
        #endregion
        #region Private Data Members

        private Report _rpt;
        private Pages _pgs;
        private int _errorMaximumSeverity;
        private string _accumulatedErrors;
        #endregion

    }
}
