using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.CustomReportItems;

namespace LormeNix.Reporting.CommonCris
{
	/// <summary>
	/// The designer's view of a report item's properties: the values go to and come from a
	/// dictionary keyed by the property names of the item's definition.
	/// </summary>
	public abstract class BaseCriProperties
	{
		/// <summary>
		/// Writes the current values into the dictionary.
		/// </summary>
		public abstract void GetValues(IDictionary<string, object> valuesToUpdate);

		/// <summary>
		/// Takes the values that the dictionary holds.
		/// </summary>
		public abstract void SetValues(IDictionary<string, object> updatedValues);

		/// <summary>
		/// Sets the field from the named value when the dictionary holds it: null clears it, and a
		/// value of another type is converted; one that cannot be converted leaves the field as it is.
		/// </summary>
		protected static void UpdatePropertyValue<T>(IDictionary<string, object> updatedValues, string name, ref T field)
		{
			object value;
			T converted;
			if (!updatedValues.TryGetValue(name, out value))
			{
				return;
			}

			if (value == null)
			{
				field = default(T);
			}
			else if (value is T)
			{
				field = (T)value;
			}
			else if (CustomReportItemHelper.TryGenericConversion(value, out converted))
			{
				field = converted;
			}
		}
	}
}
