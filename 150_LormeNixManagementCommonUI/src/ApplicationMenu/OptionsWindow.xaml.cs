/*
 * WPF options window whose Unity-injected view model is kept as its DataContext, so the XAML
 * bindings resolve against it.
 */
using System.Windows;
using Unity;

namespace LormeNix.Management.Common.UI.ApplicationMenu
{
    /// <summary>
    ///     Interaction logic for OptionsWindow.xaml
    /// </summary>
    public partial class OptionsWindow : Window
    {
        public OptionsWindow()
        {
            InitializeComponent();
        }

        [Dependency]
        public OptionsWindowViewModel ViewModel
        {
            get => (OptionsWindowViewModel)DataContext;
            set
            {
                // Assigning only a different instance avoids needless DataContextChanged events
                // and rebinding.
                if (value != DataContext) DataContext = value;
            }
        }
    }
}
