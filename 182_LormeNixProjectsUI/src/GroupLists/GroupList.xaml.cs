/*
 * Code-behind for the group list view. Unity injects the view model through the property marked
 * for injection, and that property reads and writes the control's DataContext, so the view's
 * bindings resolve against the injected model.
 */
using Unity;

namespace LormeNix.Projects.UI.GroupLists
{
    /// <summary>
    /// Interaction logic for GroupList.xaml
    /// </summary>
    public partial class GroupList
    {
        #region Fields

        #endregion
        #region Construction
        public GroupList()
        {
            InitializeComponent();            
        }

        #endregion

        #region Properties

        [Dependency]
        public GroupListViewModel ViewModel
        {
            // The cast returns null while DataContext is unset and throws InvalidCastException if
            // DataContext holds another type.
            get { return (GroupListViewModel)this.DataContext; }

            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }

        #endregion

    }
}
