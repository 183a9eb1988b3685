/*
 * Window for the postal address dialog. Unity injects its view model through ViewModel, which is
 * stored as the DataContext.
 */
using System.Windows;
using LormeNix.Infrastructure.BC;
using Unity;

namespace LormeNix.Common.UI.Dialogs
{
    public partial class PostalAddressWindow : Window
    {
        #region constructors

        public PostalAddressWindow()
        {
            InitializeComponent();
        }

        #endregion

        #region public properties

        [Dependency]
        public PostalAddressViewModel ViewModel
        {
            get { return (PostalAddressViewModel)DataContext; } 
            // Only assigns when a different object is given.
            set { if (value != DataContext) DataContext = value; }
        }

        #endregion
    }
}
