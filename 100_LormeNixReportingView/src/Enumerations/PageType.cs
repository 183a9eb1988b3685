/*
 * Lists page kinds, from unknown and real pages to faked, command-only and no-output ones.
 */
namespace LormeNix.Reporting.View.Enumerations {
	public enum PageType {
		Unknown,
		Real,
		FakedSinglePage,
		FakedMultiplePage,
		ProcessingCommandOnly,
		NoOutput
	}
}
