/*
 * A user control for a flow layout assistant whose constructor only loads the paired XAML.
 */
using System.Windows.Controls;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    public partial class FlowLayoutAssistantUC : UserControl
    {
        public FlowLayoutAssistantUC()
        {
            InitializeComponent();
        }
    }
}
