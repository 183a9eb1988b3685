/*
 * Contract for opening dedicated searches for builder or customer companies in an organization, or
 * for sales persons, with results handed back through a callback instead of returned.
 */
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common;

namespace LormeNix.Admin.UI.Services
{
    public interface IDedicatedSearchService
    {
        void SearchBuilders(IOrganization organization, System.Action<List<CompanyProfile>> searchHandlerCallback);

        void SearchCustomers(IOrganization organization, System.Action<List<CompanyProfile>> searchHandlerCallback);

        void SearchSalesPersons(System.Action<List<Employee>> searchHandlerCallback);
    }
}
