/*
 * Runs a dialog that resizes its two-part toolbar to the list column and rebuilds the
 * default-value template on request. On load it subscribes to property-change notices from the
 * DataContext and sizes the toolbar. On unload it unsubscribes. A notice named
 * "RefreshDefaultDataTemplate" installs a new template selector, and dragging the splitter resizes
 * the toolbar again.
 */
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.View.Selectors;

namespace LormeNix.Reporting.View.Designer {
    ///<summary>
    /// Logic for ReportParametersExWindow.xaml
    ///</summary>
    public partial class ReportParametersExWindow : BaseWindow
    {
        ///<summary>
        /// Constructor for the class.
        ///</summary>
        public ReportParametersExWindow()
        {
            InitializeComponent();

            WindowHelper.MakeDialogWindow( this );

            Loaded += ReportParametersExWindow_Loaded;
            Unloaded += ReportParametersExWindow_Unloaded;
        }

        private void ReportParametersExWindow_Loaded( object sender, System.Windows.RoutedEventArgs e )
        {
            // Detaching the handler here means the subscription and first sizing happen only on
            // the first Loaded event.
            Loaded -= ReportParametersExWindow_Loaded;

            System.ComponentModel.INotifyPropertyChanged notify = DataContext as System.ComponentModel.INotifyPropertyChanged;
            if( notify != null )
            {
                notify.PropertyChanged += PropertyChangeSource_PropertyChanged;
            }

            AdjustToolbar();
        }

        private void ReportParametersExWindow_Unloaded( object sender, System.Windows.RoutedEventArgs e )
        {
            Unloaded -= ReportParametersExWindow_Unloaded;

            System.ComponentModel.INotifyPropertyChanged notify = DataContext as System.ComponentModel.INotifyPropertyChanged;
            if( notify != null )
            {
                notify.PropertyChanged -= PropertyChangeSource_PropertyChanged;
            }
        }

        private void PropertyChangeSource_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if( e.PropertyName == "RefreshDefaultDataTemplate" )
            {
                // Assigning a fresh selector instance changes the property value, so the presenter
                // picks its template again.
                _defaultValueContentPresenter.ContentTemplateSelector = new ParameterDefaultTemplateSelector();
            }
        }

        private void DividerGridSplitter_DragDelta( object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e )
        {
            AdjustToolbar();
        }

        private void AdjustToolbar()
        {
            // The toolbar is split using the list column's current Width value.
            ToolbarHelper.AdjustTwoPartToolbar( _toolbarBorder, _leftToolbarStackPanel, _rightToolbarStackPanel, _listColumnDefinition.Width.Value );
        }
    }
}
