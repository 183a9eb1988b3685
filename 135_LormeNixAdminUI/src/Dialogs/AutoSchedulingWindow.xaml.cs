/*
 * Dialog code-behind that loads its XAML and keeps a Unity-injected view model as its DataContext.
 */
using LormeNix.Materials.ModelAccess.Entity;
using System.Windows;
using Unity;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for AutoSchedulingWindow.xaml
    /// </summary>
    public partial class AutoSchedulingWindow : Window
    {
        public AutoSchedulingWindow()
        {
            InitializeComponent();
        }

        [Dependency]
        public AutoSchedulingWindowViewModel ViewModel
        {
            get
            {
                return (AutoSchedulingWindowViewModel)this.DataContext;
            }

            set
            {
                // Unlike the other dialogs here, this setter assigns even when the value is
                // already the DataContext.
                this.DataContext = value;
            }
        }
    }
}
