/*
 * Skill list dialog: Unity injects its view model through the ViewModel setter, which makes it the
 * window's DataContext for bindings.
 */
using System.Windows;
using Unity;

namespace LormeNix.Admin.UI.Dialogs
{
    public partial class SkillListWindow : Window
    {
        public SkillListWindow()
        {
            InitializeComponent();
        }

        [Dependency]
        public SkillListViewModel ViewModel
        {
            get => (SkillListViewModel) DataContext;
            set
            {
                // This is a reference comparison, so the same instance is not reassigned.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

    }
}
