/*
 * Thin business layer over SearchDAC: each instance creates its own data access object from the
 * supplied context, and the static SQL template lookup goes straight to SearchDAC with no instance
 * needed.
 */
namespace LormeNix.Administration.BusinessLogic.DataManagementTools
{
    using LormeNix.Administration.BusinessEntities;
    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.Administration.BusinessEntities.Invoices;
    using LormeNix.Administration.BusinessEntities.UserManagement;
    using LormeNix.Administration.DataAccess.DataManagementTools;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Infrastructure.Entity;

    public class SearchBC
    {
        private readonly SearchDAC _dac;

        public SearchBC(IDataContext context)
        {
            this._dac = new SearchDAC(context);
        }

        /// <summary>
        /// True only for company profiles, sales delivery areas, contacts, employees and payment
        /// terms; every other business object type gets false.
        /// </summary>
        public bool CanCreateNew(BusinessObjectMetadata currentBusinessObject)
        {
            return currentBusinessObject.IsBusinessObjectType(typeof(CompanyProfile)) ||
                currentBusinessObject.IsBusinessObjectType(typeof(SalesDeliveryArea)) ||
                currentBusinessObject.IsBusinessObjectType(typeof(Contact)) ||
                currentBusinessObject.IsBusinessObjectType(typeof(Employee)) ||
                currentBusinessObject.IsBusinessObjectType(typeof(PaymentTerm));
        }

        /// <summary>
        /// Internal pass-through so other business components can fetch a dedicated search template
        /// without building a SearchBC.
        /// </summary>
        internal static string GetSqlTemplate(DedicatedSearchType sqlType)
        {
            return SearchDAC.GetSqlTemplate(sqlType);
        }
    }
}
