/*
 * Hosts the phone number dialog. Unity injects its view model through the ViewModel property,
 * which becomes the DataContext.
 */
using System.Windows;
using LormeNix.Infrastructure.BC;
using Unity;

namespace LormeNix.Common.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for PhoneNumberWindow.xaml
    /// </summary>
    public partial class PhoneNumberWindow : Window
    {
        #region constructors

        public PhoneNumberWindow()
        {
            InitializeComponent();
        }

        #endregion

        #region public properties

        [Dependency]
        public PhoneNumberViewModel ViewModel
        {
            // An explicit cast, so a DataContext of another type throws.
            get { return (PhoneNumberViewModel)DataContext; } 
            set { if (value != DataContext) DataContext = value; }
        }

        #endregion
    }
}
