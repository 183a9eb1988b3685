/*
 * A complex-list grid style that also holds a second set of properties to compare against the
 * properties of the base style.
 */
namespace LormeNix.DisplayProperties.GridStyles
{
	public class PropertyGridComparePropertiesStyle : PropertyGridComplexListStyle
	{
		private DisplayPropertiesBase _comparisonProperties;
		public DisplayPropertiesBase ComparisonProperties
		{
			get { return _comparisonProperties; }
			set { _comparisonProperties = value; }
		}

		/// <summary>
		/// compareProps can be replaced later through ComparisonProperties.
		/// </summary>
		public PropertyGridComparePropertiesStyle(string captionText, DisplayPropertiesBase props, string listName, DisplayPropertiesBase compareProps) : base(captionText, props, listName)
		{
			_comparisonProperties = compareProps;
		}
	}
}
