/*
 * Hosts the job creator window, whose view model is injected through the Dependency-marked
 * ViewModel property and lives in DataContext. A caller may pick the starting tab with
 * SetInitialTabIndex, which is applied when the window loads, so it must be called before the
 * window is shown.
 */
using System.Windows;
using System.Windows.Input;
using Unity;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    public partial class JobCreator : Window
    {
        #region Field

        /// <summary>
        /// Stays 0 unless SetInitialTabIndex is called, so the first tab is selected by default.
        /// </summary>
        private int _initialTabIndex;

        #endregion

        #region Constructors
        public JobCreator()
        {
            InitializeComponent();
            Loaded += JobCreator_Loaded;
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// The view model to use for the dialog.
        /// </summary>
        [Dependency]
        public JobCreatorViewModel ViewModel
        {
            get
            {
                return DataContext as JobCreatorViewModel;
            }
            set
            {
                DataContext = value;
            }
        }

        public void SetInitialTabIndex(int index)
        {
            _initialTabIndex = index;
        }
        #endregion

        #region [Event Handling]

        /// <summary>
        /// Called on Mouse Down for Maintenance Center Personalization Context Menu
        /// </summary>
        private void MaintenanceModeButtonImage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if(e.ChangedButton == MouseButton.Left)
            {
                // Only an Image sender opens its context menu; placing the menu on the image and
                // marking the event handled keeps the click from reaching other handlers.
                if(sender is System.Windows.Controls.Image context)
                {
                    var menu = context.ContextMenu;
                    menu.PlacementTarget = context;
                    menu.IsOpen = true;
                    e.Handled = true;
                }
                
            }
           
        }
        private void JobCreator_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first applies the initial tab only once, so a later Loaded event
            // cannot reset a tab the user has since chosen.
            Loaded -= JobCreator_Loaded;

            ViewModel.SelectedIndex = _initialTabIndex;
        }
        #endregion [/Event Handling/]

    }
}
