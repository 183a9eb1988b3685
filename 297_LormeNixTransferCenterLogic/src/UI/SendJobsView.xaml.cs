using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LormeNix.Foundation.Utilities;
using LormeNix.TransferCenter.Logic.UISettings;
using Unity;

namespace LormeNix.TransferCenter.Logic.UI
{
    /// <summary>
    /// Interaction logic for SendJobsView.xaml.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [SendJobsView.PersistsSettings]
    public sealed partial class SendJobsView : TabItem
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SendJobsView"/> class.
        /// </summary>
        public SendJobsView()
        {
            InitializeComponent();

            Loaded += OnLoaded;
        }
        #endregion

        #region Dependency Properties

        [Dependency]
        internal SendJobsViewModel ViewModel
        {
            // Returns null whenever the DataContext is not a SendJobsViewModel, so callers that
            // run early have to allow for that.
            get { return DataContext as SendJobsViewModel; }
            set { DataContext = value; }
        }
        #endregion

        #region Local Members
        private static string SettingsGroupName
        {
            get { return "Send"; }
        }

        /// <summary>
        /// Gets the event handler for when the new project tab button is clicked.
        /// </summary>
        /// <value>An event handler delegate.</value>
        public EventHandler NewTabClicked
        {
            get
            {
                return OnNewTabClicked;
            }
        }

        /// <summary>
        /// Called when the plugin property is changed.
        /// </summary>
        /// <param name="sender">The parent that raised the event.</param>
        /// <param name="e">The <see cref="PluginPropertyUpdatedEventArgs" /> instance containing the event data.</param>
        private void OnPluginPropertyChanged(object sender, PluginPropertyUpdatedEventArgs e)
        {
            // Keep the current override rather than assuming none, so an outer wait cursor is put
            // back instead of being cleared.
            Cursor previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                ViewModel.RefreshJobInformation(e);
            }
            finally
            {
                // Runs even if the refresh throws, so the wait cursor is never left on.
                Mouse.OverrideCursor = previousCursor;
            }
        }

        /// <summary>
        /// Ignores events whose original source is not a TabItem or whose tab does not belong to a
        /// TabControl.
        /// </summary>
        private void RecalculateZIndex(object sender, RoutedEventArgs e)
        {
            TabItem tabItem = e.OriginalSource as TabItem;

            if (tabItem != null)
            {
                TabControl parent = ItemsControl.ItemsControlFromItemContainer(tabItem) as TabControl;

                if (parent != null)
                {
                    // With no selection, tabs 0, 1 and 2 get z-indexes 0, -1 and -2, so each tab
                    // draws over the ones after it.
                    var index = parent.ItemContainerGenerator.IndexFromContainer(tabItem);

                    // Set the tab's z-index as high if it is selected; otherwise, resort the z-index based on the selection order so tabs don't get shuffled around.
                    tabItem.SetValue(Panel.ZIndexProperty, tabItem.IsSelected ? 100000000 : -index);
                }
            }
        }

        /// <summary>
        /// Called when the new project tab button is clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">
        ///     The <see cref="RoutedEventArgs" /> instance containing the event data.
        /// </param>
        private void OnNewTabClicked(object sender, EventArgs e)
        {
            // If the current job is invalid, no job is created and the selection stays put.
            if (ViewModel.IsCurrentJobConfigurationValid())
            {
                ViewModel.SelectedJob = ViewModel.CreateNewJob();
            }
        }

        /// <summary>
        /// Called when the view is loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Skips the scheme refresh when no view model is set, but still applies the layout
            // settings.
            if (ViewModel != null)
            {
                ViewModel.RefreshSchemes();
            }

            UISettingsApplier applier = new UISettingsApplier(this);
            // The group name has to match the subgroup registered in PersistsSettingsAttribute, or
            // the saved settings are not found.
            applier.ApplySettings(_jobsTabControl, new string[] { SettingsGroupName });
        }
        #endregion

        private class PersistsSettingsAttribute : SupportsSettingsPersistenceAttribute
        {
            internal override void RegisterUISettings(SettingsGroup group)
            {
                SettingsGroup settingsGroup = group.RegisterKnownSubGroupId(SettingsGroupName);
                // EditSchemeControl's settings are nested under the Send subgroup, which requires
                // that type to carry the attribute.
                ReflectionHelper.GetCustomAttribute<SupportsSettingsPersistenceAttribute>(typeof(EditSchemeControl), false)
                    .RegisterUISettings(settingsGroup);
            }
        }
    }
}
