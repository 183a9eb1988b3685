using Unity;

using LormeNix.Admin.UI.ViewModels;

using System.ComponentModel;
using System.Windows;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for AddRemoveWorkStationRibbonWindow.xaml
    /// </summary>
    public partial class AddRemoveWorkStationRibbonWindow : Window
    {
        #region Properties

        /// <summary>
        /// ViewModel for AddRemoveWorkStationRibbonWindow.xaml
        /// </summary>
        [Dependency]
        public AddRemoveWorkStationRibbonWindowViewModel ViewModel
        {
            get { return (AddRemoveWorkStationRibbonWindowViewModel)DataContext; }
            set
            {
                // Assigns only when the view model differs from the current DataContext.
                if (value != DataContext)
                    DataContext = value;
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public AddRemoveWorkStationRibbonWindow()
        {
            InitializeComponent();
        }

        #endregion Constructor

        /// <summary>
        /// Overriding the method that is called when the Ribbon Window is closing
        /// </summary>
        /// <param name="e">Cancel Event Args</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Raises the Closing event before any pending changes are cancelled.
            base.OnClosing(e);

            // A close without a DialogResult, such as through the title bar, discards pending
            // workstation changes through CancelCommand; any set DialogResult keeps them.
            if (!DialogResult.HasValue)
                ViewModel.CancelCommand.Execute();
        }
    }
}
