using System.Windows;
using System.Windows.Controls;
using LormeNix.Common.UI.Libs;
using LormeNix.Common.UI.Events;

namespace LormeNix.Materials.View.Composite
{
    /// <summary>
    /// Interaction logic for CompositePropertiesUserControl.xaml
    /// </summary>
    public partial class CompositePropertiesUserControl : UserControl
    {
        #region Properties

        /// <summary>
        /// Get the ViewModel of the view.
        /// </summary>
        public CompositePropertiesViewModel ViewModel
        {
            get
            {
                // Returns null until a CompositePropertiesViewModel is set as DataContext, so
                // callers must handle null.
                return this.DataContext as CompositePropertiesViewModel;
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public CompositePropertiesUserControl()
        {
            InitializeComponent();

            // Init runs on Loaded rather than here because the DataContext is usually not assigned
            // yet during construction.
            this.Loaded += CompositePropertiesUserControl_Loaded;
        }

        /// <summary>
        /// Initialize the viewmodel when the user control is done loading
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CompositePropertiesUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Init passes the view so the view model can hide the Modifiable column; if no view
            // model is set yet, nothing happens.
            this.ViewModel?.Init( this );
        }

        /// <summary>
        /// Marking the request handled stops the grid from scrolling sideways when a cell gets
        /// focus.
        /// </summary>
        private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Disable horizontal scrolling.
            e.Handled = true;
        }

        #endregion
    }
}
