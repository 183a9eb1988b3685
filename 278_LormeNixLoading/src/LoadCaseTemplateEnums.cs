namespace LormeNix.Loading
{
	/// <summary>
	/// Serial numbers of the floor load case templates, as the template tests read them. No file
	/// gives their numbers: they follow from 1 in the order the floor test lists them, clear of 0
	/// (a user defined case) and of the drag minimum and maximum templates (22, 24, 26, 28).
	/// </summary>
	public enum LoadCaseSerialNum
	{
		FLOORLC = 1,
		FLOORLFRLOADLC,
		FLOORLFRLOADOFFSETLC,
		FLOORLFRLOADDRAGINLC,
		FLOORLFRLOADDRAGOUTLC,
		FLOORDRAGWLC2,
		FLOORDRAGWLC1
	}

	/// <summary>
	/// Columns of a template's factor row (34 factors), in the order the template tests read them;
	/// columns 29 and 30 are read by number.
	/// </summary>
	public enum LoadCaseColumnEnum
	{
		IMLDragIn = 0,
		IMLDragOut,
		BalSnow,
		RoofLive,
		IBCSnow,
		FloorLive,
		WinPresIn,
		WinPresA,
		WinPresB,
		WinPresC,
		WinPresD,
		ClearWindFlowWinPresF,
		ClearWindFlowWinPresG
	}

	/// <summary>
	/// Slots of a template's generic values (LCTemp, 34 slots), in the order the template reads them.
	/// </summary>
	public enum LoadCaseGenericVariables
	{
		MaxMT = 0,
		MaxMC,
		HasIBCSnowOnOverHang
	}
}
