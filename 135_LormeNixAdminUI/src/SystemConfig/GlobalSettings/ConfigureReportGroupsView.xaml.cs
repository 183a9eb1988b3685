using System;
using System.ComponentModel;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.UI.Controls;
using Unity;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
	/// <summary>
	/// Interaction logic for ConfigureReportGroupsView.xaml
	/// </summary>
	[FusionInjection("OperatingCompanyGlobalSettings", 5)]
	public partial class ConfigureReportGroupsView : TabItem, IConfigureReportGroupsView
	{
		private readonly ReportGroupRelationshipConfigurationUC _reportGroupRelationshipUC = new ReportGroupRelationshipConfigurationUC();

		public ConfigureReportGroupsView()
		{
			InitializeComponent();
			// CurrentChanging fires before the selection moves, so a switch can be vetoed.
			_configureReportGroupTabControl.Items.CurrentChanging += Items_CurrentChanging;
		}

		public Control ReportGroupDetails
		{
			get => _reportGroupDetailsContentControl.Content as Control;
			set => _reportGroupDetailsContentControl.Content = value;
		}

		/// <summary>
		/// This will handle the event when switching to a different tab item, it gives a chance to check data changed before switching
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Items_CurrentChanging(object sender, CurrentChangingEventArgs e)
		{
			// ViewModel's method OnSwitchTabItem will return true if no data change or data changed and user confirmed switching
			if (!ViewModel.OnSwitchTabItem(((ICollectionView)sender).CurrentPosition))
			{
				// CurrentItem is still the tab being left, because the change has not happened
				// yet.
				object current = ((ICollectionView)sender).CurrentItem;

				// Don't switch to the target tab item if there is data change
				e.Cancel = true;
				// Cancelling the event alone may still leave the tab control showing the target
				// tab, so selection is set back to the tab being left.
				_configureReportGroupTabControl.SelectedItem = current;
			}
		}

		[Dependency]
		public ConfigureReportGroupsViewModel ViewModel
		{
			get => (ConfigureReportGroupsViewModel)DataContext;
			set
			{
				// Assigning the same instance again would needlessly reset the bindings.
				if (value != DataContext)
					DataContext = value;
			}
		}
		
		public void SetFocusOnNameField()
		{
			if (null == _reportGroupDetailsContentControl) return;
			// When no AlmedexTextBox named _nameTextBox is found, nothing gets focus.
			var nameTextBox = ((Control)_reportGroupDetailsContentControl.Content).FindName("_nameTextBox") as AlmedexTextBox;
			nameTextBox?.Focus();
		}

		public void SetReportGroupDetails(Type selectedObjectType)
		{
			// Every type other than ReportGroup shares the one relationship control.
			ReportGroupDetails = selectedObjectType == typeof(ReportGroup) ? (Control)ViewModel.ReportGroupConfigurationUCViewModel.View : _reportGroupRelationshipUC;
		}
	}
}
