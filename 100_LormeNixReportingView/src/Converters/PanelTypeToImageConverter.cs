/*
 * Picks the image for a wrap-with-panel command from a layout type's full name, given as a string.
 * The four layout type names are read once into static fields and compared ordinally, so a match
 * must be exact and case-sensitive. A boolean parameter picks the 16 or 32 image, and an unknown
 * name gives null.
 */
namespace LormeNix.Reporting.View.Converters
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;
	using LormeNix.Reporting.DesignerModel.Layout;

	public class PanelTypeToImageConverter : IValueConverter
	{
		/// <summary>
		/// FullName includes the namespace, so a bound value must be the namespace-qualified name,
		/// not the short type name.
		/// </summary>
		private static readonly string _rectangleTypeName = typeof(DesignRectangle).FullName;
		private static readonly string _stackPanelTypeName = typeof(DesignStackPanel).FullName;
		private static readonly string _scalingPanelTypeName = typeof(DesignScalingPanel).FullName;
		private static readonly string _multiColumnPanelTypeName = typeof(DesignMultiColumnPanel).FullName;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			bool use16X16Image;
			// A null parameter or one that does not parse as a boolean falls back to the 32 image.
			if (parameter == null || !bool.TryParse(parameter.ToString(), out use16X16Image))
				use16X16Image = false;
			
			ResourceKey resourceKey = null;
			string typeName = value as string;
			// A non-string value, such as a Type object, leaves the key null and returns null.
			if (typeName != null && !string.IsNullOrEmpty(typeName))
			{
				// Load appropriate item image resource from container type value
				if (string.CompareOrdinal(typeName, _rectangleTypeName) == 0)
					resourceKey = use16X16Image ? ResourceKeys.WrapWithRectangleCommandImage16Key : ResourceKeys.WrapWithRectangleCommandImage32Key;
				else if (string.CompareOrdinal(typeName, _stackPanelTypeName) == 0)
					resourceKey = use16X16Image ? ResourceKeys.WrapWithStackPanelCommandImage16Key : ResourceKeys.WrapWithStackPanelCommandImage32Key;
				else if (string.CompareOrdinal(typeName, _scalingPanelTypeName) == 0)
					resourceKey = use16X16Image ? ResourceKeys.WrapWithScalingPanelCommandImage16Key : ResourceKeys.WrapWithScalingPanelCommandImage32Key;
				else if (string.CompareOrdinal(typeName, _multiColumnPanelTypeName) == 0)
					resourceKey = use16X16Image ? ResourceKeys.WrapWithMultiColumnPanelCommandImage16Key : ResourceKeys.WrapWithMultiColumnPanelCommandImage32Key;
			}

			// FindResource throws when a key is not found, so it is called only for the keys
			// chosen above.
			if (resourceKey == null)
				return null;

			return Application.Current.FindResource(resourceKey);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
