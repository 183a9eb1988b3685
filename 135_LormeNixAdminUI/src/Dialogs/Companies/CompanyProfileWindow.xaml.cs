/*
 * Code-behind for a window whose data context is a CompanyProfileViewModel. Unity can inject that
 * view model through the ViewModel property, which stores it as the DataContext, and the
 * constructor attaches a ChangeDetector to the window once its XAML is built.
 */
using LormeNix.Admin.UI.Utility;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Contact;
using LormeNix.Common.BusinessEntities.Logon;
using LormeNix.Common.UI.Utility;
using LormeNix.Infrastructure.Resources.DBEnums;
using LormeNix.Infrastructure.UI.Framework;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Admin.UI.Dialogs.Companies
{
    public partial class CompanyProfileWindow : Window
    {
        #region Constructor

        public CompanyProfileWindow()
        {
            InitializeComponent();
            ChangeDetector changeDetector = new ChangeDetector();
            // This comes after InitializeComponent, so the window passed in already holds its XAML
            // content.
            changeDetector.Initialize(this, false);
        }

        #endregion Constructor

        #region Public Properties

        [Dependency]
        public CompanyProfileViewModel ViewModel
        {
            get => (CompanyProfileViewModel)DataContext;
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        #endregion Public Properties
    }
}
