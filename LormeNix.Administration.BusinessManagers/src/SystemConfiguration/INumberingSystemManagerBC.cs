using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Collections.Generic;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The contract of <see cref="NumberingSystemManagerBC"/>, as the projects screens (part 182) are handed it.
    /// </summary>
    public partial interface INumberingSystemManagerBC
    {
    }
}
