namespace Daldaren.LocalizedStrings
{
	/// <summary>
	/// Keys of the suite's screen texts for column headers, categories and the tiled layout: the
	/// keys that the code names, one per text.
	/// </summary>
	public enum UIStrings
	{
		CategoryGeneral,
		CategoryRoofFraming,
		CategorySchemes,
		ColHeaderBeamScheme,
		ColHeaderInputPlaneMethod,
		ColHeaderInputPlaneMethodToolTip,
		ColHeaderJoistScheme,
		ColHeaderMaterial,
		ColHeaderReleaseGroupLabel,
		ColHeaderScheme,
		ColHeaderSchemes,
		ColHeaderSchemesToolTip,
		ColHeaderSetNumber,
		ColLabelExactLength,
		ColheaderPly,
		ColheaderRoundedLength,
		DescRoofFramingTypeScheme,
		TiledLayoutJustify,
		TiledLayoutJustifyDescription,
		TiledLayoutMaterial,
		TiledLayoutMaterialDescription,
		TiledLayoutPattern,
		TiledLayoutPatternDescription,
	}

	public partial class Strings
	{
		/// <summary>
		/// The text of a screen text key, from the registered string providers.
		/// </summary>
		public static string Text(UIStrings id)
		{
			return LormeNix.Infrastructure.Resources.Strings.Strings.Text(id);
		}
	}
}
