namespace LormeNix.Reporting.ReportEngine.Constants
{
	/// <summary>
	/// Values shared by the engine and the designer.
	/// </summary>
	public static class GlobalConstants
	{
		/// <summary>
		/// The repeat a new background image starts with: the first member of BackgroundRepeat.
		/// </summary>
		public const string BackGroundRepeatEnumInitialValue = "Repeat";
	}
}
