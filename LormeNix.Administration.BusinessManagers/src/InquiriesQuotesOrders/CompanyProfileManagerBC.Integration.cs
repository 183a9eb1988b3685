using System;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The company reads of the management integration (part 153): a company with its contacts,
    /// addresses and other dependents for an update, and the cached company or a shallow read of it
    /// for an export.
    /// </summary>
    public partial class CompanyProfileManagerBC
    {
        /// <summary>The company with its dependent entities, read from the database.</summary>
        public CompanyProfile GetFullyRealizedCompanyProfile(Guid companyProfileId)
        {
            return Get(companyProfileId, true);
        }

        /// <summary>The cached company, else a shallow one (not cached).</summary>
        public CompanyProfile GetShallowIfNotFromCache(Guid id)
        {
            return GetShallowIfNotInCache(id, out bool _);
        }
    }
}
