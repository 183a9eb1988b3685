using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using LormeNix.Common.BusinessEntities;
using Microsoft.Maps.MapControl.WPF;

namespace LormeNix.ProjectManagement.BusinessManagers.Services
{
    /// <summary>
    /// The online maps service (locations and driving routes). Its key is the application setting
    /// "BingMapsKey": without one the mapping licence is not valid and nothing is asked.
    /// </summary>
    public class OnlineMapsService : IOnlineMapsService
    {
        private const string LocationsUrl = "https://dev.virtualearth.net/REST/v1/Locations?q={0}&key={1}";
        private const string RoutesUrl = "https://dev.virtualearth.net/REST/v1/Routes/Driving?wp.0={0}&wp.1={1}&distanceUnit={2}&key={3}";

        private readonly string _key = ConfigurationManager.AppSettings["BingMapsKey"];

        public bool IsMappingLicenseValid => !string.IsNullOrWhiteSpace(_key);

        public CredentialsProvider CredentialsProvider => IsMappingLicenseValid ? new ApplicationIdCredentialsProvider(_key) : null;

        public bool HasCommunicationError => CommunicationErrorMessage != null;

        public string CommunicationErrorMessage { get; private set; }

        public void ClearCommunicationError()
        {
            CommunicationErrorMessage = null;
        }

        /// <summary>
        /// "km" where the region is metric, else "mi".
        /// </summary>
        public string GetDistanceUnitSymbol()
        {
            return RegionInfo.CurrentRegion.IsMetric ? "km" : "mi";
        }

        /// <summary>
        /// The job site's location: its latitude and longitude where both are given, else its
        /// address (street, city, state, postal code) looked up online.
        /// </summary>
        public bool GetLocationOfSiteAddress(Credentials credentials, IEnumerable<Tuple<BusinessPropertyMetadata, string>> propertyInfo, out Location location)
        {
            location = null;
            Func<Guid, string> value = id => propertyInfo.Where(p => p.Item1.ForeignPropertyMetadataId == id).Select(p => p.Item2).FirstOrDefault();
            double latitude, longitude;
            if (double.TryParse(value(Metadata.JobSiteInfoLatitude), NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
                && double.TryParse(value(Metadata.JobSiteInfoLongitude), NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
            {
                location = new Location(latitude, longitude);
                return true;
            }

            string address = string.Join(", ", new[] { Metadata.JobSiteInfoSiteAddress1, Metadata.JobSiteInfoSiteCity, Metadata.JobSiteInfoSiteState, Metadata.JobSiteInfoSitePostalCode }
                .Select(value).Where(part => !string.IsNullOrWhiteSpace(part)));
            if (address.Length == 0)
                return false;

            string response = Ask(string.Format(LocationsUrl, Uri.EscapeDataString(address), Uri.EscapeDataString(credentials?.ApplicationId ?? _key)));
            Match coordinates = response == null ? Match.Empty : Regex.Match(response, @"""coordinates""\s*:\s*\[\s*(-?[\d.]+)\s*,\s*(-?[\d.]+)");
            if (!coordinates.Success)
                return false;

            location = new Location(double.Parse(coordinates.Groups[1].Value, CultureInfo.InvariantCulture), double.Parse(coordinates.Groups[2].Value, CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// The driving distance (in the unit GetDistanceUnitSymbol names) and time in minutes from
        /// the first address to the second.
        /// </summary>
        public bool GetRouteDrivingDistanceAndTime(Credentials credentials, string[] addresses, out float distance, out int travelTimeInMinutes)
        {
            distance = float.NaN;
            travelTimeInMinutes = -1;
            if (addresses == null || addresses.Length < 2)
                return false;

            string unit = RegionInfo.CurrentRegion.IsMetric ? "km" : "mi";
            string response = Ask(string.Format(RoutesUrl, Uri.EscapeDataString(addresses[0]), Uri.EscapeDataString(addresses[1]), unit, Uri.EscapeDataString(credentials?.ApplicationId ?? _key)));
            Match travelDistance = response == null ? Match.Empty : Regex.Match(response, @"""travelDistance""\s*:\s*([\d.]+)");
            Match travelDuration = response == null ? Match.Empty : Regex.Match(response, @"""travelDuration""\s*:\s*([\d.]+)");
            if (!travelDistance.Success || !travelDuration.Success)
                return false;

            distance = float.Parse(travelDistance.Groups[1].Value, CultureInfo.InvariantCulture);
            travelTimeInMinutes = (int)Math.Round(double.Parse(travelDuration.Groups[1].Value, CultureInfo.InvariantCulture) / 60);
            return true;
        }

        private string Ask(string url)
        {
            if (!IsMappingLicenseValid)
                return null;

            try
            {
                using (var client = new WebClient())
                {
                    return client.DownloadString(url);
                }
            }
            catch (WebException exception)
            {
                CommunicationErrorMessage = exception.Message;
                return null;
            }
        }
    }
}
