/*
 * Code-behind for a settings dialog built around a property grid, which remembers the help context
 * it was opened for. Validation errors from the grid are rewritten to show the most readable
 * message available. Double-clicking a combo box's text area steps its selection forward and wraps
 * around at the end. Opening a colour popup moves focus into its colour picker once the dispatcher
 * is idle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using LormeNix.Reporting.Helper;
using System.Reflection;
using System.Windows.Threading;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.Controls;
using System;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for ReportDefinitionSettingsWindow.xaml
    /// </summary>
    public partial class ReportDefinitionSettingsWindow
        : BaseWindow
    {
        public enum HelpContextKey
        {
            ViewerOpen,
            ProcessOutput,
            ComposerBlock,
            ComposerReport,
            DesignerDefaults,
            PreviewSettings,
            SelectReport,
            ProcessingCommand,
            SchemeReport,
            PrerequisiteCommand
        }

        #region Instance Variables (1) 

        /// <summary>
        /// Set once in the constructor and exposed only through the read-only HelpContext property.
        /// </summary>
        private HelpContextKey _helpContext;

        #endregion Instance Variables 

        #region Constructor (1) 

        public ReportDefinitionSettingsWindow(HelpContextKey helpContext)
        {
            _helpContext = helpContext;

            InitializeComponent();

            WindowHelper.MakeDialogWindow(this);
        }

        #endregion Constructor 

        #region Properties (1) 

        public HelpContextKey HelpContext
        {
            get { return _helpContext; }
        }

        #endregion Properties 

        #region Event Handlers (4) 

        private void OnPropertyGridValidationError(object sender, ValidationErrorEventArgs e)
        {
            // When no better message is found, the helper returns an empty string and the error
            // keeps its existing content.
            string errorMessage = GetValidationErrorMessage(e.Error);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                e.Error.ErrorContent = errorMessage;
            }
        }

        private static string GetValidationErrorMessage(ValidationError error)
        {
            if (error != null)
            {
                // An exception thrown by a setter that is invoked through reflection arrives
                // wrapped in TargetInvocationException, so the inner exception holds the readable
                // message.
                if (error.Exception is TargetInvocationException && error.Exception.InnerException != null)
                {
                    return error.Exception.InnerException.Message;
                }

                // Otherwise the existing content is shown as text; a null error or null content
                // yields the empty string.
                if (error.ErrorContent != null)
                {
                    return error.ErrorContent.ToString();
                }
            }

            return string.Empty;
        }

        private void ComboBox_OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                if (IsClickOnTextArea(e))
                {
                    if (comboBox.Items.Count > 0)
                    {
                        // Cycles the selection. With three items, index 0 goes to 1, 1 goes to 2,
                        // and 2 wraps to 0. With nothing selected the index is -1, which also
                        // becomes 0.
                        if (comboBox.SelectedIndex < comboBox.Items.Count - 1)
                        {
                            comboBox.SelectedIndex++;
                        }
                        else
                        {
                            comboBox.SelectedIndex = 0;
                        }
                        // Marking the event handled stops later handlers from also acting on the
                        // double-click. With an empty list the event passes on untouched.
                        e.Handled = true;
                    }
                }
            }
        }

        private bool IsClickOnTextArea(MouseButtonEventArgs e)
        {
            // walk up the elements below the click; the ComboBox's text area is an unnamed ToggleButton
            DependencyObject element = e.OriginalSource as DependencyObject;
            // The walk stops at e.Source, the element the handler is attached to, so toggle
            // buttons outside the combo box are never checked. A named ToggleButton is skipped and
            // the search goes on upward.
            while (element != null && element != e.Source)
            {
                ToggleButton toggleButton = element as ToggleButton;
                if (toggleButton != null && string.IsNullOrEmpty(toggleButton.Name))
                {
                    return true;
                }

                element = VisualTreeHelper.GetParent(element);
            }

            return false;
        }

        private void OnColourSettingPopupOpened(object sender, RoutedEventArgs e)
        {
            PopupEditBox popup = e.Source as PopupEditBox;
            if (popup != null)
            {
                PopupColoursUC popupColours = popup.PopupContent as PopupColoursUC;
                if (popupColours != null)
                {
                    // Focus is deferred to ContextIdle so it runs after the popup has finished
                    // opening. Focus is wrapped as Func<bool> because it returns a bool.
                    Dispatcher.BeginInvoke(new Func<bool>(popupColours.Focus),
                        DispatcherPriority.ContextIdle);
                }
            }
        }

        #endregion Event Handlers 
    }
}
