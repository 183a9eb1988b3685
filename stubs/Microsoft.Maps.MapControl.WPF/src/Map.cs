// Stand-in for the Bing Maps WPF control (Microsoft.Maps.MapControl.WPF): the map is a renderer of
// online tiles, so here it is a panel that holds its layers and keeps its view (center and zoom)
// without drawing any tile.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Maps.MapControl.WPF
{
    public class Map : Grid, IDisposable
    {
        public CredentialsProvider CredentialsProvider { get; set; }

        public Location Center { get; set; } = new Location();

        public double ZoomLevel { get; set; } = 1;

        /// <summary>Centers the view on the rectangle.</summary>
        public void SetView(LocationRect boundingRectangle)
        {
            Center = boundingRectangle.Center;
        }

        public void Dispose()
        {
            Children.Clear();
        }
    }

    /// <summary>A layer whose children are placed at map locations.</summary>
    public class MapLayer : Canvas
    {
        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.RegisterAttached("Position", typeof(Location), typeof(MapLayer));

        public static readonly DependencyProperty PositionOffsetProperty =
            DependencyProperty.RegisterAttached("PositionOffset", typeof(Point), typeof(MapLayer));

        public static void SetPosition(DependencyObject element, Location location)
        {
            element.SetValue(PositionProperty, location);
        }

        public static void SetPositionOffset(DependencyObject element, Point offset)
        {
            element.SetValue(PositionOffsetProperty, offset);
        }
    }

    public class MapItemsControl : ItemsControl
    {
    }

    public class Pushpin : ContentControl
    {
        public static readonly DependencyProperty LocationProperty =
            DependencyProperty.Register("Location", typeof(Location), typeof(Pushpin));

        public Location Location
        {
            get { return (Location)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }
    }

    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    /// <summary>The smallest rectangle of latitudes and longitudes that holds the locations.</summary>
    public class LocationRect
    {
        public LocationRect(IList<Location> locations)
        {
            North = locations.Max(x => x.Latitude);
            South = locations.Min(x => x.Latitude);
            East = locations.Max(x => x.Longitude);
            West = locations.Min(x => x.Longitude);
        }

        public double North { get; }

        public double South { get; }

        public double East { get; }

        public double West { get; }

        public Location Center => new Location((North + South) / 2, (East + West) / 2);
    }

    public class Credentials
    {
        public string ApplicationId { get; set; }
    }

    public abstract class CredentialsProvider
    {
        public abstract void GetCredentials(Action<Credentials> callback);
    }

    /// <summary>Credentials of an application key, handed to the callback at once.</summary>
    public class ApplicationIdCredentialsProvider : CredentialsProvider
    {
        public ApplicationIdCredentialsProvider(string applicationId)
        {
            ApplicationId = applicationId;
        }

        public string ApplicationId { get; set; }

        public override void GetCredentials(Action<Credentials> callback)
        {
            callback(new Credentials { ApplicationId = ApplicationId });
        }
    }
}

namespace Microsoft.Maps.MapControl.WPF.Overlays
{
    /// <summary>The message the map shows when it cannot load (its text in a TextBlock).</summary>
    public class LoadingErrorMessage : ContentControl
    {
    }
}
