namespace LormeNix.Analogs
{
	/// <summary>
	/// How a panel of the analog is designed; a new panel is undesigned.
	/// </summary>
	public enum PanelDesignType
	{
		UNDESIGNED,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		CS_WEB = 1,
		VENEER = 2,
	}
}
