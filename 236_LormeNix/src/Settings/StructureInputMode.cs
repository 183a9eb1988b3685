namespace LormeNix.Settings
{
	/// <summary>
	/// The input modes of the structure program's editors, each registered once as its own mode
	/// (written from part 190's callers; no part declares them).
	/// </summary>
	public static class StructureInputMode
	{
		private static readonly InputMode rakeElevation = InputMode.RegisterNewInputMode();
		private static readonly InputMode releaseGrouping = InputMode.RegisterNewInputMode();
		private static readonly InputMode plateEditor = InputMode.RegisterNewInputMode();
		private static readonly InputMode panelStacking = InputMode.RegisterNewInputMode();

		/// <summary>
		/// Input in a rake elevation.
		/// </summary>
		public static InputMode RakeElevation
		{
			get { return rakeElevation; }
		}

		/// <summary>
		/// Input while release groups are edited.
		/// </summary>
		public static InputMode ReleaseGrouping
		{
			get { return releaseGrouping; }
		}

		/// <summary>
		/// Input in the plate editor.
		/// </summary>
		public static InputMode PlateEditor
		{
			get { return plateEditor; }
		}

		/// <summary>
		/// Input while panels are stacked into bundles.
		/// </summary>
		public static InputMode Panel_Stacking
		{
			get { return panelStacking; }
		}
	}
}
