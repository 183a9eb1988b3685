using System;
using System.Collections.Generic;
using LormeNix.Administration.DataAccess.InquiriesQuotesOrders;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The accounting system ids of a facility's companies (the management facility data API, part
    /// 153, saves them).
    /// </summary>
    public partial class CompanyProfileBlockDetailsManagerBC
    {
        /// <summary>
        /// Writes each company's accounting system id (company profile id, id) at the facility.
        /// </summary>
        public void UpdateCompanyProfileAccountSystemIDs(Guid facilityId, List<Tuple<Guid, string>> accountSystemIdDetails)
        {
            new CompanyProfileBlockDetailsDAC().UpdateCompanyProfileAccountSystemIDs(facilityId, accountSystemIdDetails);
        }
    }
}
