/*
 * Creates the window's view model as its DataContext. It adds the shared help command binding to
 * the help button when the window loads and removes it when the window unloads, so each add is
 * paired with a remove.
 */
namespace LormeNix.DataManager
{
    using System.Windows;

    using LormeNix.Foundation.OnlineHelpClient;

    /// <summary>
    /// Code behind file for the Data Manager application window.
    /// </summary>
    public sealed partial class DataManagerShell
    {
        #region ctors

        public DataManagerShell()
        {
            this.InitializeComponent();
            this.DataContext = new DataManagerShellViewModel();

            Loaded += this.DataManagerShell_Loaded;
            Unloaded += this.DataManagerShell_Unloaded;
        }

        #endregion ctors

        #region event handlers

        private void DataManagerShell_Loaded(object sender, RoutedEventArgs e)
        {
            this._shellHelpButton.CommandBindings.Add(HelpProvider.CommandBinding);
        }

        private void DataManagerShell_Unloaded(object sender, RoutedEventArgs e)
        {
            this._shellHelpButton.CommandBindings.Remove(HelpProvider.CommandBinding);
        }

        #endregion event handlers
    }
}
