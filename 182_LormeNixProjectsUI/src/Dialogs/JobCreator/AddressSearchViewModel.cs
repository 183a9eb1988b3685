using DevExpress.Mvvm;
using LormeNix.Common.UI.Events;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.Resources;
using Prism.Events;
using System.Collections.Generic;
using System.Windows.Input;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// View model for the address search window
    /// </summary>
    public class AddressSearchViewModel : EmptyViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private SiteAndAddressModel _selectedAddress;

        #region Public Properties

        /// <summary>
        /// Collection of addresses
        /// </summary>
        public IEnumerable<SiteAndAddressModel> Addresses
        {
            get;
        }

        /// <summary>
        /// Selected Address
        /// </summary>
        public SiteAndAddressModel SelectedAddress
        {
            get
            {
                return _selectedAddress;
            }
            set
            {
                base.Set(ref _selectedAddress, value);
            }
        }

        /// <summary>
        /// OK ICommand
        /// </summary>
        public ICommand OKCommand
        {
            get;
        }

        /// <summary>
        /// Cancel ICommand
        /// </summary>
        public ICommand CancelCommand
        {
            get;
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Constructor for AddressSearchViewModel
        /// </summary>
        /// <param name="eventAggregator">Prism event aggregator</param>
        /// <param name="addresses">Addresses to show</param>
        public AddressSearchViewModel(IEventAggregator eventAggregator, IEnumerable<SiteAndAddressModel> addresses)
        {
            _eventAggregator = eventAggregator;
            // Both commands are always executable; OK decides in code whether anything happens.
            OKCommand = new DelegateCommand(() => { OnOK(); });
            CancelCommand = new DelegateCommand(() => { OnRequestClose(); });

            Addresses = addresses;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handler for when the OK button is pressed. Will publish what address selected will be opened in another tab
        /// </summary>
        private void OnOK()
        {
            // With no address selected, OK closes the dialog with a false result; nothing is
            // published and no confirmation is asked.
            if (SelectedAddress != null)
            {
                // Answering anything but Yes leaves the dialog open with the selection intact, so
                // the user can pick again or cancel.
                if (MessageBoxEx.ShowConfirmationMessage(Resource.CreateNewProject_CloseCallerDialogConfirmationMessage) == MessageBoxEx.ResultValue.Yes)
                {
                    // The event carries both the entity Guid and its database id, plus the entity
                    // type name, so the receiver can open the record in a new tab.
                    _eventAggregator.GetEvent<OpenEntityEvent>().Publish(new OpenEntityEventArgs(new KeyValuePair<System.Guid, long>(SelectedAddress.EntityId, SelectedAddress.EntityDatabaseId), SelectedAddress.TypeOfEntity.Name));

                    // Closing with true comes after publishing, so the record is already being
                    // opened when the caller sees the dialog result.
                    OnRequestClose(true);
                }
            }
            else
            {
                OnRequestClose(false);
            }
        }
        #endregion Private Methods
    }
}
