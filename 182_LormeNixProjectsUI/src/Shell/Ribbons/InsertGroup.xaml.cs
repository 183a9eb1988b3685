/*
 * Code-behind for the Insert ribbon group; Unity injects its view model into ViewModel, which sets
 * it as the DataContext unless that instance is already there.
 */
using Unity;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    public partial class InsertGroup
    {
        public InsertGroup()
        {
            InitializeComponent();
        }

        [Dependency]
        public InsertGroupViewModel ViewModel
        {
            get
            {
                return this.DataContext as InsertGroupViewModel;
            }
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
    }
}
