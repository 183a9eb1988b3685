/*
 * Entry point of the company import. A caller reads configuration blocks and field limits, builds
 * company and contact objects through the factories, and then passes them to ImportCompanies.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.ManagementApp.Interfaces.CompanyImport
{
    public interface IManagementCompanyImportAPI
    {
        IEnumerable<Tuple<Guid, string>> GetConfigurationBlocks();
        ICompanyImportFieldSizeLimits GetCompanyImportFieldSizeLimits();
        
        ICompanyImportData CreateCompanyImportDataObject(string companyID, string companyName);
        IContactImportData CreateContactImportDataObject(string contactID, string firstName);
        /// <summary>
        /// The bool result comes with the errors through the out parameter. configurationBlockIds
        /// take Guids like those that GetConfigurationBlocks returns, and usePartialImport is false
        /// unless the caller passes true.
        /// </summary>
        bool ImportCompanies(IEnumerable<ICompanyImportData> companiesToImport, IEnumerable<Guid> configurationBlockIds,
            out IEnumerable<ICompanyImportError> importErrors, bool usePartialImport = false);
    }
}
