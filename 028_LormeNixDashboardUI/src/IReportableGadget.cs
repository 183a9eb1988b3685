/*
 * Gadgets implementing this expose the ExternalDataContext values used for reporting.
 */
namespace LormeNix.Dashboard.UI
{
    using Reporting.ReportEngine.DataContext;
    using System.Collections.Generic;

    public interface IReportableGadget
    {
        IEnumerable<ExternalDataContext> ReportingContexts { get; }
    }
}
