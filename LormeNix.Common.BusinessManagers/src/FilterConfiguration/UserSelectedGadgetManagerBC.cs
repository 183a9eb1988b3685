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

        /// <summary>
        /// The name a gadget's window has in the dashboard's layout: from its id alone, so the same
        /// gadget always has the same name, and a valid element name (a letter, then the id's digits).
        /// </summary>
        public string GenerateUniqueName(Guid userSelectedGadgetId)
        {
            return "G" + userSelectedGadgetId.ToString("N");
        }
    }
}
