using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessLogic.OperationsCostsManagement;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.SyncService;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The contract of <see cref="TaxRateGroupManagerBC"/>, as the projects screens (part 182) are handed it.
    /// </summary>
    public interface ITaxRateGroupManagerBC
    {
        void DisableRefreshOnTaxRateGroup(Guid taxRateGroupId, IAdminSyncManager syncManager);

        void EnableRefreshOnTaxRateGroup(Guid taxRateGroupId);
    }
}
