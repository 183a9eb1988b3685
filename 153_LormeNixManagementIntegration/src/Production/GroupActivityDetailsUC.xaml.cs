/*
 * WPF code-behind that only builds the control's XAML layout when constructed, with no logic or
 * state.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Management.Integration.Production
{
    /// <summary>
    /// Interaction logic for GroupActivityDetailsUC.xaml
    /// </summary>
    public partial class GroupActivityDetailsUC : UserControl
    {
        public GroupActivityDetailsUC()
        {
            // Builds the elements declared in the XAML; named elements stay null until this
            // returns.
            InitializeComponent();
        }
    }
}
