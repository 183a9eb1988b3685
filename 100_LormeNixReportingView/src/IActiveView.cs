namespace LormeNix.Reporting.View {
	/// <summary>
	/// Keep a reference to active view model object
	/// </summary>
	public interface IActiveView {
		/// <summary>
		/// Holds the view model of the active view as an untyped object.
		/// </summary>
		object ActiveViewModel { get; set; }
	}
}
