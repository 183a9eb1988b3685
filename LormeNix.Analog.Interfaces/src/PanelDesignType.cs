namespace LormeNix.Analogs
{
	/// <summary>
	/// How a panel of the analog is designed; a new panel is undesigned.
	/// </summary>
	public enum PanelDesignType
	{
		UNDESIGNED
	}
}
