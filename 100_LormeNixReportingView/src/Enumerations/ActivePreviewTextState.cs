/*
 * Lists the states a preview text can be in: normal, changed or error.
 */
namespace LormeNix.Reporting.View.Enumerations {
	public enum ActivePreviewTextState {
		Normal,
		Changed,
		Error
	}
}
