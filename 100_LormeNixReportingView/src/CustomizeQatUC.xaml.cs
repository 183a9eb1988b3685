/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content through
 * InitializeComponent, adding no logic.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows.Automation;

namespace LormeNix.Reporting.View
{
    /// <summary>
    /// Interaction logic for CustomizeQatUC.xaml
    /// </summary>
    public partial class CustomizeQatUC : UserControl
    {
        public CustomizeQatUC()
        {
            this.InitializeComponent();
        }
    }
}
