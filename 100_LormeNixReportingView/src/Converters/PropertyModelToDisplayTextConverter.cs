/*
 * Shows a property model as the name of its matching standard value when one exists, and otherwise
 * as its raw value.
 */
namespace LormeNix.Reporting.View.Converters
{
	using System;
	using System.Globalization;
	using System.Windows.Data;
	using ActiproSoftware.Windows.Controls.Grids.PropertyData;
	using LormeNix.Reporting.DesignerModel.Layout;
	using LormeNix.Reporting.Resources;
	using LormeNix.Reporting.SystemHelper;

	/// <summary>
	/// This value converter is used to convert a value from a PropertyModel to display text (for report style properties)
	/// </summary>
	public class PropertyModelToDisplayTextConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var model = value as CachedPropertyModelBase;
			if (model != null)
			{
				// The named-style property is matched by its localized resource name, so its
				// standard values are searched even when the model reports none.
				if (model.HasStandardValues || model.Name == ReportingResourceHelper.GetResourceString("DesignerModel_PropertyName_NamedStyle"))
				{
					foreach (var standardValue in model.StandardValues)
					{
						var nameValue = standardValue as NamedSelectFromValue;
						if (nameValue != null)
						{
							// Two nulls count as a match; otherwise Equals on the standard value
							// decides, and the first matching entry wins.
							if ((nameValue.Value == null && model.Value == null) || (nameValue.Value != null && model.Value != null && nameValue.Value.Equals(model.Value)))
								return nameValue.Name;
						}
					}
				}
				// With no match the value is returned as it is, not turned into a string.
				return model.Value;
			}

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
