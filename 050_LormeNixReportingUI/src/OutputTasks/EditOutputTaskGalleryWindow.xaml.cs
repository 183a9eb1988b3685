/*
 * Code-behind for the add or edit gallery dialog; Unity injects the view model as DataContext, and
 * keyboard focus goes to the name box once the window has loaded.
 */
using LormeNix.Reporting.Helper;
using System.Windows;
using Unity;

namespace LormeNix.Reporting.UI.OutputTasks
{
    public partial class EditOutputTaskGalleryWindow : Window
    {
        #region Constructor...
        public EditOutputTaskGalleryWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
            Loaded += OnLoaded;
        }
        #endregion

        #region Properties...

        /// <summary>
        /// Unity property injection; the value lives only in DataContext.
        /// </summary>
        [Dependency]
        public EditOutputTaskGalleryViewModel ViewModel
        {
            get { return DataContext as EditOutputTaskGalleryViewModel; }
            set { DataContext = value; }
        }

        #endregion

        #region Private methods...
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing keeps later Loaded events from moving focus back to the name box.
            Loaded -= OnLoaded;
            _editNameTextBox.Focus();
        }

        #endregion
    }
}
