/*
 * Reads cutting schemes and active company profiles for a facility, and saves their accounting
 * system IDs.
 */
using LormeNix.Integration.FramingModel.Implementation;
using System;
using System.Collections.Generic;

namespace LormeNix.ManagementApp.Interfaces.FacilityData
{
    public interface IManagementFacilityDataAPI
    {
        IEnumerable<CuttingSchemeInfo> GetCuttingSchemes(Guid facilityId);
        IEnumerable<CompanyProfileData> GetActiveCompanyProfiles(Guid facilityId, CompanyProfileType companyProfileType);
        void SaveCompanyProfileAccountSystemIDs(Guid facilityId, IEnumerable<CompanyProfileData> companyProfiles);
    }
}
