/*
 * A WPF user control that plots the rows of a caller-supplied query as pushpins on a Bing map.
 * Changes to any of its three dependency properties call DisplayMapMarkers. That method
 * temporarily adds job-site and shipping-facility columns to the caller's QueryPacket, narrows the
 * filters to selected keys when there are any, builds SQL and then restores the packet. It runs
 * the search inside the map's credentials callback and passes the rows to GeneratePins.
 * GeneratePins rebuilds MapMarkers: the added columns are geocoded and routed by TryParseAddress,
 * and the remaining columns become detail text through the value converters. Each change to
 * MapMarkers refits the map view, clicking a pin toggles its detail panel, and Cleanup unhooks the
 * handlers and disposes the map.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Maps.MapControl.WPF;
using Microsoft.Maps.MapControl.WPF.Overlays;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.FilterConfiguration.Converters;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities.UI;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.Foundation.Units.UI;
using CommonResource = LormeNix.Common.Resources.Resource;

namespace LormeNix.Management.Common.UI.Maps
{
    /// <summary>
    /// Interaction logic for BingMapUC.xaml
    /// </summary>
    public partial class BingMapUC : UserControl, ICleanupable
    {
        #region Fields and Properties

        /// <summary>
        /// Bound to the pin layer as its items. Each marker holds one Location and one detail per
        /// row that geocoded to exactly that coordinate; every add or clear refits the view through
        /// MapMarkersCollectionChanged.
        /// </summary>
        private readonly ObservableCollection<MapMarker> _mapMarkers = new ObservableCollection<MapMarker>();
        /// <summary>
        /// Job-site fields matched against a related property's ForeignPropertyMetadataId; matching
        /// properties are added to the query so the site can be geocoded.
        /// </summary>
        private readonly List<Guid> _jobSiteAddressPropertyIds = new List<Guid>()
        {
            Metadata.JobSiteInfoLatitude,
            Metadata.JobSiteInfoLongitude,
            Metadata.JobSiteInfoSiteAddress1,
            Metadata.JobSiteInfoSiteCity,
            Metadata.JobSiteInfoSiteState,
            Metadata.JobSiteInfoSitePostalCode
        };
        /// <summary>
        /// Shipping-facility properties of structures and order transactions, matched by the
        /// property's own Id rather than a foreign id; their name and address give the route origin
        /// and the summary text.
        /// </summary>
        private readonly List<Guid> _shippingFacilityPropertyIds = new List<Guid>()
        {
            Metadata.StructureBusinessPropertyStructureShippingFacility,
            Metadata.StructureBusinessPropertyStructureShippingFacilityPostalAddress,
            Metadata.OrderTransactionBusinessPropertyOTShippingFacility,
            Metadata.OrderTransactionBusinessPropertyOTShippingFacilityPostalAddress
        };
        /// <summary>
        /// One service instance supplies the credentials provider, the license and error state,
        /// geocoding, routing and the distance unit symbol.
        /// </summary>
        private readonly OnlineMapsService _mappingService = new OnlineMapsService();

        /// <summary>
        /// Each of these properties reruns DisplayMapMarkers on change. That method does nothing
        /// unless the license is valid, the map is loaded and both the packet and the context are
        /// set, so the properties may be assigned in any order.
        /// </summary>
        public static readonly DependencyProperty MapQueryPacketProperty = DependencyProperty.Register("MapQueryPacket", typeof(QueryPacket), typeof(BingMapUC), new PropertyMetadata(null, (o, e) => ((BingMapUC)o).DisplayMapMarkers()));
        public static readonly DependencyProperty BusinessObjectContextProperty = DependencyProperty.Register("BusinessObjectContext", typeof(BusinessObjectMetadata), typeof(BingMapUC), new PropertyMetadata(null, (o, e) => ((BingMapUC)o).DisplayMapMarkers()));
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register("SelectedItems", typeof(IEnumerable<EntityKey>), typeof(BingMapUC), new PropertyMetadata(null, (o, e) => ((BingMapUC)o).DisplayMapMarkers()));

        public QueryPacket MapQueryPacket
        {
            get => (QueryPacket)GetValue(MapQueryPacketProperty);
            set => SetValue(MapQueryPacketProperty, value);
        }
        public BusinessObjectMetadata BusinessObjectContext
        {
            get => (BusinessObjectMetadata)GetValue(BusinessObjectContextProperty);
            set => SetValue(BusinessObjectContextProperty, value);
        }
        public IEnumerable<EntityKey> SelectedItems
        {
            get => (IEnumerable<EntityKey>)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        public ObservableCollection<MapMarker> MapMarkers => _mapMarkers;
        #endregion

        public BingMapUC()
        {
            InitializeComponent();

            // The same provider is later asked for credentials in DisplayMapMarkers, and those
            // credentials are passed on to the geocoding and routing calls.
            _map.CredentialsProvider = _mappingService.CredentialsProvider;

            _mapMarkers.CollectionChanged += MapMarkersCollectionChanged;

            //In case the map control is slow to load
            _map.Loaded += MapLoaded;

            // LayoutUpdated fires on every layout pass; the handler rewrites the map's loading
            // error text whenever that element is present.
            _map.LayoutUpdated += MapLayoutUpdated;
        }

        private void MapMarkersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SetMapView();
        }

        private void MapLayoutUpdated(object sender, EventArgs e)
        {
            ReplaceErrorMessageTextBlock();
        }

        #region Methods
        /// <summary>
        /// Unhooks the handlers and detaches the map by clearing its parent UserControl's Content
        /// before disposing it. Any exception from Dispose is discarded, so Cleanup finishes even
        /// if the map fails to release.
        /// </summary>
        public void Cleanup()
        {
            _mapMarkers.CollectionChanged -= MapMarkersCollectionChanged;

            _map.Loaded -= MapLoaded;
            _map.LayoutUpdated -= MapLayoutUpdated;

            (_map.Parent as UserControl).Content = null;
            try { _map.Dispose(); } catch { }
        }

        private void ReplaceErrorMessageTextBlock()
        {
            // The invalid-license text takes precedence over the communication error text; if
            // neither condition holds, the map's default message is left unchanged.
            LoadingErrorMessage message = _map.Children.OfType<LoadingErrorMessage>().FirstOrDefault();
            if (message != null)
            {
                TextBlock textBlock = message.GetVisualChildOfType<TextBlock>();
                if (textBlock != null)
                {
                    if (!_mappingService.IsMappingLicenseValid)
                        textBlock.Text = string.Format(Resource.MapGadget_InvalidKey, Foundation.UI.Properties.Resources.TechSupport_IntroductoryContactText);
                    else if (_mappingService.HasCommunicationError)
                        textBlock.Text = string.Format(Resource.MapGadget_CalculationError, _mappingService.CommunicationErrorMessage);
                }
            }
        }

        /// <summary>
        /// Property changes made before the map loaded were ignored because of the IsLoaded check,
        /// so the first load triggers one query. The handler then unsubscribes, so later reloads do
        /// not query again.
        /// </summary>
        private void MapLoaded(object sender, RoutedEventArgs args)
        {
            DisplayMapMarkers();

            //Unsubscribe from this
            _map.Loaded -= MapLoaded;
        }

        private void SetMapView()
        {
            // Only refits when the map can show the result. The bounding rectangle of all marker
            // locations becomes the view, then the zoom is lowered by one and capped at 14. For
            // example, a fit at 17 gives 16, which is then set to 14; a fit at 10 gives 9.
            if (_map.IsLoaded && _map.IsVisible)
            {
                LocationRect rect = new LocationRect(_pinMarkersMapLayer.Items.OfType<MapMarker>().Select(x => x.Location).ToList());
                _map.Center = rect.Center;
                _map.SetView(rect);

                //zoom sightly out
                if (--_map.ZoomLevel > 14)
                    _map.ZoomLevel = 14;

                // The detail panel is hidden because the pin it pointed at may no longer exist.
                _pinDetailCanvas.Visibility = Visibility.Collapsed;
            }
        }

        private void PinMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Pushpin pin = (Pushpin)sender;
            MapLayer.SetPosition(_pinDetailCanvas, pin.Location);

            // Puts the panel 15 units right of and 75 units above the pin's anchor.
            MapLayer.SetPositionOffset(_pinDetailCanvas, new Point(15, -75));
            // This toggle compares against the previous ItemsSource, so it must run before the
            // next line replaces it. Clicking pin A twice shows the panel and then hides it;
            // clicking A and then B keeps it visible and switches to B's details.
            _pinDetailCanvas.Visibility = (_itemsControl.ItemsSource == ((MapMarker)pin.DataContext).MarkerInfoDetails || _itemsControl.ItemsSource == null) && _pinDetailCanvas.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;

            _itemsControl.ItemsSource = ((MapMarker)pin.DataContext).MarkerInfoDetails;
        }

        private void DisplayMapMarkers()
        {
            if (_mappingService.IsMappingLicenseValid && this._map.IsLoaded && BusinessObjectContext != null && MapQueryPacket != null)
            {
                try
                {
                    //Get Related Properties
                    IEnumerable<BusinessObjectMetadata> relatedObjects = MetadataParser.GetRelatedBusinessObjects(BusinessObjectContext);

                    //JobSite Address Related Properties
                    IEnumerable<BusinessPropertyMetadata> jobSitePropertyMetadata = relatedObjects
                        .Where(m => m.Id == Metadata.BusinessObjectStructure).Concat(relatedObjects.Where(m => m.Id == Metadata.BusinessObjectOrderTransaction))
                        .SelectMany(m => m.Properties.Where(p => p.ForeignObjectMetadataId == Metadata.BusinessObjectJobSiteInfo && _jobSiteAddressPropertyIds.Contains(p.ForeignPropertyMetadataId)));

                    //Shipping Facility Related Properties
                    IEnumerable<BusinessPropertyMetadata> shippingFacilityPropertyMetadata = relatedObjects
                        .Where(m => m.Id == Metadata.BusinessObjectStructure).Concat(relatedObjects.Where(m => m.Id == Metadata.BusinessObjectOrderTransaction))
                        .SelectMany(m => m.Properties.Where(p => _shippingFacilityPropertyIds.Contains(p.Id)));

                    // The packet belongs to whoever bound it, so its columns and filters are
                    // copied before being changed and are restored once the SQL is built.
                    List<QueryProperty> originalProperties = MapQueryPacket.QueryProperties.ToList();
                    List<IConditionFilter> originalFilters = MapQueryPacket.QueryFilters.ToList();

                    // Aliases become BingMapUC0, BingMapUC1 and so on. GeneratePins tells these
                    // added columns apart from the caller's columns by this class-name prefix. For
                    // example, two job-site properties and one facility property give BingMapUC0
                    // to BingMapUC2.
                    int index = 0;

                    //Move these properties into MapQueryPacket.
                    foreach (BusinessPropertyMetadata property in jobSitePropertyMetadata.Concat(shippingFacilityPropertyMetadata))
                    {
                        //Add this column to the filter packet
                        MapQueryPacket.QueryProperties.Add(new QueryProperty(property, true) { Alias = typeof(BingMapUC).Name + index++ });
                    }

                    // With a selection, the caller's filters are replaced by one primary-key
                    // Equals filter per selected id, chained with Or. For ids A, B and C this
                    // gives A Or B Or C, and the last filter's operand is set to And.
                    if (SelectedItems != null && SelectedItems.Any())
                    {
                        //filter just the items selected...
                        MapQueryPacket.QueryFilters.Clear();
                        MapQueryPacket.QueryFilters.AddRange(SelectedItems.Select(x => new QueryFilter(QueryFilterOpenParenthesis.None, BusinessObjectContext.PrimaryKeyProperty, QueryFilterCriterion.Equals, x.Id.ToString(), QueryFilterCloseParenthesis.None, QueryFilterOperand.Or, false, false)));
                        MapQueryPacket.QueryFilters.Last().Operand = QueryFilterOperand.And;
                    }

                    // The augmented packet is turned into XML and parsed into SQL; allData is
                    // passed unchanged to the search together with the SQL.
                    string sql = MetadataParser.ParseXML(MapQueryPacket.BuildXML(), BusinessObjectContext, true, out var allData);

                    // The caller's packet is returned to its original columns and filters.
                    MapQueryPacket.QueryProperties.Clear();
                    foreach (QueryProperty originalProperty in originalProperties)
                        MapQueryPacket.QueryProperties.Add(originalProperty);
                    MapQueryPacket.QueryFilters.Clear();
                    // The search itself runs inside the GetCredentials callback. Pins are
                    // generated from its table with the same credentials, which the geocoding and
                    // routing calls need. Exceptions thrown while building the query are swallowed
                    // by the empty catch, so the existing markers stay as they were.
                    MapQueryPacket.QueryFilters.AddRange(originalFilters);

                    //Call Manager
                    _map.CredentialsProvider.GetCredentials(x => GeneratePins(x, ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(sql, allData)));
                }
                catch
                {

                }
            }
        }

        private void GeneratePins(Credentials credentials, DataTable dataTable)
        {
            // The layer is detached, the list is emptied and the layer is rebound to the same
            // collection, so each run starts with no markers. A null table leaves the map empty.
            _pinMarkersMapLayer.ClearValue(ItemsControl.ItemsSourceProperty);
            MapMarkers.Clear();
            _pinMarkersMapLayer.ItemsSource = MapMarkers;

            if (dataTable != null)
            {
                foreach (KeyValuePair<EntityKey, DataRow> row in dataTable.Rows.OfType<DataRow>().Select(x => new KeyValuePair<EntityKey, DataRow>(x.GetEntityKey(), x)))
                {
                    string facilityName = string.Empty;
                    string facilityAddress = string.Empty;
                    StringBuilder infoText = new StringBuilder();
                    // True holds the added BingMapUC-prefixed columns used for location; false
                    // holds the caller's columns, which are shown as text.
                    ILookup<bool, DataColumn> grouped = dataTable.Columns.OfType<DataColumn>().ToLookup(c => c.ColumnName.StartsWith(typeof(BingMapUC).Name));
                    // Rows that TryParseAddress cannot place get no detail and no pin.
                    if (TryParseAddress(credentials, grouped[true], row.Value, out Location location, out string facilityDistanceAndTime))
                    {
                        foreach (DataColumn column in grouped[false])
                        {
                            BusinessPropertyMetadata property = column.GetPropertyMetadata();
                            // Hidden properties are never shown, and values that convert to null
                            // or blank are skipped.
                            if (property.Hide)
                                continue;

                            string propertyValue = GetConvertedPropertyValue(property, column, row.Value);

                            if (!string.IsNullOrWhiteSpace(propertyValue))
                            {
                                // For enum-converted values the resource's "differs" text is
                                // stripped out.
                                if (property.ConvertToDataType == ConversionTypeEnum.Enum.ToString())
                                    propertyValue = propertyValue.Replace(CommonResource.FacilityNameValue_Differs, "");

                                // The first non-blank visible column becomes the detail's heading:
                                // its name plus a colon, with its value stored in the address
                                // slot. Later columns become lines. For columns Name = "Tower A"
                                // and Status = "Open", the heading is "Name:  ", the address is
                                // "Tower A" and the info text is "Status:  Open".
                                if (String.IsNullOrWhiteSpace(facilityName))
                                {
                                    facilityName = column.ColumnName + ":  ";
                                    facilityAddress = propertyValue;
                                }
                                else
                                    infoText.AppendLine(column.ColumnName + ":  " + propertyValue);
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(facilityDistanceAndTime))
                            infoText.AppendLine(facilityDistanceAndTime);

                        // Coordinates must match exactly, so rows at the same point share one pin
                        // with one MarkerDetail each, keyed by the row's EntityKey. Adding a new
                        // marker refits the view.
                        MapMarker marker = MapMarkers.FirstOrDefault(x => location.Latitude == x.Location.Latitude && location.Longitude == x.Location.Longitude);
                        if (marker == null)
                        {
                            marker = new MapMarker(location);
                            MapMarkers.Add(marker);
                        }
                        marker.MarkerInfoDetails.Add(new MarkerDetail(row.Key, facilityName, infoText.ToString(), facilityAddress));
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the job site was geocoded. This happens only when a facility name
        /// is present, so rows without one are not located. The route summary is filled in only if
        /// routing also succeeds.
        /// </summary>
        private bool TryParseAddress(Credentials credentials, IEnumerable<DataColumn> columns, DataRow row, out Location location, out string facilityDistanceAndTime)
        {
            string facilityName = string.Empty;
            string address = string.Empty;
            facilityDistanceAndTime = string.Empty;
            location = null;

            // Keeps columns whose value is a non-blank string; values that are not strings count
            // as blank because of the as-cast.
            var filteredColumns = columns.Select(x => Tuple.Create(x.GetPropertyMetadata(), row.Field<object>(x) as string)).Where(x => !string.IsNullOrWhiteSpace(x.Item2));
            IEnumerable<Tuple<BusinessPropertyMetadata, string>> shippingFacilityColumns = filteredColumns.Where(x => _shippingFacilityPropertyIds.Contains(x.Item1.Id));
            if (shippingFacilityColumns == null)
                return false;

            //Items1 = Property
            //Item2 = Value
            IEnumerable<Tuple<BusinessPropertyMetadata, string>> propertyInfo = filteredColumns.Where(x => x.Item1.ForeignObjectMetadataId == Metadata.BusinessObjectJobSiteInfo)
                .GroupBy(x => x.Item1.BusinessObjectMetadataId)
                .FirstOrDefault(x => x.Any());

            // propertyInfo is the first group of non-blank job-site columns that share one owning
            // object, so structure and order-transaction site fields are not mixed. With no such
            // columns there is nothing to geocode.
            if (propertyInfo == null)
                return false;

            // The name and address columns come from whichever structure or order-transaction
            // column appears first.
            Tuple<BusinessPropertyMetadata, string> addressColumn = shippingFacilityColumns.FirstOrDefault(x => x.Item1.Id == Metadata.StructureBusinessPropertyStructureShippingFacilityPostalAddress || x.Item1.Id == Metadata.OrderTransactionBusinessPropertyOTShippingFacilityPostalAddress);
            Tuple<BusinessPropertyMetadata, string> facilityNameColumn = shippingFacilityColumns.FirstOrDefault(x => x.Item1.Id == Metadata.StructureBusinessPropertyStructureShippingFacility || x.Item1.Id == Metadata.OrderTransactionBusinessPropertyOTShippingFacility);

            // Newlines become ", " so the name reads as a one-line address for the routing call;
            // the "differs" text is removed as well.
            if (facilityNameColumn != null)
                facilityName = facilityNameColumn.Item2.Replace(Environment.NewLine, ", ").Replace(CommonResource.FacilityNameValue_Differs, "");

            if (addressColumn != null)
                address = addressColumn.Item2.Replace(CommonResource.FacilityNameValue_Differs, "");

            if (!String.IsNullOrEmpty(facilityName))
            {
                if (_mappingService.GetLocationOfSiteAddress(credentials, propertyInfo, out location))
                {
                    // Use the Shipping Facility and the Site address to get the driving directions
                    float distance = float.NaN;
                    int travelTimeInMinutes = -1;
                    // The route runs from the facility name text to the geocoded site. Formatting
                    // the coordinates as invariant "lat,lon" keeps a dot as the decimal separator
                    // in every culture.
                    string[] addresses = { facilityName, FormattableString.Invariant($"{location.Latitude},{location.Longitude}") };

                    if (_mappingService.GetRouteDrivingDistanceAndTime(credentials, addresses, out distance, out travelTimeInMinutes))
                    {
                        string timeText;
                        // For example, 135 minutes gives 2 and 15 and uses the hours-and-minutes
                        // text; 45 minutes gives 0 hours and falls to the minutes-only text with
                        // 45.
                        int hoursDriving = travelTimeInMinutes / 60;
                        int minutesDriving = travelTimeInMinutes % 60;
                        if (hoursDriving > 0)
                            timeText = string.Format(Resource.TimeInHoursAndMinutes, hoursDriving, minutesDriving);
                        else
                            timeText = string.Format(Resource.TimeInMinutes, minutesDriving);

                        // The summary shows the facility address, not the name, followed by the
                        // distance, the service's unit symbol and the time. If routing fails the
                        // text stays empty, but the method still returns true.
                        facilityDistanceAndTime = string.Format(Resource.MapGadget_FacilityDistanceAndTime, address, distance, _mappingService.GetDistanceUnitSymbol(), timeText);
                    }
                }
            }

            return location != null;
        }

        /// <summary>
        /// Checks run in a fixed order: the string and int types first, then the currency,
        /// percentage, volume and length flags, then date, dynamic metadata, decimal and float. A
        /// currency-flagged decimal is therefore formatted as currency, and any unmatched type
        /// returns null, which the caller skips.
        /// </summary>
        private string GetConvertedPropertyValue(BusinessPropertyMetadata property, DataColumn column, DataRow row)
        {
            string convertedValue = null;

            // Check value against the Property's data type
            if (property.DataType == typeof(string))
                convertedValue = row.Field<string>(column);
            else if (property.DataType == typeof(int))
                convertedValue = row.Field<int?>(column).ToString();
            else if (property.IsCurrency)
                convertedValue = string.Format("{0:C}", row.Field<decimal?>(column));
            else if (property.IsPercentage)
                convertedValue = string.Format("{0:P}", row.Field<decimal?>(column));
            else if (property.IsVolume)
            {
                // Explicitly use a converter to limit the accuracy lost when adding doubles to DataTables
                NullHandlingConverter converter = new NullHandlingConverter { Converter = new VolumeConverter() };
                // The column may store double or float; a float is widened so the volume converter
                // always receives a nullable double.
                object fieldValue = column.DataType == typeof(double) ? row.Field<double?>(column) : (double?)row.Field<float?>(column);
                // "Medium" is passed as the converter parameter and the invariant culture as the
                // culture, the same as in the length and dynamic branches.
                convertedValue = converter.Convert(fieldValue, default, "Medium", System.Globalization.CultureInfo.InvariantCulture) as string;
            }
            else if (property.IsLength)
            {
                NullHandlingConverter converter = new NullHandlingConverter { Converter = new BusinessPropertyLengthConverter() };
                convertedValue = converter.Convert(row.Field<float?>(column), default, "Medium", System.Globalization.CultureInfo.InvariantCulture) as string;
            }
            else if (property.DataType == typeof(DateTime))
            {
                // A null date leaves the result null, so the column is omitted.
                DateTime? dateTime = row.Field<DateTime?>(column);
                if (dateTime.HasValue)
                    convertedValue = dateTime.Value.ToShortDateString();
            }
            else if (property.TryGetDynamicMetadata("DataType", out DataType dynamicDataType))
            {
                convertedValue = GetDynamicPropertyConvertedValue(dynamicDataType, row, column);
            }
            else if (property.DataType == typeof(decimal))
                convertedValue = row.Field<decimal?>(column).ToString();
            else if (property.DataType == typeof(float))
                convertedValue = row.Field<float?>(column).ToString();

            return convertedValue;
        }

        /// <summary>
        /// Formats by the DataType stored in the property's dynamic metadata. Decimal values go
        /// through the length converter and Volume values through the volume converter; types not
        /// listed return null.
        /// </summary>
        private string GetDynamicPropertyConvertedValue(DataType dynamicDataType, DataRow row, DataColumn column)
        {
            string convertedValue = null;
            switch (dynamicDataType)
            {
                case DataType.Currency:
                    // The boxed value is formatted with the currency specifier using the current
                    // culture.
                    convertedValue = $"{row.Field<object>(column):C}";
                    break;
                case DataType.Date:
                    DateTime? dateTime = row.Field<DateTime?>(column);
                    if (dateTime.HasValue)
                        convertedValue = dateTime.Value.ToShortDateString();
                    break;
                case DataType.Decimal:
                    NullHandlingConverter lengthConverter = new NullHandlingConverter { Converter = new BusinessPropertyLengthConverter() };
                    // Here the inner converter is called directly with the value read as a
                    // nullable double.
                    convertedValue = lengthConverter.Converter.Convert(row.Field<double?>(column), default, "Medium", System.Globalization.CultureInfo.InvariantCulture) as string;
                    break;
                case DataType.Int16:
                    // Convert.ToString handles the boxed value whatever its exact numeric type.
                    convertedValue = Convert.ToString(row.Field<object>(column));
                    break;
                case DataType.Percentage:
                    convertedValue = string.Format("{0:P}", row.Field<decimal?>(column));
                    break;
                case DataType.Twitter:
                    convertedValue = row.Field<string>(column);
                    break;
                case DataType.Volume:
                    NullHandlingConverter converter = new NullHandlingConverter { Converter = new VolumeConverter() };
                    convertedValue = converter.Converter.Convert(row.Field<double?>(column), default, "Medium", System.Globalization.CultureInfo.InvariantCulture) as string;
                    break;
            }
            return convertedValue;
        }
        #endregion
    }
}
