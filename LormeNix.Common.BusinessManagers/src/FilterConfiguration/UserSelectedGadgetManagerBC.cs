using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    /// <summary>
    /// The manager controller of <see cref="UserSelectedGadget"/>: reads and writes it through the data access
    /// layer and hands its queries on to its business controller's custom functions.
    /// </summary>
    public class UserSelectedGadgetManagerBC : RootEntityManagerBC<UserSelectedGadget, UserSelectedGadgetManagerBC>
    {
        protected override bool Realize(UserSelectedGadget entity)
        {
            return true;
        }
    }
}
