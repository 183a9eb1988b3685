/*
 * Code-behind for a window that gets its view model from Unity through the ViewModel property,
 * which only reads and writes DataContext. The constructor loads the XAML content first and then
 * attaches a ChangeDetector to the finished window.
 */
#region using

using LormeNix.Common.UI.Utility;

using System.Windows;

#endregion

namespace LormeNix.Common.UI.WorkAssignments
{
    public partial class DiscussionWindow
    {
        #region constructor

        public DiscussionWindow()
        {
            InitializeComponent();
            new ChangeDetector
            {
            }.Initialize(this, false);
        }

        #endregion

        #region properties

        [Unity.Dependency]
        public DiscussionViewModel ViewModel
        {
            get
            {
                return (DiscussionViewModel)DataContext;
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
