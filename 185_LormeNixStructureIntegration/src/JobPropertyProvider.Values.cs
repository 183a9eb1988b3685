using System.ComponentModel;

using LormeNix.DisplayProperties;

namespace LormeNix.Structure.Integration
{
	partial class JobPropertyProvider
	{
		/// <summary>
		/// The value of a settings property in the form its JobProperty's DataType names: a display
		/// type or DecimalQuantity as its float value, a Quantity as its int value, anything else as
		/// the text its type converter shows (null stays null).
		/// </summary>
		private static object GetValue(PropertyDescriptor prop, object component)
		{
			object value = prop.GetValue(component);
			if (value == null)
			{
				return null;
			}

			var displayType = value as DisplayPropertiesTypeBase;
			if (displayType != null)
			{
				return displayType.Value;
			}

			var quantity = value as Quantity;
			if (quantity != null)
			{
				return quantity.Value;
			}

			return prop.Converter != null ? prop.Converter.ConvertToString(value) : value.ToString();
		}
	}
}
