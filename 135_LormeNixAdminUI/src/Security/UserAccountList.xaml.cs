/*
 * A tab item tagged with FusionInjection ("User Account", 0) that gets its view model from Unity
 * through property injection into DataContext. It exposes its embedded account detail control
 * through the IUserAccountDetailView interface.
 */
using Unity;
using LormeNix.Foundation.UI.Attributes;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.Security
{
    /// <summary>
    /// Interaction logic for UserAccountList.xaml
    /// </summary>
    [FusionInjection("User Account", 0)]
    public partial class UserAccountList : TabItem, IUserAccountList
    {
        #region Constructors

        public UserAccountList()
        {
            InitializeComponent();
        }

        #endregion

        #region ViewModel

        /// <summary>
        /// Unity assigns this property after the constructor has run, so DataContext is still empty
        /// while InitializeComponent executes.
        /// </summary>
        [Dependency]
        public UserAccountListViewModel ViewModel
        {
            get
            {
                return (UserAccountListViewModel)DataContext;
            }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

       

        /// <summary>
        /// Callers reach the detail control only through its interface.
        /// </summary>
        public IUserAccountDetailView UserAccountDetailControl
        {
            get
            {
                return _userAccountDetailUC;
            }
        }

        #endregion
    }
}
