/*
 * Builds a one-line label for a servicing period from its attribute list. It takes the first
 * attribute for each of four metadata properties in a fixed order and skips any that are absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.Common.BusinessEntities;
using System.Linq;

namespace LormeNix.Scheduling.UI.Converters
{
	public class ServicingPeriodAttributesInfoToDisplayConverter : OneWayToTargetValueConverter
	{
		/// <summary>
		/// Convert a value to a target value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetType">The type of the target.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>The converted value.</returns>
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
            var returnValue = string.Empty;
			// Input that is not an IList of SchedulingAttributesInfo yields an empty string rather
			// than null.
			IList<SchedulingAttributesInfo> attributes = value as IList<SchedulingAttributesInfo>;

			if (attributes != null)
			{
				var servicingDateType = attributes.FirstOrDefault(ai => ai.MetaDataPropertyID == Metadata.ServicingPeriodBusinessPropertyType);
				if (null != servicingDateType)
				{
					// Type and name are joined as "Type: Name". Unit size and work station follow,
					// each after five spaces and labelled with the attribute's own Name. Example:
					// type Oil, name Change, and a unit size named Hours with value 4 give "Oil:
					// Change     Hours: 4".
					returnValue += servicingDateType.Value + ": ";
				}

				var servicingDateName = attributes.FirstOrDefault(ai => ai.MetaDataPropertyID == Metadata.ServicingPeriodBusinessPropertyName);
				if (null != servicingDateName)
				{
					returnValue += servicingDateName.Value;
				}

				var servicingDateUnitSize = attributes.FirstOrDefault(ai => ai.MetaDataPropertyID == Metadata.ServicingPeriodBusinessPropertyUnitSize);
				if (null != servicingDateUnitSize)
				{
                    returnValue += "     " + servicingDateUnitSize.Name + ": " + servicingDateUnitSize.Value;
				}

				var servicingDateWorkStation = attributes.FirstOrDefault(ai => ai.MetaDataPropertyID == Metadata.ServicingPeriodBusinessPropertyWorkStationName);
				if (null != servicingDateWorkStation)
				{
                    returnValue += "     " + servicingDateWorkStation.Name + ": " + servicingDateWorkStation.Value;
				}

			}

            return returnValue;
		}
	}
}
