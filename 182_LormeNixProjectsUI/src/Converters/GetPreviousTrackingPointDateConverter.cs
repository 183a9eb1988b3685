using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Projects.UI.Converters
{
	/// <summary>
	/// Converter for a new tracking point on its corresponding observation
	/// </summary>
	public class GetPreviousTrackingPointDateConverter : OneWayToTargetMultiValueConverter
	{
		#region OneWayToTargetMultiValueConverter

		/// <summary>
		/// Converts observation id and a dictionary into a new tracking point start date
		/// </summary>
		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Only the observation id is null-checked; a missing or mistyped dictionary in the
			// second slot falls through to UnsetValue rather than throwing.
			if (values.Length == 2 && values[0] != null)
			{
				Guid? observationId = values[0] as Guid?;
				Dictionary<Guid, DateTime?> observationTrackingPoints = values[1] as Dictionary<Guid, DateTime?>;

				if (observationId.HasValue && observationTrackingPoints != null && observationTrackingPoints.ContainsKey((Guid)observationId))
				{
					DateTime? previousTrackingPointDate = observationTrackingPoints[(Guid)observationId];
					// Stored dates are treated as UTC and shown in local time; a known observation
					// with no previous date yields null, not UnsetValue.
					return previousTrackingPointDate.HasValue ? (DateTime?)previousTrackingPointDate.Value.ToLocalTime() : null;
				}
			}
			// UnsetValue lets the binding fall back to its FallbackValue when the observation is
			// unknown.
			return DependencyProperty.UnsetValue;
		}

		#endregion
	}
}
