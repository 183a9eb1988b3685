/*
 * Supplies ribbon action contexts for the dashboard by delegating to the first user-selected
 * gadget that is active and implements IActionableGadget. When no such gadget exists, callers get
 * ActionContext.Empty, or a one-element sequence of it for the multiple form, never null.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Dashboard.UI.Docking;
using LormeNix.Management.Common.UI.Ribbons.Actions;

namespace LormeNix.Dashboard.UI
{
	public sealed class DashboardActionContextProvider : IActionContextProvider
	{
		private readonly IDashboardController _dashboardController;

		public DashboardActionContextProvider(IDashboardController dashboardController)
		{
			_dashboardController = dashboardController;
		}

		public ActionContext GetSingleContext()
		{
			return GetGadgetWithContext()?.GetSingleContext() ?? ActionContext.Empty;
		}

		public IEnumerable<ActionContext> GetMultipleContexts()
		{
			return GetGadgetWithContext()?.GetMultipleContexts() ?? new[] {ActionContext.Empty};
		}

		private IActionableGadget GetGadgetWithContext()
		{
			// If several gadgets are active, the order of UserSelectedGadgets decides which one
			// supplies the contexts.
			return _dashboardController.UserSelectedGadgets.Where(userSelectedGadget => userSelectedGadget.IsActive)
				.Select(userSelectedGadget => userSelectedGadget.Gadget).OfType<IActionableGadget>().FirstOrDefault();
		}
	}
}
