using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.SyncService;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The contract of <see cref="CompanyProfileBlockRelationManagerBC"/>, as the projects screens (part 182) are handed it.
    /// </summary>
    public partial interface ICompanyProfileBlockRelationManagerBC
    {
        CompanyProfileBlockRelation GetCompanyProfileBlockRelation(Guid companyProfileId, IConfigurationBlock configurationBlock);
    }
}
