/*
 * Code-behind for the reference prompt window; it only loads its XAML and exposes the
 * Unity-injected view model as the window's DataContext.
 */
using LormeNix.Common.UI.Buttons;
using LormeNix.Management.Common.UI.Misc;
using LormeNix.Projects.Utilities;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for ReferencePromptWindow.xaml
    /// </summary>
    public partial class ReferencePromptWindow : Window
    {
        public ReferencePromptWindow()
        {
            InitializeComponent();
        }

        #region Public Methods

        [Unity.Dependency]
        public ReferencePromptViewModel ViewModel
        {
            get => (ReferencePromptViewModel)DataContext;
            set
            {
                // Because DataContext is typed as object, the comparison is by reference, so only
                // a different instance is assigned.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
        #endregion
    }
}
