namespace LormeNix.Materials.Common
{
	/// <summary> Enumeration of sheet product types. </summary>
	///
	/// <remarks>
	///  The order of the list is the same as Legacy Truss
	///  and a spreadsheet's Sheet material types list(known as 'gSheetType'). There is no
	///  index testing going on so adding items to the end should not break anything.
	///  Ex: gSheetType.Index.SPEC_BRACINGSHEETINDEX.
	///
	///  The database column is TINYINT and c# byte will make no issues with db conversion.
	///  Must watch that our int parse does not stuff a "string" value.
	/// </remarks>
	public enum SheetProductType
	{
		/// <summary>
		/// Values are positional, from None 0 to InsulatedSheathing 9, and follow the legacy order.
		/// New types are appended after the last one so that stored numbers keep their meaning.
		/// </summary>
		None = 0,
		ComplySheet,
		GypsumBoard,
		OrientedStrandBoard,
		Plywood,
		WaferBoard,       // This is also known as chip-board       
		Chipboard,
		EnhancedOrientedStrandBoard,
        WoodSheathingWithMoistureBarrier,
        InsulatedSheathing
    }
}
