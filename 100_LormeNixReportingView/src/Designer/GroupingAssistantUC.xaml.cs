/*
 * A user control for a grouping assistant whose constructor only loads its markup through
 * InitializeComponent.
 */
using System.Windows.Controls;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Designer
{
    public partial class GroupingAssistantUC : UserControl
    {
        public GroupingAssistantUC()
        {
            InitializeComponent();
        }
    }
}
