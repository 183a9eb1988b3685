/*
 * Code-behind for the user-search window. Unlike the other work assignment windows here, it
 * attaches no ChangeDetector, and its ViewModel property only stores the Unity-injected view model
 * as DataContext.
 */
#region using

using System.Windows;

#endregion

namespace LormeNix.Common.UI.WorkAssignments
{
    public partial class SearchUsersWorkAssignmentWindow : Window
    {
        #region constructor

        public SearchUsersWorkAssignmentWindow()
        {
            InitializeComponent();
        }

        #endregion

        #region properties

        [Unity.Dependency]
        public SearchUsersWorkAssignmentWindowViewModel ViewModel
        {
            get
            {
                return (SearchUsersWorkAssignmentWindowViewModel)DataContext;
            }

            set
            {
                // The write is skipped when the same instance is assigned again.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        #endregion
    }
}
