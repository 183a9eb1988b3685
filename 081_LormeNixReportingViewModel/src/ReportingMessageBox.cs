using System.Windows;

namespace LormeNix.Reporting.ViewModel
{
    /// <summary>
    /// The message box of the report windows: a WPF message box over the given window (or the
    /// active one), with the reporting title the caller passes.
    /// </summary>
    public static class ReportingMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon = MessageBoxImage.None)
        {
            return MessageBox.Show(messageBoxText, caption, button, icon);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return owner == null ? Show(messageBoxText, caption, button, icon) : MessageBox.Show(owner, messageBoxText, caption, button, icon);
        }
    }
}
