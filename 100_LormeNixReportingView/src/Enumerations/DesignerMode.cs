/*
 * Lists the modes a designer can be in, including design and live preview.
 */
namespace LormeNix.Reporting.View.Enumerations {
	public enum DesignerMode {
		Design,
		LivePreview,
		None,
		Mouse,
		Navigation,
	}
}
