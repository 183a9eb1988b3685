namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Where the box gutter's settings stand in the grid: its category among the detail
	/// categories, and its rows in the order the box gutter's settings are declared.
	/// </summary>
	internal static class SortHintConsts
	{
		public const ushort BoxGutterCategorySortHint = 0;
		public const ushort BoxGutterNoOfVerticalsSortHint = 0;
		public const ushort BoxGutterDepthSortHint = 1;
		public const ushort BoxGutterWidthSortHint = 2;
		public const ushort BoxGutterNoOfParapetSortHint = 3;
		public const ushort BoxGutterParapetHeightSortHint = 4;
		public const ushort BoxGutterFillerWebSortHint = 5;
	}

	/// <summary>
	/// Where a customizable detail's rows stand in the grid: its name first.
	/// </summary>
	internal enum DetailSortOrder : ushort
	{
		Name,
	}
}
