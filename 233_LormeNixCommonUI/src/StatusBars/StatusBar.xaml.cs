/*
 * Shows the status bar and takes its StatusBarViewModel through Unity property injection, keeping
 * it as the control's own DataContext.
 */
using System.Windows.Controls;
using Unity;

namespace LormeNix.Common.UI.StatusBars
{
    /// <summary>
    /// Interaction logic for StatusBar.xaml
    /// </summary>
    public partial class StatusBar : UserControl
    {

        public StatusBar()
        {
            InitializeComponent();
        }

        [Dependency]
        public StatusBarViewModel ViewModel
        {
            get
            {
                return (StatusBarViewModel)DataContext;
            }
            set
            {
                // The getter's cast throws if DataContext was set to another type.
                if (value != DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
    }
}
