using System;
using System.Globalization;
using System.Windows;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Projects.UI.Groups;

namespace LormeNix.Projects.UI.Converters
{
    /// <summary>
    /// Hides what a feature suppression setting suppresses: the parameter names the feature (a
    /// FeatureSuppressionTypes value, or its name); the result is Collapsed where the feature is
    /// suppressed at any level for the facility of the bound group screen (the user's and the
    /// company's settings otherwise), else Visible. No parameter, or one naming no feature, shows it.
    /// </summary>
    public class FeatureSuppressionTypeToVisibilityConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            FeatureSuppressionTypes suppressionType;
            if (parameter is FeatureSuppressionTypes type)
            {
                suppressionType = type;
            }
            else if (parameter == null || !Enum.TryParse(parameter.ToString(), out suppressionType))
            {
                return Visibility.Visible;
            }

            Guid? facilityId = (value as GroupViewModel)?.Facility?.Id;
            return new FeatureSuppressionSettingsHelper().GetIsSuppressed(facilityId, suppressionType) ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
