/*
 * Code-behind for the process-output dialog window. A wait cursor is shown from the start of XAML
 * initialization until the window's Loaded event restores the original cursor. Unity supplies the
 * view model, which becomes the DataContext. Ctrl+F opens the item search panel, and a bindable
 * command runs on preview mouse down while the progress bar is not indeterminate.
 */
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls;
using LormeNix.Reporting.Resources;
using Unity;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;

namespace LormeNix.Reporting.UI.ProcessOutput
{
    /// <summary>
    /// Interaction logic for ProcessOutputWindow.xaml
    /// </summary>
    public partial class ProcessOutputWindow
    {
        private WindowWaitCursorOverride _cursorOverride;

        public ProcessOutputWindow()
        {
            // Created before InitializeComponent so that BeginInit, which XAML loading invokes,
            // already has an override to apply.
            _cursorOverride = new WindowWaitCursorOverride(this);
            Loaded += OnLoaded;
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
            WindowHelper.FixupActiproPopupButtonTheme(_previewButton);
            WindowHelper.FixupActiproPopupButtonTheme(_printButton);
            WindowHelper.FixupActiproPopupButtonTheme(_processSchemeButton);
        }

        #region public properties
        /// <summary>
        /// Unity property injection sets this, which sets DataContext; the getter returns null when
        /// DataContext holds some other type.
        /// </summary>
        [Dependency]
        public ProcessOutputViewModel ViewModel
        {
            get { return DataContext as ProcessOutputViewModel; }
            set { DataContext = value; }
        }

        public ICommand MouseDownCommand
        {
            get { return (ICommand) GetValue(MouseDownCommandProperty); }
            set { SetValue(MouseDownCommandProperty, value); }
        }

        public static DependencyProperty MouseDownCommandProperty =
            DependencyProperty.Register("MouseDownCommand", typeof (ICommand), typeof (ProcessOutputWindow));

        public object MouseDownCommandParameter
        {
            get { return GetValue(MouseDownCommandParameterProperty); }
            set { SetValue(MouseDownCommandParameterProperty, value); }
        }

        public static DependencyProperty MouseDownCommandParameterProperty =
            DependencyProperty.Register("MouseDownCommandParameter", typeof (object), typeof (ProcessOutputWindow));
        #endregion

        public override void BeginInit()
        {
            // The null check matters because OnLoaded clears the field, so BeginInit calls after
            // loading do not apply the wait cursor again.
            _cursorOverride?.ApplyWaitCursor();
            base.BeginInit();
        }

        #region event handlers

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // The command is skipped while the progress bar is indeterminate; the base call still
            // runs, so the event continues either way.
            if (!_feedbackProgressBar.IsIndeterminate && MouseDownCommand != null &&
                MouseDownCommand.CanExecute(MouseDownCommandParameter))
            {
                MouseDownCommand.Execute(MouseDownCommandParameter);
            }
            base.OnPreviewMouseDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // HasFlag tests only that Control is held, so Ctrl+Shift+F also opens the search
            // panel.
            if (e.Key == Key.F && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control))
            {
                _itemsSelectionUC.ShowSearchPanel();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Restores the cursor once, and clearing the field stops any later restore or reapply.
            if (_cursorOverride != null)
            {
                _cursorOverride.RestoreOriginalCursor();
                _cursorOverride = null;
            }
        }

        #endregion

    }
}
