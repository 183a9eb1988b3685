/*
 * Finds the customer CompanyProfile for an order among the companies visible in a project
 * facility's configuration block. It runs an all-companies dedicated search restricted to that
 * facility. It collects the last cell of each result row as an object key and resolves the keys
 * into CompanyProfile objects. Finally it picks the profile whose CompanyId matches the order's
 * customer.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.DataManagementTools;
using LormeNix.Admin.UI.Shared.DedicatedSearch;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Management.Integration.JobCreation;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using System.Data;

namespace LormeNix.Management.Integration.JobCreation.DataProviders
{
    public class CompanyProfileDataProvider : ICompanyProfileDataProvider
    {
        public CompanyProfileDataProvider()
        {

        }

        public CompanyProfile GetActiveCustomer(OrderTransactionData orderTransactionData, Facility projectFacility)
        {
            CompanyProfile customer;
            DedicatedSearchQuery dedicatedSearchQuery = new DedicatedSearchQuery(DedicatedSearchType.AllCompanies, string.Empty);
            dedicatedSearchQuery.AddConfigurationBlockCriteria(projectFacility);
            DataTable dt = dedicatedSearchQuery.Execute();
            List<object> objList = new List<object>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The last column of each row is used as the key for RetrieveSelectedObjects, so
                // this depends on the search result keeping that column at the end.
                objList.Add(dt.Rows[i][dt.Rows[i].ItemArray.Length - 1]);
            }
            // Gives null when the customer is not among the facility's companies;
            // orderTransactionData.Customer is dereferenced here and must be set.
            customer = SearchManagerBC.RetrieveSelectedObjects<CompanyProfile>(objList).FirstOrDefault(c => c.CompanyId == orderTransactionData.Customer.CompanyId);

            return customer;
        }
    }
}
