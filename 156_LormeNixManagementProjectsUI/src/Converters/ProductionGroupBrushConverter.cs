using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;

namespace LormeNix.Management.Projects.UI.Converters
{
    /// <summary>
    /// Converter which takes in a group of tracking points and returns a brush.  
    /// The default brush is Green unless any Tracking point is complete and the
    /// color is yellow for Release to shop or red for at saw.
    /// </summary>
    public sealed class ProductionGroupBrushConverter : IValueConverter
    {
        /// <summary>
        /// Fixed ids of the tracking points that set the colour.
        /// </summary>
        private readonly Guid _releaseToShopTrackingPoint = new Guid("190373A9-38EB-4DAD-9DAB-89DA3D5B47F8");
        private readonly Guid _atSawTrackingPoint = new Guid("628E1F68-1137-45A6-AC58-8D3DDD0C97BC");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var trackingPoints = value as EnhancedObservableCollection<TrackingPointModel>;
            // A new brush is made on each call, and green is kept when the value is not the
            // expected collection.
            var brush = new SolidColorBrush(Colors.Green);
            if (trackingPoints != null)
            {
                // SingleOrDefault throws if the collection holds more than one point with the same
                // id.
                if (trackingPoints.SingleOrDefault(t => t.ConfigureTrackingPointId.Equals(_releaseToShopTrackingPoint))?.IsCompleted ?? false)
                {
                    brush.Color = Colors.Yellow;
                }

                // Checked last, so a completed at-saw point turns the brush red even when release
                // to shop is also complete.
                if (trackingPoints.SingleOrDefault(t => t.ConfigureTrackingPointId.Equals(_atSawTrackingPoint))?.IsCompleted ?? false)
                {
                    brush.Color = Colors.Red;
                }
            }
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
