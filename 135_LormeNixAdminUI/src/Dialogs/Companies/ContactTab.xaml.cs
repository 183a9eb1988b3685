/*
 * Code-behind for the contact tab. It exposes its ContactViewModel through a ViewModel property
 * backed by DataContext, and puts keyboard focus on the first-name box once the tab loads.
 */
using LormeNix.Common.BusinessEntities.Contact;
using LormeNix.Common.BusinessEntities.Contact.Interfaces;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.Resources.DBResources;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.Dialogs.Companies
{
    /// <summary>
    /// Interaction logic for ContactTab.xaml
    /// </summary>
    public partial class ContactTab
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactTab"/> class.
        /// </summary>
        public ContactTab() => InitializeComponent();

        #endregion Constructor

        #region Public Properties

        public ContactViewModel ViewModel
        {
            // The cast gives null when no context is set and throws if DataContext holds another
            // type.
            get => (ContactViewModel)DataContext;
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        #endregion Public Properties

        #region Event Handlers

        /// <summary>
        /// Focus is set on Loaded because the text box cannot take focus until it is part of a
        /// displayed visual tree.
        /// </summary>
        private void _contactTab_Loaded(object sender, RoutedEventArgs e)
        {
            _firstNameTextBox.Focus();
        }

        #endregion Event Handlers
    }
}
