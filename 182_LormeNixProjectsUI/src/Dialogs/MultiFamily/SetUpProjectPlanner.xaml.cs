/*
 * Hosts the project planner setup window; the [Dependency] attribute lets Unity inject the view
 * model, which the property stores as the window's DataContext.
 */
using System.Windows;

using Unity;

using LormeNix.Projects.UI.Dialogs.MultiFamily.SetUpTemplateEntities;

namespace LormeNix.Projects.UI.Dialogs.MultiFamily
{
    public partial class SetUpProjectPlanner : Window
    {
        public SetUpProjectPlanner()
        {
            InitializeComponent();
        }

        [Dependency]
        public SetUpProjectPlannerViewModel ViewModel
        {
            // An explicit cast, so a DataContext of another type throws here rather than returning
            // null.
            get => (SetUpProjectPlannerViewModel)DataContext;
            set
            {
                if (value != DataContext)
                    DataContext = value;
            }
        }
    }
}
