/*
 * WPF dialog window whose view model is supplied by Unity property injection and stored as its
 * DataContext. The interface exposes the owner and modal display, and callers can push the
 * sequence-length text back to its source.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.Dialogs.Numbering
{
    /// <summary>
    /// Interaction logic for NumberingSystemWindowView.xaml
    /// </summary>
    public partial class NumberingSystemWindowView : Window, INumberingSystemWindowView
    {
        public NumberingSystemWindowView()
        {
            InitializeComponent();
        }

        [Unity.Dependency]
        public NumberingSystemWindowViewModel ViewModel
        {
            get => (NumberingSystemWindowViewModel)DataContext;
            set { if (value != DataContext) { DataContext = value; } }
        }

        public void RefreshSequenceLengthBinding()
        {
            // Writes the text box's current text into its bound property now rather than waiting
            // for the binding's own trigger; does nothing if no binding is set.
            _textBoxSequenceLength.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }

        #region INumberingSystemWindowView Contracts
        /// <summary>
        /// Explicit implementations forward to the inherited Window members.
        /// </summary>
        Window INumberingSystemWindowView.Owner { get => Owner; set => Owner = value; }
        bool? INumberingSystemWindowView.ShowDialog() => ShowDialog();
        #endregion
    }
}
