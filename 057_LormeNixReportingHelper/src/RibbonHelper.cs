/*
 * Selects a ribbon tab by id on a deferred dispatcher callback.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System;
using System.Windows.Threading;

namespace LormeNix.Reporting.Helper
{
	public static class RibbonHelper
	{
		public static void SelectRibbonTabById(Ribbon ribbon, string tabId)
		{
			// Queued at Normal priority so it runs after the current work; if no active tab has
			// the id, the selection stays as it is.
			Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
			{
				foreach (Tab tab in ribbon.ActiveTabs)
				{
					if (tab.Id == tabId)
					{
						ribbon.SelectedTab = tab;
						return;
					}
				}
			}), DispatcherPriority.Normal);
		}
	}
}
