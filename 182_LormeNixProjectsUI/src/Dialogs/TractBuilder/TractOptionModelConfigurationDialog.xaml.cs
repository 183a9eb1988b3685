/*
 * WPF dialog window whose view model is set through Unity's Dependency property injection and kept
 * as the window's DataContext, so XAML bindings resolve against it.
 */
using System.Windows;
using Unity;

namespace LormeNix.Projects.UI.Dialogs.TractBuilder
{
    public partial class TractOptionModelConfigurationDialog : Window
    {
        public TractOptionModelConfigurationDialog()
        {
            InitializeComponent();
        }

        [Dependency]
        public TractOptionModelConfigurationViewModel ViewModel
        {
            get
            {
                // The as cast yields null instead of throwing when DataContext is unset or holds
                // another type.
                return this.DataContext as TractOptionModelConfigurationViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
    }
}
