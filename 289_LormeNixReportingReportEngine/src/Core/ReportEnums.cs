/*
 * Enumerations for report formatting, charts, data output and expressions. Every enum here sets
 * its first member to 0, so an unset field takes that member, such as None, Column or LTR. Members
 * without an explicit value count up by one from the member before them, and several enums carry
 * an Inherited member.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
	public enum AxisTickMarksEnum
	{
		None = 0,
		Inside,
		Outside,
		Cross
	}

	public enum BackgroundGradientTypeEnum
	{
		None = 0,
		LeftRight,
		TopBottom,
		Center,
		DiagonalLeft,
		DiagonalRight,
		HorizontalCenter,
		VerticalCenter,
		Inherited
	}

	public enum BackgroundRepeat
	{
		Repeat = 0,
		NoRepeat,
		RepeatX,
		RepeatY,
		Inherited
	}

	public enum BorderStyleEnum
	{
		None = 0,
		Dotted,
		Dashed,
		Solid,
		Double,
		Groove,
		Ridge,
		Inset,
		WindowInset,
		Outset,
		/// <summary>
		/// Inherited is 10 and PageDivider is 11; adding a member before either would renumber it.
		/// </summary>
		Inherited,
		/// <summary>
		/// A border that only marks a page division in the designer; it takes no room.
		/// </summary>
		PageDivider
	}

	public enum CalendarEnum
	{
		Gregorian = 0,
		GregorianArabic,
		GregorianMiddleEastFrench,
		GregorianTransliteratedEnglish,
		GregorianTransliteratedFrench,
		GregorianUSEnglish,
		Hebrew,
		Hijri,
		Japanese,
		Korea,
		Taiwan,
		ThaiBuddhist,
		Inherited
	}

	public enum ChartElementOutputEnum
	{
		Output = 0,
		NoOutput
	}

	internal enum ChartMarkerEnum
	{
		Circle = 0,
		Square,
		Triangle,
		Plus,
		X,
		Diamond,
		/// <summary>
		/// Count has the value 6; None, Bubble and Line follow it as 7, 8 and 9.
		/// </summary>
		Count,
		None,
		Bubble,
		Line
	}

	internal enum ChartPaletteEnum
	{
		Default = 0,
		LegacyEarthTones,
		LegacyExcel,
		LegacyGrayScale,
		LegacyLight,
		LegacyPastel,
		LegacySemiTransparent,
		/// <summary>
		/// Custom sits at 7, between the Legacy and Data palettes.
		/// </summary>
		Custom,
		DataBright,
		DataGrayScale,
		DataExcel,
		DataLight,
		DataPastel,
		DataEarthTones,
		DataSemiTransparent,
		DataBerry,
		DataChocolate,
		DataFire,
		DataSeaGreen,
		DataBrightPastel
	}

	internal enum ChartSubTypeEnum
	{
		Plain = 0,
		Stacked,
		PercentStacked,
		Smooth,
		Exploded,
		Line,
		SmoothLine,
		HighLowClose,
		OpenHighLowClose,
		Candlestick
	}

	public enum ChartTypeEnum
	{
		Column = 0,
		Bar,
		Line,
		Pie,
		Scatter,
		Bubble,
		Area,
		Doughnut,
		Stock,
		Map,
		/// <summary>
		/// Unknown is not 0, so an unset chart type defaults to Column.
		/// </summary>
		Unknown,
		/// <summary>
		/// Unknown is 10, so StackedColumn, Pyramid and Radar take 11, 12 and 13.
		/// </summary>
		StackedColumn,
		Pyramid,
		Radar
	}

	public enum CollectionMethodType
	{
		Value = 0,
		Contains,
		BinarySearch,
		Count,
		IndexOf,
		LastIndexOf,
		Index
	}

	public enum ConfigurationDataType
	{
		Boolean = 0,
		DateTime,
		Decimal,
		Int32,
		Int64,
		Double,
		String,
		Color,
		Length,
		Font,
		RSize
	}

	public enum CornerStyle
	{
		Regular = 0,
		Filleted,
		Chamfered,
		Scalloped,
		None
	}

	public enum DataElementOutputEnum
	{
		Output = 0,
		NoOutput,
		ContentsOnly,
		Auto
	}

	public enum DataElementStyleEnum
	{
		Auto = 0,
		AttributeNormal,
		ElementNormal,
		ElementValue
	}

	public enum DataInstanceElementOutputEnum
	{
		Output = 0,
		NoOutput
	}

	public enum DataLabelPositionEnum
	{
		Auto = 0,
		Top,
		TopLeft,
		TopRight,
		Left,
		Center,
		Right,
		BottomRight,
		Bottom,
		BottomLeft,
		Outside
	}

	public enum DataSetReferenceSortOrder
	{
		Default = 0,
		Ascending,
		Descending
	}

	public enum DirectionEnum
	{
		LTR = 0,
		RTL,
		Inherited
	}

	internal enum ExpressionType
	{
		Variant = 0,
		String,
		Integer,
		Boolean,
		Color,
		ReportUnit,
		URL,
		Enum,
		Language,
		Double,
		/// <summary>
		/// Date is 10; new members placed after it keep the earlier values unchanged.
		/// </summary>
		Date
	}
}
