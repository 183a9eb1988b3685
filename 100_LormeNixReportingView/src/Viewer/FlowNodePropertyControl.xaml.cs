/*
 * FlowNodePropertyControl is a user control whose code-behind only loads its XAML layout through
 * InitializeComponent and holds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.Properties;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.View.Viewer
{
    public partial class FlowNodePropertyControl : UserControl
    {
        public FlowNodePropertyControl()
        {
            InitializeComponent();
        }
    }
}
