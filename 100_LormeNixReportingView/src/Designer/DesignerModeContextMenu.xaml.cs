/*
 * A context menu for designer mode whose items come from the paired XAML. The constructor loads
 * that markup through InitializeComponent, and the code-behind adds no logic.
 */
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.Controls;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;


namespace LormeNix.Reporting.View.Designer
{
    public partial class DesignerModeContextMenu : ContextMenu
    {
        public DesignerModeContextMenu()
        {
            InitializeComponent();
        }
    }
}
