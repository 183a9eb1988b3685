using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;

namespace LormeNix.Projects.UI.Converters
{
	/// <summary>
	/// Multi value converter of LaborCostScheme and PriceSettingsSelection.
	/// </summary>
	public class LaborCostSchemeSelectionConverter : IMultiValueConverter
	{
		#region IMultiValueConverter

		/// <summary>
		/// Returns the LaborCostScheme for the Selection = Selected only.
		/// </summary>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Expects the scheme first and the selection second; any other count throws.
			if (values.Length != 2)
			{
				throw new ArgumentException("values should have two bindings.");
			}

			// The second value must be a PriceSettingsSelection; null or another type throws on
			// the cast.
			var priceSettingsSelection = (PriceSettingsSelection)values[1];
			if (priceSettingsSelection == PriceSettingsSelection.Selected)
			{
				// The chosen scheme is shown only when the selection is Selected; otherwise the
				// selection value itself is shown in its place.
				return values[0] as LaborCostScheme;
			}

			return priceSettingsSelection;
		}

		/// <summary>
		/// Creates a LaborCostScheme and Selected selection if the input is a LaborCostScheme, or returns the PriceSetingsSelection value.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			var laborCostScheme = value as LaborCostScheme;
			if (laborCostScheme != null)
			{
				return new object[] {laborCostScheme, PriceSettingsSelection.Selected}; 
			}

			// A non-scheme value must be a PriceSettingsSelection; the scheme is cleared to null
			// when a selection option is picked.
			return new object[] {null, (PriceSettingsSelection)value};
		}
		#endregion
	}
}
