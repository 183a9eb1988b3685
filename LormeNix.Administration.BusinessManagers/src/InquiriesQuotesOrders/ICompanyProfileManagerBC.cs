using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The contract of <see cref="CompanyProfileManagerBC"/>, as the projects screens (part 182) are handed it.
    /// </summary>
    public interface ICompanyProfileManagerBC
    {
        CompanyProfile Get(Guid id = default(Guid), long? databaseId = null);

        /// <summary>
        /// The entity of this id (and database id); with <paramref name="safe"/>, null where it can't be read
        /// instead of an error (the manager controller's safe read).
        /// </summary>
        CompanyProfile Get(Guid id, long? databaseId, bool safe);

        // The cached company, else a shallow one read for the purpose (the management integration's production export, part 153).
        CompanyProfile GetShallowIfNotFromCache(Guid id);
    }
}
