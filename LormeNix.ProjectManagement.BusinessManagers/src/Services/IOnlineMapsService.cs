using LormeNix.Common.BusinessEntities;
using Microsoft.Maps.MapControl.WPF;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace LormeNix.ProjectManagement.BusinessManagers.Services
{
    /// <summary>
    /// The contract of <see cref="OnlineMapsService"/>, as the projects screens (part 182) are handed it.
    /// </summary>
    public interface IOnlineMapsService
    {
        void ClearCommunicationError();
        string GetDistanceUnitSymbol();
        bool GetRouteDrivingDistanceAndTime(Credentials credentials, string[] addresses, out float distance, out int travelTimeInMinutes);
        string CommunicationErrorMessage { get; }

        // The members the projects screens' delivery tabs and overviews read (part 182).
        bool IsMappingLicenseValid { get; }
        bool HasCommunicationError { get; }
        bool GetRouteDrivingDistanceAndTime(LormeNix.Common.BusinessEntities.ContactInformation.PostalAddress fromAddress, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.JobSiteInfo jobSite, out float distance, out int travelTimeInMinutes);
        void CalculateTransactionShippingDistanceAndTimeToSite(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction);
        void CalculateStructureShippingDistanceAndTimeToSite(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure, LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction orderTransaction);
    }
}
