/*
 * Exposes the facility data API only when the database is read and management is licensed. The
 * static constructor decides this once per process. GetCuttingSchemes copies a facility's cutting
 * schemes into a new list. It returns null when the API is absent or returns null, so callers must
 * handle null separately from an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Common;
using LormeNix.Integration.FramingModel.Implementation;
using Daldaren.Configuration;
using LormeNix.Settings;

namespace Daldaren.SuiteHelpers
{
    public static class ManagementFacilityDataAPIAccessor
    {
        static IManagementFacilityDataAPI facilityDataProvider = null;

        static ManagementFacilityDataAPIAccessor()
        {
            if (ConfigurationRouter.ReadFromDB && ApplicationSettings.IsManagementLicensed)
            {
                facilityDataProvider = ManagementAPIFactory.Create<IManagementFacilityDataAPI>();
            }
        }

        public static List<CuttingSchemeInfo> GetCuttingSchemes(Guid facilityID)
        {
            IEnumerable<CuttingSchemeInfo> cuttingSchemes = null;

            if (facilityDataProvider != null)
            {
                cuttingSchemes = facilityDataProvider.GetCuttingSchemes(facilityID);
            }

            if (cuttingSchemes != null)
            {
                return cuttingSchemes.ToList();
            }

            return null;
        }
    }
}
