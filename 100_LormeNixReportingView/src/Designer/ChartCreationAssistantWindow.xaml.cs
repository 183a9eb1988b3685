/*
 * Hosts the chart creation assistant as a dialog. The constructor loads the window's XAML layout
 * and then applies the shared dialog helper. The window has no other behaviour of its own.
 */
namespace LormeNix.Reporting.View.Designer
{
    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using LormeNix.Reporting.BusinessEntities.ChartCreationUtility;
    using LormeNix.Reporting.BusinessEntities.Charts;
    using LormeNix.Reporting.BusinessEntities.Facade;
    using LormeNix.Reporting.Controls;
    using LormeNix.Reporting.DesignerModel.Context;
    using LormeNix.Reporting.DesignerModel.Charting;
    using LormeNix.Reporting.DesignerModel.Filtering;
    using LormeNix.Reporting.DesignerModel.Helpers;
    using LormeNix.Reporting.DesignerModel.Layout;
    using LormeNix.Reporting.Helper;
    using LormeNix.Reporting.Resources;
    using ReportEngine.Enums;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ChartCreationAssistantWindow.xaml
    /// </summary>
    public partial class ChartCreationAssistantWindow : BaseWindow
    {
        public ChartCreationAssistantWindow()
        {
            this.InitializeComponent();
            // The helper runs after InitializeComponent, so it works on the window as its XAML has
            // already built it.
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
