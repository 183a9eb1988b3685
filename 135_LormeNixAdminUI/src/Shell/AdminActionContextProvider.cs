using System.Collections.Generic;
using LormeNix.Management.Common.UI.Ribbons.Actions;

namespace LormeNix.Admin.UI.Shell
{
    /// <summary>
    /// The admin shell's action context: its organizations have no action context type, so the
    /// actions tab always gets the empty context.
    /// </summary>
    public sealed class AdminActionContextProvider : IActionContextProvider
    {
        public ActionContext GetSingleContext()
        {
            return ActionContext.Empty;
        }

        public IEnumerable<ActionContext> GetMultipleContexts()
        {
            return new[] { GetSingleContext() };
        }
    }
}
