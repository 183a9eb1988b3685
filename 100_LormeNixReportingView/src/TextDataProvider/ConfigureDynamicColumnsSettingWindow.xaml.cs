/*
 * Code-behind for the dynamic columns dialog. The window is built and made a dialog. On the first
 * Loaded event it runs the selection-changed command attached to the available-columns list and
 * then the one on the used-columns grid. So those commands also run for the initial selection, not
 * only after the user changes it.
 */
namespace LormeNix.Reporting.View.TextDataProvider
{
    using LormeNix.Foundation.UI.Behaviors;
    using LormeNix.Reporting.Helper;

    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for ConfigureDynamicColumnsSettingWindow.xaml
    /// </summary>
    public partial class ConfigureDynamicColumnsSettingWindow
    {
        #region [ Constructor ]

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigureDynamicColumnsSettingWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);

            Loaded += OnLoaded;
        }
        #endregion

        #region [Private Methods ]

        /// <summary>
        /// Reads the command and parameter attached through SelectionChangedBehavior. It runs the
        /// command only when one is set and CanExecute accepts the parameter; otherwise nothing
        /// happens.
        /// </summary>
        private void RaiseSelectionChangedCommand(DependencyObject dependencyObject)
        {
            ICommand selectionChangedCommand = SelectionChangedBehavior.GetSelectionChangedCommand(dependencyObject);
            object commandParameter = SelectionChangedBehavior.GetSelectionChangedCommandParameter(dependencyObject);

            if (selectionChangedCommand != null && selectionChangedCommand.CanExecute(commandParameter))
            {
                selectionChangedCommand.Execute(commandParameter);
            }
        }

        #endregion

        #region [ Event Handlers]
        
        /// <summary>
        /// Invokes the selection changed commands of the column lists after the window has been loaded.
        /// </summary>
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {        
            RaiseSelectionChangedCommand(_availableColumnsListBox);
            RaiseSelectionChangedCommand(_usedColumnsDataGrid);
            // Unsubscribing keeps the commands from running again if Loaded fires a second time,
            // for example after the window re-enters the visual tree.
            Loaded -= OnLoaded;
        }
        #endregion
    }
}
