/*
 * Shows a confirmation before an organization is deleted and exposes the organization's name and a
 * facility or business label for the XAML to display. Assigning OrganizationBeingDeleted fills in
 * both texts at once, so they reflect the organization as it was at that moment. The buttons set
 * Result and close the window.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Fusion.Resources;
using System.Windows;
using WpfWindow = System.Windows.Window;

namespace LormeNix.Admin.UI.Dialogs
{
    public partial class DeleteOrganizationWarningDialog : WpfWindow
    {
        private Organization _organizationBeingDeleted;
        private string _organizationName = string.Empty;
        private string _organizationType = string.Empty;
        /// <summary>
        /// Cancel is the starting value, so closing the window without pressing either button
        /// reports Cancel.
        /// </summary>
        private MessageBoxResult _result = MessageBoxResult.Cancel;

        public DeleteOrganizationWarningDialog()
        {
            InitializeComponent();
            // This replaces any title set in XAML, because it runs after InitializeComponent.
            Title = Resource.Application_Title;
        }

        public Organization OrganizationBeingDeleted
        {
            get { return _organizationBeingDeleted; }
            set
            {
                // Assigning the same instance again is ignored, so its name and type text are not
                // recomputed even if the organization's name has changed in the meantime.
                if (value != _organizationBeingDeleted)
                {
                    _organizationBeingDeleted = value;
                    if (null == _organizationBeingDeleted)
                    {
                        _organizationName = string.Empty;
                        _organizationType = string.Empty;
                    }
                    else
                    {
                        _organizationName = _organizationBeingDeleted.Name;
                        // IsFacility reads the field, so the new value must be stored first, as it
                        // is above.
                        if (IsFacility)
                        {
                            _organizationType = Resource.FacilityText;
                        }
                        else
                        {
                            _organizationType = Resource.BusinessText;
                        }
                    }
                }
            }
        }

        public bool IsFacility
        {
            get { return (null != _organizationBeingDeleted) && (_organizationBeingDeleted is Facility); }
        }

        /// <summary>
        /// This is also true when no organization is set, since IsFacility is false then.
        /// </summary>
        public bool IsBusiness
        {
            get { return !IsFacility; }
        }

        public string OrganizationName
        {
            get { return _organizationName; }
        }

        public string OrganizationType
        {
            get { return _organizationType; }
        }

        public MessageBoxResult Result
        {
            get { return _result; }
            private set
            {
                if (value != _result)
                {
                    _result = value;
                }
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.Cancel;
            Close();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.OK;
            Close();
        }
    }
}
