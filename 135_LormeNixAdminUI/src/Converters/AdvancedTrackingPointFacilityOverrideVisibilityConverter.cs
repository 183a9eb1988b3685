/*
 * Shows the facility override part of the view for exactly four business object types: production
 * hold category, production hold reason, production status and sublocation type. Every other type,
 * and any value that is not a BusinessObjectType, including null, gives Collapsed.
 */
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;
using System.Windows;

namespace LormeNix.Admin.UI.Converters
{
    public sealed class AdvancedTrackingPointFacilityOverrideVisibilityConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Collapsed is the default, so supporting another type only needs another case label
            // on the shared Visible branch.
            Visibility visibility = Visibility.Collapsed;
            
            if (value is BusinessObjectType type)
            {
                switch (type)
                {
                    case BusinessObjectType.ProductionHoldCategory:
                    case BusinessObjectType.ProductionHoldReason:
                    case BusinessObjectType.ProductionStatus:
                    case BusinessObjectType.SublocationType:
                        {
                            visibility = Visibility.Visible;
                        }
                        break;
                }
            }
            
            return visibility;
        }
    }
}
