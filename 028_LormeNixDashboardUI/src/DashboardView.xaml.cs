/*
 * Code-behind for the dashboard window. It exposes the shell id, the shell name and the
 * controller's reporting contexts, and it loads and saves the ribbon and quick-access-toolbar
 * customizations. It also ties saving to the window lifecycle. Closing is cancelled unless the
 * associated shells have closed and the controller saves. Losing focus to an unrelated window
 * triggers a save once the deactivation has finished.
 */
using System;
using System.Linq;
using System.Windows;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.OnlineHelpClient;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Themes;
using LormeNix.Infrastructure.AuditTracking.UI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Management.Settings;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.UI.Interfaces;

namespace LormeNix.Dashboard.UI
{
	public partial class DashboardShell : ISetReportingMultiDataContext, IShellView
	{
		/// <summary>
		/// A new id for each window, used as the key for its region manager and for the associated
		/// shells it owns.
		/// </summary>
		private readonly Guid _shellId = Guid.NewGuid();
		private readonly CustomizationControlService _customizationControlService;
		private readonly ShellService _shellService;
		private readonly IDashboardController _controller;
		private readonly ManagementUserSettings _managementUserSettings;

		public DashboardShell(ShellService shellService, IDashboardController controller, ManagementUserSettings managementUserSettings)
		{
			shellService.SetHelpSource(this);
			InitializeComponent();
			ThemeManager.Instance.SetRibbonBackstageTheme(_dashboardRibbon);
			ThemeManager.Instance.ThemeChanged += ThemeChanged;
			_shellService = shellService;
			_controller = controller;
			_managementUserSettings = managementUserSettings;
			Loaded += OnLoaded;
			_customizationControlService = new CustomizationControlService(this);
			// This is the default view model; DashboardShellLauncher later assigns a
			// container-resolved one through the ViewModel setter.
			ViewModel = new DashboardShellViewModel(this, shellService);
		}

		private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();

		public DashboardShellViewModel ViewModel
		{
			get { return (DashboardShellViewModel) DataContext; }
			set
			{
				// Skips assigning an equal view model, which avoids a needless DataContext change
				// and rebinding.
				if (!Equals(value, DataContext))
				{
					DataContext = value;
				}
			}
		}

		public string ShellName
		{
			get { return ShellNames.DashboardShell; }
		}

		public Guid ShellId
		{
			get { return _shellId; }
		}

		public System.Collections.Generic.IEnumerable<ExternalDataContext> DataContexts
		{
			get
			{
				return _controller.ReportingContexts;
			}
		}

		void IShellView.Show()
		{
			base.Show();
		}

		bool IShellView.Activate()
		{
			return base.Activate();
		}

		void IShellView.Close()
		{
			base.Close();
		}

		public void UpdateDefaultUserCustomizations()
		{
			_customizationControlService.SaveCustomizations();
			_managementUserSettings.DashboardQuickAccessToolbar = _dashboardRibbon.SerializeQuickAccessToolBarItems();
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
			// Associated shells owned by this one are closed first. SaveChanges is called only if
			// none remain, and either remaining shells or a false result cancels the close.
			ShellManager.CloseAssociatedShellsByOwnerId(ShellId);

			if (ShellManager.GetAssociatedShellCountByOwnerId(ShellId) == 0 && _controller.SaveChanges())
			{
				Facility homeFacility = _facilityManagerBC.GetHomeFacility();

				// The exit message is shown only when this is the last open application window and
				// a home facility exists.
				if (Application.Current.Windows.Count == 1 && homeFacility != null)
				{
					_shellService.DisplayAppExitMessage(homeFacility.ExitMessage);
				}

				_controller.OnShellClosed();
				_customizationControlService.SaveCustomizations();
			}
			else
			{
				e.Cancel = true;
			}
		}

		protected override void OnClosed(System.EventArgs e)
		{
			base.OnClosed(e);
			_managementUserSettings.DashboardQuickAccessToolbar = _dashboardRibbon.SerializeQuickAccessToolBarItems();
			// Removes the help binding added in OnLoaded and unsubscribes the theme handler
			// attached in the constructor.
			CommandBindings.Remove(HelpProvider.CommandBinding);
			ShellManager.DisposeShellResources(this);
			ThemeManager.Instance.ThemeChanged -= ThemeChanged;
		}

		private void ThemeChanged(object sender, System.EventArgs e)
		{
			ThemeManager.Instance.SetRibbonBackstageTheme(_dashboardRibbon);
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			_customizationControlService.LoadCustomizations();

			if (!string.IsNullOrWhiteSpace(_managementUserSettings.DashboardQuickAccessToolbar))
			{
				_dashboardRibbon.DeserializeQuickAccessToolBarItems(_managementUserSettings.DashboardQuickAccessToolbar);
			}

			CommandBindings.Add(HelpProvider.CommandBinding);
		}

		protected override void OnDeactivated(EventArgs e)
		{
			base.OnDeactivated(e);
			// Posted to the dispatcher so the check runs after focus has moved, when
			// Application.Current.Windows reports the newly active window.
			Dispatcher.BeginInvoke((Action)SaveChanges);
		}

		private void SaveChanges()
		{
			Window currentWindow =
				Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);

			if ((currentWindow != null) && (currentWindow != this))
			{
				// A reason dialog defers the save until that dialog itself loses focus. Removing
				// the handler before adding it keeps a single subscription when this path runs
				// again.
				if (currentWindow is RequiredReasonDialog)
				{
					currentWindow.Deactivated -= OnReasonDialogDeactivated;
					currentWindow.Deactivated += OnReasonDialogDeactivated;
				}
				else if (!WindowIsOwned(currentWindow))
				{
					if (!_controller.SaveChanges())
					{
						// A failed save pulls focus back to the dashboard.
						Activate();
					}
				}
			}
		}

		private void OnReasonDialogDeactivated(object sender, EventArgs e)
		{
			((Window)sender).Deactivated -= OnReasonDialogDeactivated;
			Dispatcher.BeginInvoke((Action)SaveChanges);
		}

		/// <summary>
		/// Walks the owner chain recursively: a window counts as owned when it or any ancestor
		/// owner is directly owned by this shell, and a null owner ends the walk.
		/// </summary>
		private bool WindowIsOwned(Window currentWindow)
		{
			if (currentWindow == null) return false;

			return (OwnedWindows.Cast<Window>().Any(x => x == currentWindow)) ||
			       WindowIsOwned(currentWindow.Owner);
		}
	}
}
