using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.Projects.UI.Converters
{
    /// <summary>
    /// Used when changing a Structure's Supplier Group's Supplier to update the Wholesaler TextBox
    /// </summary>
    public class SupplierGroupSupplierNameConverter : OneWayToTargetMultiValueConverter
    {

		/// <summary>
		/// Converts a value. 
		/// </summary>
		/// <param name="values">The values that are produced by the binding target.</param>
		/// <param name="targetType">The targetType.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns></returns>
		public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Two values are expected: the supplier group, then the supplier id/name pairs. Any
			// other shape, or a value of the wrong type, shows empty text instead of failing.
			if(values == null || values.Count() != 2)
				return string.Empty;
			
			SupplierGroup supplierGroup = values[0] as SupplierGroup;
			IEnumerable<IdValuePair> supplierIdValuePairs = values[1] as IEnumerable<IdValuePair>;

			if(supplierGroup == null || supplierIdValuePairs == null)
				return string.Empty;

			// The name comes from the first pair whose Id equals the group's SuppliersId. If none
			// matches, the text is empty.
			IdValuePair ivp = supplierIdValuePairs.FirstOrDefault(ws => ws.Id == supplierGroup.SuppliersId);

			if(ivp != null)
			{
				return ivp.Value;
			}
			return string.Empty;
		}

    }
}
