/*
 * Code-behind for a ribbon tab whose view model is injected by the Unity container through the
 * ViewModel property and stored as the DataContext the XAML binds to. Its preview handler marks
 * keyboard-focus changes inside a ribbon control as handled, so that control does not take focus.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using Unity;

namespace LormeNix.Dashboard.UI.Ribbons
{
    /// <summary>
    /// Interaction logic for HomeTab.xaml
    /// </summary>
    public partial class HomeTab : Tab
    {
        #region Constructors

        public HomeTab()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        [Dependency]
        public HomeTabViewModel ViewModel
        {
            // The view model lives only in DataContext; there is no separate backing field, so
            // replacing DataContext elsewhere changes what this returns.
            get { return (HomeTabViewModel)DataContext; }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        #endregion Properties

        #region Event Handlers

        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
        private void RibbonControl_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Handling the preview event cancels the focus change before GotKeyboardFocus fires.
            e.Handled = true;
        }

        #endregion
    }
}
