/*
 * Code-behind for the interactive conditions panel. Once the XAML is loaded, a change detector is
 * initialized on the conditions grid with a false flag, and the view keeps no reference to it
 * afterwards.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.UserControls.FilterConfiguration;
using LormeNix.Common.UI.Utility;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Core;

namespace LormeNix.Dashboard.UI.Docking
{
    /// <summary>
    /// Interaction logic for InteractiveConditionsView.xaml
    /// </summary>
    public partial class InteractiveConditionsView
    {
        public InteractiveConditionsView()
        {
            InitializeComponent();

            var changeDetector = new ChangeDetector();
            changeDetector.Initialize(_interactiveConditionsGrid, false);
        }
    }
}
