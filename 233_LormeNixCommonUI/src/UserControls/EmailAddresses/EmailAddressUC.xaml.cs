/*
 * Code-behind for an e-mail address control: it exposes the DataContext as a typed view model and
 * writes a text box's Text binding back to its source when focus leaves that box for another focus
 * scope.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace LormeNix.Common.UI.UserControls.EmailAddresses
{
    /// <summary>
    /// Interaction logic for EmailAddressUC.xaml
    /// </summary>
    public partial class EmailAddressUC : UserControl
    {
        public EmailAddressUC()
        {
            InitializeComponent();
        }

        public EmailAddressUCViewModel ViewModel
        {
            // A DataContext of any other type makes this cast throw; a null one returns null.
            get { return (EmailAddressUCViewModel) DataContext; }
            set
            {
                if (value != DataContext)
                    DataContext = value;
            }
        }

        private void _emailAddressHyperlinkBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // This runs when the new focus is not a DependencyObject or lies in a different focus
            // scope; moves within the same scope skip it.
            if (!(e.NewFocus is DependencyObject) || !FocusManager.GetFocusScope(e.OldFocus as DependencyObject).Equals(FocusManager.GetFocusScope(e.NewFocus as DependencyObject)))
            {
                var prevFocus = e.OldFocus as FrameworkElement;

                if (prevFocus is System.Windows.Controls.Primitives.TextBoxBase)
                {
                    // Only the Text binding is pushed, and only when one exists.
                    System.Windows.Data.BindingExpression expression = prevFocus.GetBindingExpression(TextBox.TextProperty);
                    if (expression != null)
                        expression.UpdateSource();
                }
            }
        }
    }
}
