using System;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Shared.Reports;

// The reporting mirror's contracts, which no part declares: written from part 172's panel reports
// launcher (PanelReportsExporter), with only the members it holds and reads. Beside the other
// mirror contracts and IJobPortalEx, which the launcher reads its display configuration from.
namespace Daldaren.Interfaces
{
    /// <summary>
    /// A mirror that launches the reporting engine: the reports and schemes it offers, the name of
    /// one of them by its id, and whether its viewer is open.
    /// </summary>
    public interface IReportingRenreRio : IRenreRio
    {
        /// <summary>The output schemes, then the report definitions, that the mirror offers.</summary>
        IEnumerable<ReportItem> ReportItems { get; }

        /// <summary>The name of the scheme or report with that id; empty when there is none.</summary>
        string GetReportName(Guid reportID);

        /// <summary>Whether the mirror's report viewer is open.</summary>
        bool ReportDialogOpen { get; }
    }
}

namespace Daldaren.Shared.Reports
{
    /// <summary>
    /// A scheme or report definition that a reporting mirror offers, with its category and the
    /// places of both in the mirror's lists.
    /// </summary>
    public class ReportItem
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        /// <summary>Whether the item is a scheme or a report definition.</summary>
        public ReportResourceType Type { get; set; }

        public Image Image { get; set; }

        /// <summary>The key of the item's first data provider; null when it has none.</summary>
        public string PrimaryDataProivder { get; set; }

        /// <summary>The keys of the item's other data providers; null when it has none.</summary>
        public List<string> SecondaryDataProviders { get; set; }

        public Guid CategoryID { get; set; }

        public string Category { get; set; }

        public Image CategoryImage { get; set; }

        /// <summary>The category's place in its list, from 0.</summary>
        public int CategoryOrder { get; set; }

        /// <summary>The item's place in its category, from 0.</summary>
        public int ItemOrder { get; set; }
    }

    /// <summary>
    /// How the program asks the reporting mirror to open: a test run of one named scheme or report,
    /// or the viewer with its own command line (used once, then cleared by the mirror).
    /// </summary>
    public class ReportDisplayConfiguration
    {
        /// <summary>Whether the run tests the scheme or report named by ResourceName.</summary>
        public bool TestReport { get; set; }

        /// <summary>The scheme or report that a test run runs.</summary>
        public string ResourceName { get; set; }

        /// <summary>Whether the viewer is opened with LormenixReportViewerParams.</summary>
        public bool UseCustomConfiguration { get; set; }

        /// <summary>The viewer's command line ("-cs" manages schemes, "-po" opens process output).</summary>
        public string[] LormenixReportViewerParams { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial interface IJobPortalEx
    {
        /// <summary>
        /// How the reporting mirror (part 172) is to open on this job: a test run or a viewer
        /// command line. The mirror clears UseCustomConfiguration after using it.
        /// </summary>
        Daldaren.Shared.Reports.ReportDisplayConfiguration ReportDisplayConfig { get; }
    }
}
