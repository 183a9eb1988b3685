/*
 * Names what something is persisted for, such as the designer, the composer, exports and
 * comparisons.
 */
namespace LormeNix.Reporting.View.Enumerations {
	public enum PersistFor {
		Designer,
		Composer,
		ExportReport,
		ExportBlock,
		Subreport,
		CompareReport,
		CompareBlock,
		PublishReport
	}
}
