/*
 * Names the targets a view request can pick, from Nothing through scheme, report and preview views
 * to OpenProcessWindow.
 */
namespace LormeNix.Reporting.View.Enumerations {
	public enum ViewWhat {
		Nothing,
		SchemeDetail,
		SchemeSummary,
		ReportDetail,
		Submit,
		Preview,
		PreviewSummary,
		PreviewScheme,
		PreviewReport,
		Report,
		ScanForIssues,
		ViewPreview,
		SelectedReports,
		Both,
		SummaryView,
		OpenProcessWindow,
	}
}
