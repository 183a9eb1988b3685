/*
 * Adds tool-window docking settings to DockingItemViewModel: the default dock side, the dock group
 * and whether the tool starts auto-hidden.
 */
using System.Linq.Expressions;
using ActiproSoftware.Windows.Controls;

namespace LormeNix.Foundation.UI.ViewModel
{
	public class ToolItemViewModel : DockingItemViewModel
	{
		private Side _defaultDockSide;
		private string _dockGroup;
		private bool _isInitiallyAutoHidden;

		#region DefaultDockSide

		public Side DefaultDockSide
		{
			get { return _defaultDockSide; }
			set { SetProperty(ref _defaultDockSide, value, () => DefaultDockSide); }
		}

		#endregion

		#region DockGroup

		public string DockGroup
		{
			get { return _dockGroup; }
			set { base.Set(ref _dockGroup, value, nameof(DockGroup)); }
		}

		#endregion

		#region IsInitiallyAutoHidden

		public bool IsInitiallyAutoHidden
		{
			get { return _isInitiallyAutoHidden; }
			set { base.Set(ref _isInitiallyAutoHidden, value, nameof(IsInitiallyAutoHidden)); }
		}

		#endregion
	}
}
