using LormeNix.Foundation.UI.Controls.RichText;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LormeNix.Reporting.View.Designer
{
    public partial class ExpressionEditorWindow : BaseWindow
    {
        /// <summary>
        /// Clipboard format names; a paste in either bitmap form or rich text holding a picture is
        /// refused.
        /// </summary>
        private const String _bitmapFormat = "Bitmap";
        private const String _rtfFormat = "Rich Text Format";
        private const String _rtfPictControlWord = @"\pict";

        public ExpressionEditorWindow()
        {
            InitializeComponent();

            WindowHelper.MakeDialogWindow(this);
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            // Each time the window is activated, focus returns to the expression box so the user
            // can type straight away.
            expressionTextBox.Focus();
        }

        private void OnFilterTreeButtonChecked(Object sender, RoutedEventArgs e)
        {
            // There is a strange problem with this output filter button where the checked state
            // of the button is remembered without the OnFilterXButtonChecked method handling the event.
            // I have no idea why this happens, but this is a problem for this method because of the section
            // below for focusing on the window.  When the method handles the Checked event the section
            // below is the only lines of code that will execute.

            // Until I can figure out the root cause of this problem this method will use the IsLoaded
            // property to detect if the control has been handled and not run the section below for focus.
            if (IsLoaded == false)
                return;

            // Focus is deferred to Input priority so it runs after the toggle finishes its own
            // click and focus handling.
            if (sender is ToggleButton toggleButton && toggleButton.IsChecked == true)
                Dispatcher.BeginInvoke(new Action<UIElement>(FocusOnElement), System.Windows.Threading.DispatcherPriority.Input, _treeFilterTextBox);
        }

        private static void FocusOnElement(UIElement element)
        {
            element?.Focus();
        }

        private void OnFilterTextBoxPreviewKeyDown(Object sender, KeyEventArgs e)
        {
            // Enter is swallowed in the filter box so it does not reach the dialog or insert a new
            // line.
            e.Handled = e.Key == Key.Return;
        }

        private void RichTextEditUC_Pasting(Object sender, DataObjectPastingEventArgs e)
        {
            if (sender is RichTextEditUC editControl)
            {
                if (editControl.IsReadOnly)
                {
                    // Read-only editors reject every paste, images or not.
                    e.CancelCommand();
                    return;
                }

                var text = (e.SourceDataObject as System.Windows.DataObject).GetData(_rtfFormat) as string;
                // A \pict control word in the RTF means the pasted text carries an embedded
                // picture.
                bool containsImageData = text?.Contains(_rtfPictControlWord) ?? false;
                bool containsBitmapData = e.FormatToApply == _bitmapFormat;

                if (containsBitmapData || containsImageData)
                {
                    // The warning is queued on the dispatcher so the paste is cancelled before the
                    // modal box opens.
                    Dispatcher.BeginInvoke(new Action(() => MessageBox.Show(this, ReportingResourceHelper.GetResourceString("ExpressionEditor_NoImagesInRichText"), ReportingResourceHelper.GetResourceString("ExpressionEditor_Title"), MessageBoxButton.OK, MessageBoxImage.Warning)));
                    e.CancelCommand();
                }
            }
        }
    }
}
