/*
 * Code-behind for the legacy dialog that only loads its XAML; LegacyManualSubstituteViewModel
 * attaches itself as DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.Materials.Substitution
{
    /// <summary>
    /// Interaction logic for LegacyManualSubstituteWindow.xaml
    /// </summary>
    public partial class LegacyManualSubstituteWindow : Window
    {
        public LegacyManualSubstituteWindow()
        {
            InitializeComponent();
        }

    }
}
