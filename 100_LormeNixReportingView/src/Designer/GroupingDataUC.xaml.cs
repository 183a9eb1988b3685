/*
 * Code-behind for a WPF user control that adds no logic beyond loading its XAML-declared layout.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.BusinessEntities.Composition;
using LormeNix.Reporting.Resources.IncludeCatalog;
using LormeNix.Reporting.ComposerModel;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for GroupingDataUC.xaml
    /// </summary>
    public partial class GroupingDataUC : UserControl
    {
        public GroupingDataUC()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
