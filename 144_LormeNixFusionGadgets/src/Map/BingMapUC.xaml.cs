/*
 * Shows the rows of a query as pushpins on a WPF map. A change to the query packet, business
 * object context or selection, or the first map load, makes DisplayMapMarkers add aliased job-site
 * and facility columns to the packet, swap its filters for the selected keys while building the
 * XML, run the query and pass the table to GeneratePins through the credentials callback.
 * GeneratePins finds each row's location from stored coordinates or by geocoding its address over
 * the REST Locations service, adds a driving distance to the facility when it can, and merges rows
 * at the same point into one MapMarker. Geocode and distance results sit in static dictionaries
 * shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Maps.MapControl.WPF;
using Microsoft.Maps.MapControl.WPF.Core;
using Microsoft.Maps.MapControl.WPF.Overlays;
using LormeNix.Administration.BusinessManagers.LicenseManager;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.FilterConfiguration.Converters;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.UI;
using LormeNix.Foundation.Utilities.UI;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI.Maps;
using Resource = LormeNix.Fusion.Resources.Resource;

namespace LormeNix.Fusion.Gadgets.Map
{
    /// <summary>
    /// Interaction logic for BingMapUC.xaml
    /// </summary>
    public partial class BingMapUC : UserControl, ICleanupable
    {
        #region Fields

        #region Public Static Fields

        /// <summary>
        /// Each of these three properties re-runs DisplayMapMarkers when it changes, so setting
        /// them one after another can start the query more than once. Calls return early until the
        /// context and packet are both set and the map has loaded.
        /// </summary>
        public static readonly DependencyProperty MapQueryPacketProperty =
            DependencyProperty.Register("MapQueryPacket", typeof(QueryPacket), typeof(BingMapUC),
                new PropertyMetadata(null, (o, e) => ((BingMapUC)o).DisplayMapMarkers()));

        public static readonly DependencyProperty BusinessObjectContextProperty =
            DependencyProperty.Register("BusinessObjectContext", typeof(BusinessObjectMetadata), typeof(BingMapUC),
                new PropertyMetadata(null, (o, e) => ((BingMapUC)o).DisplayMapMarkers()));

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(IEnumerable<EntityKey>), typeof(BingMapUC),
                new PropertyMetadata(null, (o, e) => ((BingMapUC)o).DisplayMapMarkers()));

        #endregion

        #region Private Static Fields

        /// <summary>
        /// Keyed by the joined query-string parameters sent to the Locations service. A null value
        /// records an address that was answered without usable coordinates, and TryGetValue still
        /// finds it, so that address is not geocoded again.
        /// </summary>
        private static readonly Dictionary<string, Location> _geocodedLocations = new();
        /// <summary>
        /// Holds route distances keyed by the waypoint array that GetDistance receives, with NaN
        /// stored for no result.
        /// </summary>
        private static readonly Dictionary<string[], double> _distances = new();

        #endregion

        /// <summary>
        /// Bound as the pin layer's ItemsSource in GeneratePins. Every add, remove or clear raises
        /// CollectionChanged, which refits the view through SetMapView.
        /// </summary>
        private readonly ObservableCollection<MapMarker> _mapMarkers = [];

        /// <summary>
        /// Set to false by TryMakeRequest on an Unauthorized response. From then on
        /// DisplayMapMarkers does nothing and no further web requests are made by this instance.
        /// </summary>
        private bool _isValidKey = true;

        /// <summary>
        /// Job-site property ids that DisplayMapMarkers looks for as foreign properties on the
        /// structure and order objects: the coordinates plus the four address parts.
        /// </summary>
        private readonly List<Guid> _addresses = [
            Metadata.JobSiteInfoLatitude,
            Metadata.JobSiteInfoLongitude,
            Metadata.JobSiteInfoSiteAddress1,
            Metadata.JobSiteInfoSiteCity,
            Metadata.JobSiteInfoSiteState,
            Metadata.JobSiteInfoSitePostalCode];

        /// <summary>
        /// Maps each job-site address part to its Locations query parameter name. Latitude and
        /// longitude have no entry because TryParseAddress reads them directly.
        /// </summary>
        private readonly Dictionary<Guid, string> _queryValues = new() {
            { Metadata.JobSiteInfoSiteAddress1, "addressLine" },
            { Metadata.JobSiteInfoSiteCity, "locality" },
            { Metadata.JobSiteInfoSiteState, "adminDistrict" },
            { Metadata.JobSiteInfoSitePostalCode, "postalCode" }
        };


        #endregion

        #region Constructors

        public BingMapUC()
        {
            InitializeComponent();

            // The license key serves as the map tiles' credentials and, through GetCredentials in
            // DisplayMapMarkers, is also passed to the REST request URLs.
            _map.CredentialsProvider = new ApplicationIdCredentialsProvider(ManagementLicenseManager.Instance.InteractiveMapsKey);

            _mapMarkers.CollectionChanged += MapMarkersCollectionChanged;
            // DisplayMapMarkers ignores calls until IsLoaded is true, so Loaded triggers the first
            // display. LayoutUpdated lets the error overlay's text be replaced whenever it
            // appears.
            _map.Loaded += MapLoaded;
            _map.LayoutUpdated += MapLayoutUpdated;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the map query packet.
        /// </summary>
        /// <value>The map query packet.</value>
        public QueryPacket MapQueryPacket
        {
            get => (QueryPacket)GetValue(MapQueryPacketProperty);
            set => SetValue(MapQueryPacketProperty, value);
        }

        /// <summary>
        /// Gets or sets the business object context.
        /// </summary>
        /// <value>The business object context.</value>
        public BusinessObjectMetadata BusinessObjectContext
        {
            get => (BusinessObjectMetadata)GetValue(BusinessObjectContextProperty);
            set => SetValue(BusinessObjectContextProperty, value);
        }

        /// <summary>
        /// Gets or sets the selected items.
        /// </summary>
        /// <value>The selected items.</value>
        public IEnumerable<EntityKey> SelectedItems
        {
            get => (IEnumerable<EntityKey>)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        /// <summary>
        /// Gets the map markers.
        /// </summary>
        /// <value>The map markers.</value>
        public ObservableCollection<MapMarker> MapMarkers => _mapMarkers;

        #endregion

        /// <summary>
        /// Cleanup method.
        /// </summary>
        public void Cleanup()
        {
            // Unhooks the three handlers, detaches the map from its parent UserControl and
            // disposes it. Any exception thrown by Dispose is swallowed.
            _mapMarkers.CollectionChanged -= MapMarkersCollectionChanged;
            _map.Loaded -= MapLoaded;
            _map.LayoutUpdated -= MapLayoutUpdated;
            ((UserControl)_map.Parent).Content = null;

            try
            {
                _map.Dispose();
            }
            catch
            {
                // Nothing
            }
        }

        private void MapMarkersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => SetMapView();

        private void MapLayoutUpdated(object sender, EventArgs e) => ReplaceErrorMessageTextBlock();

        private void ReplaceErrorMessageTextBlock()
        {
            // LayoutUpdated fires often, so this runs repeatedly. It only rewrites text when the
            // map holds a LoadingErrorMessage overlay that has a TextBlock inside it.
            if (_map.Children.OfType<LoadingErrorMessage>().FirstOrDefault() is { } customMessage)
            {
                if (customMessage.GetVisualChildOfType<TextBlock>() is { } customTextBlock)
                {
                    customTextBlock.Text = string.Format(Resource.MapGadget_InvalidKey, Foundation.UI.Properties.Resources.TechSupport_IntroductoryContactText);
                }
            }
        }

        private void MapLoaded(object sender, RoutedEventArgs args)
        {
            DisplayMapMarkers();
            // Unhooked after the first load, so later Loaded events do not re-run the query. From
            // then on only property changes refresh the pins.
            _map.Loaded -= MapLoaded;
        }

        private void SetMapView()
        {
            // While the map is not loaded or is hidden, marker changes leave the view unchanged.
            if (_map.IsLoaded && _map.IsVisible)
            {
                // The bounding rectangle of every pin on the layer. Center is set first, and then
                // SetView fits the rectangle.
                var viewRect = new LocationRect(_pinMarkersMapLayer.Items.OfType<MapMarker>().Select(x => x.Location).ToList());
                _map.Center = viewRect.Center;
                _map.SetView(viewRect);

                // Zoom drops one level after fitting to leave a margin, then is capped at 14. For
                // example, a fit at 19 becomes 18 and then 14, while a fit at 10 becomes 9 and
                // stays there.
                if (--_map.ZoomLevel > 14)
                {
                    _map.ZoomLevel = 14;
                }

                // The detail popup is hidden because the pin it was anchored to may have moved or
                // gone.
                _pinDetailCanvas.Visibility = Visibility.Collapsed;
            }
        }

        private void PinMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var pushPin = (Pushpin)sender;

            // The popup is anchored at the clicked pin and shifted 15 px right and 75 px up so it
            // sits beside the pin.
            MapLayer.SetPosition(_pinDetailCanvas, pushPin.Location);
            MapLayer.SetPositionOffset(_pinDetailCanvas, new Point(15, -75));
            // The popup closes only when it is open and already shows this pin's details, or has
            // no source. Clicking the same pin twice closes it. Clicking another pin while it is
            // open keeps it open and switches the content.
            _pinDetailCanvas.Visibility = (_itemsControl.ItemsSource == ((MapMarker)pushPin.DataContext).MarkerInfoDetails ||
                _itemsControl.ItemsSource is null) && _pinDetailCanvas.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;

            _itemsControl.ItemsSource = ((MapMarker)pushPin.DataContext).MarkerInfoDetails;
        }

        private void DisplayMapMarkers()
        {
            if (_isValidKey && _map.IsLoaded && BusinessObjectContext is not null && MapQueryPacket is not null)
            {
                try
                {
                    // The related objects are searched for structure and order entries whose
                    // properties point at job-site coordinates or address fields.
                    var relatedBusinessObjects = MetadataParser.GetRelatedBusinessObjects(BusinessObjectContext);

                    // combine bo's structure and order sample
                    var propertyMetadataQuery = relatedBusinessObjects.Where(m => m.Id == Metadata.BusinessObjectStructure)
                        .Concat(relatedBusinessObjects.Where(m => m.Id == Metadata.BusinessObjectOrderTransaction))
                        .SelectMany(m => m.Properties.Where(p => p.ForeignObjectMetadataId == Metadata.BusinessObjectJobSiteInfo && _addresses.Contains(p.ForeignPropertyMetadataId)));

                    // Added columns are named with the class-name prefix and a running index, for
                    // example BingMapUC0 to BingMapUC4 for five properties. GeneratePins and the
                    // removal loop find them by that prefix.
                    var aliasIndex = 0;

                    // Aliased columns from an earlier build are removed before they are added again.
                    foreach (var existing in MapQueryPacket.QueryProperties.Where(q => q.Alias is not null && q.Alias.StartsWith(typeof(BingMapUC).Name)).ToList())
                    {
                        MapQueryPacket.QueryProperties.Remove(existing);
                    }

                    // The facility's postal address and business name come after the job-site
                    // columns. TryParseAddress uses them for the distance line.
                    foreach (var property in propertyMetadataQuery.Concat(Metadata.GetBusinessObjectMetadata(Metadata.BusinessObjectFacility).Properties.Where(
                        p => p.Id == Metadata.FacilityPostalAddress || p.Id == Metadata.FacilityBusinessPropertyName)))
                    {
                        MapQueryPacket.QueryProperties.Add(new QueryProperty(property, true)
                        {
                            Alias = typeof(BingMapUC).Name + aliasIndex++
                        });
                    }

                    // A snapshot of the caller's filters, restored right after the XML is built,
                    // so the selection filter affects only this query.
                    var originalFilters = MapQueryPacket.QueryFilters.ToList();

                    if (SelectedItems is not null && SelectedItems.Any())
                    {
                        MapQueryPacket.QueryFilters.Clear();
                        // Replaces the caller's filters with one EqualTo filter on the primary key
                        // for each selected key, joined by Or. Keys 5 and 9 give "key = 5 Or key =
                        // 9", and the last filter's operand is set to None to end the chain.
                        MapQueryPacket.QueryFilters.AddRange(SelectedItems.Select(
                            x => new QueryFilter(
                                QueryFilterOpenParenthesis.None,
                                BusinessObjectContext.PrimaryKeyProperty,
                                QueryFilterCriterion.EqualTo,
                                $"{x.Id}",
                                QueryFilterCloseParenthesis.None,
                                QueryFilterOperand.Or,
                                false,
                                false)));
                        MapQueryPacket.QueryFilters.Last().Operand = QueryFilterOperand.None;
                    }

                    // The XML captures the filters at this moment, so restoring them afterwards
                    // does not change the query. The added aliased columns stay in the packet
                    // until the next call removes them.
                    var queryXml = MapQueryPacket.BuildXML();
                    MapQueryPacket.QueryFilters.Clear();
                    MapQueryPacket.QueryFilters.AddRange(originalFilters);
                    var query = MetadataParser.ParseXML(queryXml, BusinessObjectContext, true, out var allData);
                    // The query runs inside the credentials callback, and its DataTable goes to
                    // GeneratePins along with the credentials for the REST requests.
                    _map.CredentialsProvider.GetCredentials(x => GeneratePins(x, ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(query, allData)));
                }
                catch
                {
                    // Suppress any exceptions when trying to display map markers - ideally, this will never fail because the input query packet was validated prior to generating this control.
                }
            }
        }

        private void GeneratePins(Credentials credentials, DataTable dataTable)
        {
            // The layer is detached, the markers are cleared and the same collection is bound
            // again. The Clear also raises CollectionChanged and so runs SetMapView.
            _pinMarkersMapLayer.ClearValue(ItemsControl.ItemsSourceProperty);
            MapMarkers.Clear();
            _pinMarkersMapLayer.ItemsSource = MapMarkers;

            if (dataTable is not null)
            {
                // search through data table for passed in columns, pick the proper values from each row, and assemble the list of pin locations
                foreach (var row in from x in dataTable.Rows.OfType<DataRow>() select new KeyValuePair<EntityKey, DataRow>(x.GetEntityKey(), x))
                {
                    // For each row, the first visible column with a non-empty value gives the
                    // label, its name followed by a colon, and the value stored as
                    // facilityAddress. Every later column becomes a line in extraInfo.
                    var pinDetailStrings = string.Empty;
                    var facilityAddress = string.Empty;
                    var extraInfo = new StringBuilder();
                    // Splits the columns by prefix: true holds the map's added columns, false
                    // holds the caller's query columns.
                    var dynamicColumns = dataTable.Columns.OfType<DataColumn>().ToLookup(c => c.ColumnName.StartsWith(typeof(BingMapUC).Name));

                    // A row whose location cannot be found gets no marker and no details.
                    if (TryParseAddress(credentials, dynamicColumns[true], row.Value, out var location, out var facilityDistance))
                    {
                        foreach (var column in dynamicColumns[false])
                        {
                            var property = column.GetPropertyMetadata();

                            if (!property.Hide)
                            {
                                var propertyValue = GetConvertedPropertyValue(property, column, row.Value);

                                if (!string.IsNullOrWhiteSpace(propertyValue))
                                {
                                    // Example: Name "Pump 1" then Type "Line" gives the label
                                    // "Name:  " with value "Pump 1", and extraInfo "Type:  Line".
                                    if (string.IsNullOrWhiteSpace(pinDetailStrings))
                                    {
                                        pinDetailStrings = $"{column.ColumnName}{":  "}";
                                        facilityAddress = propertyValue;
                                        continue;
                                    }

                                    extraInfo.AppendLine($"{column.ColumnName}{":  "}{propertyValue}");
                                }
                            }
                        }

                        // The distance text, when there is one, is always the last line of the
                        // extra info.
                        if (!string.IsNullOrWhiteSpace(facilityDistance))
                        {
                            extraInfo.AppendLine(facilityDistance);
                        }

                        // Coordinates are compared exactly, so rows at the same point share one
                        // marker, and each row adds an entry to its details list.
                        var mapMarker = MapMarkers.FirstOrDefault(x => location.Latitude == x.Location.Latitude && location.Longitude == x.Location.Longitude);

                        if (mapMarker is null)
                        {
                            // Adding raises CollectionChanged, so the view refits after each new
                            // marker.
                            MapMarkers.Add(mapMarker = new(location));
                        }

                        // Each row keeps its entity key, label, extra lines and first value in the
                        // marker's details list. The pin popup shows this list.
                        mapMarker.MarkerInfoDetails.Add(new(row.Key, pinDetailStrings, extraInfo.ToString(), facilityAddress));
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when a location was found. facilityDistance stays empty unless a route
        /// distance was obtained.
        /// </summary>
        private bool TryParseAddress(Credentials credentials, IEnumerable<DataColumn> columns, DataRow row, out Location location, out string facilityDistance)
        {
            var queryParameters = new List<string>();
            var latitude = string.Empty;
            var longitude = string.Empty;
            var facilityAddress = string.Empty;
            var facilityName = string.Empty;

            facilityDistance = string.Empty;
            location = null;

            // Pairs each added column's metadata with its value. `as string` turns non-string
            // values into null, which are then dropped, and the pairs are grouped by the owning
            // business object.
            var lookup = columns.Select(x => Tuple.Create(x.GetPropertyMetadata(), row.Field<object>(x) as string))
                .Where(x => !string.IsNullOrWhiteSpace(x.Item2))
                .ToLookup(x => x.Item1.BusinessObjectMetadataId, x => x);

            // try find a job site
            if (lookup.FirstOrDefault(x => x.Key != Metadata.BusinessObjectFacility) is not { } group)
            {
                // Only the first group whose owner is not the facility is read. If there is none,
                // no job-site value is present and the row is skipped.
                return false;
            }

            // get facility address
            if (lookup[Metadata.BusinessObjectFacility].FirstOrDefault(x => x.Item1.Id == Metadata.FacilityPostalAddress) is { } facilityPostalAddress)
            {
                // A multi-line postal address is flattened, so "1 Main St\nTown" becomes "1 Main
                // St, Town".
                facilityAddress = facilityPostalAddress.Item2.Replace("\n", ", ");
            }

            // get facility name
            if (lookup[Metadata.BusinessObjectFacility].FirstOrDefault(x => x.Item1.Id == Metadata.FacilityBusinessPropertyName) is { } facilityName1)
            {
                facilityName = facilityName1.Item2;
            }

            foreach (var x in group.Where(x => x.Item1.ForeignObjectMetadataId == Metadata.BusinessObjectJobSiteInfo))
            {
                if (x.Item1.ForeignPropertyMetadataId == Metadata.JobSiteInfoLatitude)
                {
                    latitude = x.Item2;
                    continue;
                }

                if (x.Item1.ForeignPropertyMetadataId == Metadata.JobSiteInfoLongitude)
                {
                    longitude = x.Item2;
                    continue;
                }

                // Each address part becomes an escaped name=value pair, for example
                // locality=Bay%20City.
                if (_queryValues.ContainsKey(x.Item1.ForeignPropertyMetadataId) && !String.IsNullOrWhiteSpace(x.Item2))
                {
                    queryParameters.Add(_queryValues[x.Item1.ForeignPropertyMetadataId] + "=" + Uri.EscapeDataString(x.Item2));
                }
            }

            var distance = double.NaN;

            // Stored coordinates take priority, but both must parse. Otherwise the address parts
            // are geocoded, and with neither the location stays null.
            if (double.TryParse(latitude, out var lat) && double.TryParse(longitude, out var lon))
            {
                location = new Location(lat, lon);
            }
            else if (queryParameters.Any())
            {
                // more work for us if we don't have long/lat
                location = GetLocation(credentials, string.Join("&", queryParameters));
            }

            if (location is not null && !string.IsNullOrEmpty(facilityAddress))
            {
                // Waypoint 0 is the facility address and waypoint 1 is the pin's coordinates,
                // formatted invariantly so the decimal separator is always a point.
                distance = GetDistance(credentials, [facilityAddress, FormattableString.Invariant($"{location.Latitude},{location.Longitude}")]);

                if (!double.IsNaN(distance))
                {
                    // A NaN distance means no route was returned, and then no distance line is
                    // produced.
                    facilityDistance = string.Format(Resource.MapGadget_FacilityDistance, facilityName, distance);
                }
            }

            return location is not null;
        }

        private Location GetLocation(Credentials credentials, string addressString)
        {
            // A cached null also counts as a hit, so known-bad addresses are not requested again.
            if (!_geocodedLocations.TryGetValue(addressString, out var location))
            {
                // see http://msdn.microsoft.com/en-us/library/bb982012.aspx for webservice details
                var requestUrl = string.Format("https://dev.virtualearth.net/REST/v1/Locations?{0}&output=json&userIp=127.0.0.1&key={1}", addressString, credentials);

                // Only answered requests are cached. A failed request, meaning an exception or a
                // non-OK status, adds nothing, so it is tried again next time.
                if (TryMakeRequest<Services.BingJSON.Location>(requestUrl, out var locationResource))
                {
                    // Uses the first geocode point, whose coordinates hold latitude at index 0 and
                    // longitude at index 1.
                    if (locationResource is not null && locationResource.GeocodePoints is not null && double.TryParse(locationResource.GeocodePoints[0].Coordinates[0].ToString(), out var lat)
                        && double.TryParse(locationResource.GeocodePoints[0].Coordinates[1].ToString(), out var lon))
                    {
                        _geocodedLocations.Add(addressString, location = new Location(lat, lon));
                    }
                    else
                    {
                        _geocodedLocations.Add(addressString, null);
                    }
                }
            }

            return location;
        }

        private double GetDistance(Credentials credentials, string[] addresses)
        {
            if (!_distances.TryGetValue(addresses, out var distance))
            {
                distance = double.NaN;

                // see https://docs.microsoft.com/en-us/bingmaps/rest-services/routes/calculate-a-route for webservice details
                var requestUrl = new StringBuilder("https://dev.virtualearth.net/REST/v1/Routes/Driving?");
                for (int i = 0; i < addresses.Length; i++)
                {
                    // Waypoints are numbered in order, giving for example wp.0=...&wp.1=... .
                    requestUrl.AppendFormat("wp.{0}={1}&", i, Uri.EscapeDataString(addresses[i]));
                }
                // The distance unit follows the current unit scheme: km when metric, otherwise mi.
                // TravelDistance comes back in that unit.
                requestUrl.AppendFormat("&output=json&du={0}&key={1}", UnitsAPI.Instance.CurrentUnitScheme.Metric ? "km" : "mi", credentials);

                if (TryMakeRequest(requestUrl.ToString(), out Services.BingJSON.Route routeResource) && routeResource is not null)
                {
                    // Rounded to two decimals, so 12.3456 becomes 12.35 before it is formatted
                    // into the facility distance text.
                    distance = Math.Round(routeResource.TravelDistance, 2);
                }
            }

            return distance;
        }

        /// <summary>
        /// Returns true only on an HTTP OK response that was deserialized. bingResponse can still
        /// be null when the first resource set holds no resource of type T. Nothing is requested
        /// once the key has been marked invalid.
        /// </summary>
        private bool TryMakeRequest<T>(string requestUrl, out T bingResponse) where T : Services.BingJSON.Resource
        {
            var success = false;
            bingResponse = null;

            if (_isValidKey)
            {
                try
                {
                    // Values are escaped when the URL is built, because address values contain
                    // spaces and other characters that are not valid in a URI.
                    var request = WebRequest.Create(requestUrl) as HttpWebRequest;

                    using (var response = request.GetResponse() as HttpWebResponse)
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            var deserializedObject = new DataContractJsonSerializer(typeof(Services.BingJSON.Response)).ReadObject(response.GetResponseStream()) as Services.BingJSON.Response;
                            // Reads only the first resource set and the first resource in it of
                            // the requested type.
                            bingResponse = deserializedObject.ResourceSets[0].Resources.OfType<T>().FirstOrDefault();
                            success = true;
                        }
                    }
                }
                catch (WebException e)
                {
                    // A 401 marks the key invalid, which stops all later requests and map
                    // refreshes for this instance. Every web error is still passed to the
                    // exception helper.
                    if (e.Status == WebExceptionStatus.ProtocolError && ((HttpWebResponse)e.Response).StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // if we get an "Unauthorized" http response, assume the key is no good.
                        _isValidKey = false;
                    }
                    ExceptionHelper.Instance.ProcessException(e);
                }
                catch (Exception ex)
                {
                    ExceptionHelper.Instance.ProcessException(ex);
                }
            }

            return success;
        }


        /// <summary>
        /// The checks run in a fixed order. String and int come first, then the currency,
        /// percentage, volume and length flags, then DateTime, dynamic metadata, decimal and float.
        /// An unmatched type returns null, which GeneratePins treats as empty and skips.
        /// </summary>
        private string GetConvertedPropertyValue(BusinessPropertyMetadata property, DataColumn column, DataRow row)
        {
            string propertyValue = null;

            if (property.DataType == typeof(string))
            {
                propertyValue = row.Field<string>(column);
            }
            else if (property.DataType == typeof(int))
            {
                // A null int formats as an empty string, so the column is skipped as empty.
                propertyValue = row.Field<int?>(column).ToString();
            }
            else if (property.IsCurrency)
            {
                // Formatted as currency in the current culture; a null value gives an empty
                // string.
                propertyValue = string.Format("{0:C}", row.Field<decimal?>(column));
            }
            else if (property.IsPercentage)
            {
                propertyValue = string.Format("{0:P}", row.Field<decimal?>(column));
            }
            else if (property.IsVolume)
            {
                // The column holds either double or float, so the value is read with the matching
                // nullable type before the volume converter formats it with the "Medium"
                // parameter.
                propertyValue = new NullHandlingConverter
                {
                    Converter = new VolumeConverter()
                }.Converter.Convert(column.DataType == typeof(double) ? row.Field<double?>(column) : row.Field<float?>(column), null, "Medium", CultureInfo.InvariantCulture) as string;
            }
            else if (property.IsLength)
            {
                propertyValue = new NullHandlingConverter
                {
                    Converter = new BusinessPropertyLengthConverter()
                }.Converter.Convert(row.Field<float?>(column), null, "Medium", CultureInfo.InvariantCulture) as string;
            }
            else if (property.DataType == typeof(DateTime))
            {
                // A null date leaves the value null. A set date uses the current culture's short
                // date form.
                if (row.Field<DateTime?>(column) is { } dateTime)
                {
                    propertyValue = dateTime.ToShortDateString();
                }
            }
            else if (property.TryGetDynamicMetadata("DataType", out DataType dynamicDataType))
            {
                propertyValue = GetDynamicPropertyConvertedValue(dynamicDataType, row, column);
            }
            else if (property.DataType == typeof(decimal))
            {
                propertyValue = row.Field<decimal?>(column).ToString();
            }
            else if (property.DataType == typeof(float))
            {
                propertyValue = row.Field<float?>(column).ToString();
            }

            return propertyValue;
        }

        /// <summary>
        /// Formats by the property's dynamic data type. A type not listed in the switch returns
        /// null.
        /// </summary>
        private string GetDynamicPropertyConvertedValue(DataType dynamicDataType, DataRow row, DataColumn column)
        {
            string propertyValue = null;
            switch (dynamicDataType)
            {
                case DataType.Currency:
                    // The value is passed as a raw object, so a non-numeric value such as a string
                    // is written out unchanged.
                    propertyValue = string.Format("{0:C}", row.Field<object>(column));
                    break;

                case DataType.Date:
                    if (row.Field<DateTime?>(column) is { } dateTime)
                    {
                        propertyValue = dateTime.ToShortDateString();
                    }
                    break;

                case DataType.Length:
                    propertyValue = new NullHandlingConverter
                    {
                        Converter = new BusinessPropertyLengthConverter()
                    }.Converter.Convert(row.Field<double?>(column), null, "Medium", CultureInfo.InvariantCulture) as string;
                    break;

                case DataType.Numeric:
                    // A null field gives an empty string. Numbers use the current culture's
                    // format.
                    propertyValue = Convert.ToString(row.Field<object>(column));
                    break;

                case DataType.Percentage:
                    propertyValue = string.Format("{0:P}", row.Field<decimal?>(column));
                    break;

                case DataType.Text:
                    propertyValue = row.Field<string>(column);
                    break;

                case DataType.Volume:
                    propertyValue = new NullHandlingConverter
                    {
                        Converter = new VolumeConverter()
                    }.Converter.Convert(row.Field<double?>(column), null, "Medium", CultureInfo.InvariantCulture) as string;
                    break;
            }
            return propertyValue;
        }
    }
}
