using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Controls
{
    /// <summary>
    /// A text box whose text is a link (an e-mail address, a web address): a click on it with Ctrl
    /// held, or a double click, runs the navigating command with the text.
    /// </summary>
    public class HyperlinkBox : TextBox
    {
        public static readonly DependencyProperty NavigatingCommandProperty =
            DependencyProperty.Register("NavigatingCommand", typeof(ICommand), typeof(HyperlinkBox), new PropertyMetadata(null));

        public ICommand NavigatingCommand
        {
            get { return (ICommand)GetValue(NavigatingCommandProperty); }
            set { SetValue(NavigatingCommandProperty, value); }
        }

        /// <summary>
        /// Runs the navigating command with the text, where there is text and the command can run.
        /// </summary>
        public bool Navigate()
        {
            if (string.IsNullOrWhiteSpace(Text) || NavigatingCommand == null || !NavigatingCommand.CanExecute(Text))
            {
                return false;
            }

            NavigatingCommand.Execute(Text);
            return true;
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            if ((IsReadOnly || Keyboard.Modifiers == ModifierKeys.Control) && Navigate())
            {
                e.Handled = true;
            }
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            e.Handled = Navigate();
        }
    }
}
