/*
 * Code-behind for the single work assignment dialog. It loads the XAML, attaches a ChangeDetector,
 * and holds the Unity-injected SingleWorkAssignmentViewModel as DataContext.
 */
#region using

using LormeNix.Common.UI.Utility;

using System.Windows;

#endregion

namespace LormeNix.Common.UI.WorkAssignments
{
    public partial class SingleWorkAssignmentWindow
    {
        #region constructor

        public SingleWorkAssignmentWindow()
        {
            InitializeComponent();
            new ChangeDetector
            {
            }.Initialize(this, false);
        }

        #endregion

        #region properties

        [Unity.Dependency]
        public SingleWorkAssignmentViewModel ViewModel
        {
            get
            {
                // This throws InvalidCastException if DataContext holds another type, and returns
                // null before injection.
                return (SingleWorkAssignmentViewModel)DataContext;
            }

            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        #endregion
    }
}
