/*
 * A window that hosts a reporting-item selection control, shown either as the application's main
 * window or as a dialog. A wait cursor is applied when markup loading starts, through the
 * BeginInit override, and restored once on Loaded. The UI settings name prefix comes from the
 * PersistFor value. Ctrl+F opens the control's search panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LormeNix.Reporting.Controls.WindowStates;
using LormeNix.Reporting.View.Enumerations;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
namespace LormeNix.Reporting.View
{
    /// <summary>
    /// Interaction logic for OpenDesignReportingItemWindow.xaml
    /// </summary>
    public partial class OpenDesignReportingItemWindow : BaseWindow
    {

        #region Constructor

        public OpenDesignReportingItemWindow(PersistFor persistFor) : this(false, persistFor) { }
        /// <summary>
        /// Constructor
        /// </summary>
        public OpenDesignReportingItemWindow(bool asMainWindow, PersistFor persistFor)
		{
            // The prefix is set first, before the markup is loaded.
            UISettings.SetNamePrefix(this, persistFor.ToString());
            Loaded += OnLoaded;
            // This must exist before InitializeComponent, because loading the markup calls
            // BeginInit, and the override uses this field.
            _cursorOverride = new WindowWaitCursorOverride(this);

            InitializeComponent();

			if (asMainWindow)
			{
				WindowHelper.MakeMainWindow(this);
			}
			else
			{
				WindowHelper.MakeDialogWindow(this);
			}
        }
        public override void BeginInit()
        {
            _cursorOverride.ApplyWaitCursor();
            base.BeginInit();
        }

        #endregion

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // HasFlag also matches when other modifiers are held, so Ctrl+Shift+F opens the search
            // panel too.
            if (e.Key == Key.F && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control))
            {
                _reportingItemSelectionUC.ShowSearchPanel();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }


        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The cursor is restored on the first load only; the field is then cleared, so later
            // Loaded events do nothing.
            if (_cursorOverride != null)
            {
                _cursorOverride.RestoreOriginalCursor();
                _cursorOverride = null;
            }
        }

        LormeNix.Reporting.SystemHelper.WindowWaitCursorOverride _cursorOverride;

    }
}
