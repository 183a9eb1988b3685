/*
 * Dialog contract for numbering systems, with a hook to refresh the sequence length binding on
 * demand.
 */
using System.Windows;

namespace LormeNix.Admin.UI.Dialogs.Numbering
{
    public interface INumberingSystemWindowView
    {
        NumberingSystemWindowViewModel ViewModel { get; set; }
        void RefreshSequenceLengthBinding();

        Window Owner { set; get; }
        bool? ShowDialog();
    }
}
