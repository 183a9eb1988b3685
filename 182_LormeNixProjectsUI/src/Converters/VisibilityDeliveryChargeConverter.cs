/*
 * Decides whether delivery-charge fields are shown. They are shown only when delivery costing is
 * not suppressed at contracting level, both charge flags are present and false, and an optional
 * third visibility is Visible.
 */
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Windows;

namespace LormeNix.Projects.UI.Converters
{
	public class VisibilityDeliveryChargeConverter : OneWayToTargetMultiValueConverter
	{
		public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// true means the fields are hidden. It stays true for null input, suppressed costing,
			// or charge values of the wrong type.
			var visibilityType = true;

			if (values != null)
			{
				FeatureSuppressionSettingsHelper fHelper = new FeatureSuppressionSettingsHelper();
				// The suppression setting is read anew on every conversion.
				bool isSuppressed = fHelper.GetIsSuppressed(null, FeatureSuppressionTypes.DeliveryCosting, FeatureSuppressionLevel.Contracting);
				if (!isSuppressed)
				{
					var haveRigsCharge = values[0] as bool?;
					var haveBackCharge = values[1] as DeliveryCostMethod?;

					if (haveRigsCharge.HasValue && haveBackCharge.HasValue)
					{
						// Either a rigs charge or the back-charge delivery method hides the
						// fields.
						visibilityType = haveRigsCharge.Value || haveBackCharge.Value == DeliveryCostMethod.BackCharge;
					}
					if (values.Length == 3 && values[2] != null)
					{
						// The third value only ever adds another reason to hide. It hides the
						// fields when that value is anything other than Visible.
						visibilityType = visibilityType || (Visibility)values[2] != Visibility.Visible;
					}
				}
			}

			// The flag is inverted: true gives Collapsed.
			return visibilityType ? Visibility.Collapsed : Visibility.Visible;
		}
	}
}
