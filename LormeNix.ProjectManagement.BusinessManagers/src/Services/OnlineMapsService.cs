using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using LormeNix.Common.BusinessEntities;
using Microsoft.Maps.MapControl.WPF;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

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

        /// <summary>
        /// The mapping licence. It is the map provider's licence, checked by a licensing service
        /// that no part holds; like the suite's other licence stand-ins it refuses, so no
        /// distance is looked up online.
        /// </summary>
        public bool IsMappingLicenseValid => false;

        public CredentialsProvider CredentialsProvider => IsMappingLicenseValid ? new ApplicationIdCredentialsProvider(_key) : null;

        public bool HasCommunicationError => CommunicationErrorMessage != null;

        public string CommunicationErrorMessage { get; private set; }

        public void ClearCommunicationError()
        {
            CommunicationErrorMessage = null;
        }

        /// <summary>
        /// The driving distance and time from an address (a facility's) to a job site's address;
        /// false when either address is missing or the route can't be had.
        /// </summary>
        public bool GetRouteDrivingDistanceAndTime(PostalAddress fromAddress, JobSiteInfo jobSite, out float distance, out int travelTimeInMinutes)
        {
            distance = float.NaN;
            travelTimeInMinutes = -1;
            string from = FormatForRoute(fromAddress);
            string to = FormatForRoute(jobSite?.PostalAddress);
            if (from.Length == 0 || to.Length == 0)
                return false;

            return GetRouteDrivingDistanceAndTime(null, new[] { from, to }, out distance, out travelTimeInMinutes);
        }

        /// <summary>
        /// The transaction's distance and drive time to its job site, from its shipping facility's
        /// default address; left as they are while the user holds them (editable), or without a
        /// mapping licence. When the route can't be had, both are set to 0.
        /// </summary>
        public void CalculateTransactionShippingDistanceAndTimeToSite(OrderTransaction orderTransaction)
        {
            if (orderTransaction == null || orderTransaction.IsDistanceToSiteEditable || !IsMappingLicenseValid)
                return;

            float distance;
            int minutes;
            bool found = GetRouteDrivingDistanceAndTime(GetDefaultAddress(orderTransaction.ShippingFacilityId), orderTransaction.JobSiteInfo, out distance, out minutes);
            orderTransaction.DistanceToSite = found ? distance : 0;
            orderTransaction.DriveTime = found ? minutes : 0;
        }

        /// <summary>
        /// The structure's distance and drive time to its job site (the transaction's where the
        /// structure has none), from its shipping facility's default address (the transaction's
        /// where it names none); as for a transaction otherwise.
        /// </summary>
        public void CalculateStructureShippingDistanceAndTimeToSite(Structure structure, OrderTransaction orderTransaction)
        {
            if (structure == null || structure.IsDistanceToSiteEditable || !IsMappingLicenseValid)
                return;

            Guid facilityId = structure.ShippingFacilityId != Guid.Empty ? structure.ShippingFacilityId : (orderTransaction?.ShippingFacilityId ?? Guid.Empty);
            JobSiteInfo jobSite = structure.JobSiteInfo ?? orderTransaction?.JobSiteInfo;
            float distance;
            int minutes;
            bool found = GetRouteDrivingDistanceAndTime(GetDefaultAddress(facilityId), jobSite, out distance, out minutes);
            structure.DistanceToSite = found ? distance : 0;
            structure.DriveTime = found ? minutes : 0;
        }

        private static PostalAddress GetDefaultAddress(Guid facilityId)
        {
            if (facilityId == Guid.Empty)
                return null;

            Facility facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(facilityId);
            return facility?.PostalAddresses.FirstOrDefault(a => a.IsDefault);
        }

        private static string FormatForRoute(PostalAddress address)
        {
            if (address == null)
                return string.Empty;

            return string.Join(", ", new[] { address.Street, address.Street2, address.City, address.State, address.PostalCode }
                .Where(part => !string.IsNullOrWhiteSpace(part)));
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
