namespace LormeNix.Analogs
{
	/// <summary>
	/// How a panel of the analog is loaded; a new panel is partially loaded.
	/// </summary>
	public enum PanelLoadingType
	{
		PARTIAL
	}
}
