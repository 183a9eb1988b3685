using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessLogic.FilterConfiguration;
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

        /// <summary>The gadgets a user placed on his dashboard.</summary>
        public IList<UserSelectedGadget> GetAllByUser(Guid userId)
        {
            var gadgets = (IEnumerable)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                UserSelectedGadgetBC.CustomFunction.GetAllGadgetsByUserId, typeof(UserSelectedGadget), userId);
            return gadgets == null ? new List<UserSelectedGadget>() : gadgets.Cast<UserSelectedGadget>().ToList();
        }

        /// <summary>
        /// Whether other users than the given one have the gadget's query on their dashboards (the
        /// server leaves the given user's own gadgets out, so those he has open do not count).
        /// </summary>
        public bool GetGadgetInUse(QueryModel gadget, IEnumerable<UserSelectedGadget> userSelectedGadgets, Guid userId)
        {
            var inUse = (Guid[])TransactionManager.DefaultInstance.ExecuteCustomFunction(
                UserSelectedGadgetBC.CustomFunction.GetInUsePublicGadget, typeof(UserSelectedGadget), userId, new[] { gadget.Id });
            return inUse != null && inUse.Contains(gadget.Id);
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
