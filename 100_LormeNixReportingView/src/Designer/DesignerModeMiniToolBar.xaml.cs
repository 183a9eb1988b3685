/*
 * A mini toolbar for designer mode whose controls are declared in the paired XAML. The constructor
 * only loads that markup via InitializeComponent, and the code-behind holds no state or handlers.
 */
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.View;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;


namespace LormeNix.Reporting.View.Designer
{
    public partial class DesignerModeMiniToolBar : MiniToolBar
    {
        public DesignerModeMiniToolBar()
        {
            InitializeComponent();
        }
    }
}
