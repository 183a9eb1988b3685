/*
 * Backs a postal address editor that shows one address per address type from a parent entity's
 * list. Initialize loads the types and addresses, selects the default address or else the first
 * type's address (adding a blank one if missing), snapshots the list and hooks Description changes
 * on each address. Choosing a type, ticking a default box or editing a description updates the
 * shared _postals collection and raises DataChanged. HasModifyPermission gates editing and drives
 * the show-dialog command's CanExecute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.Common.UI.Services;
using Prism.Commands;
using System.Windows.Input;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.UI.Events;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using System.Windows.Data;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Common.UI.UserControls.PostalAddresses
{
    public sealed class PostalAddressUCViewModel : EmptyViewModel
    {
        private PostalAddress _postalAddress;
        private ApplicationSelectionListItem _postalType;
        private ListCollectionView _postalTypes;

        // Holds a copy of the addresses belonging to the parent.  
        // No changes are required to be made to it, just the original addresses collection.
        private EntityCollection<PostalAddress> _initialPostals;

        // Holds the addresses belonging to the parent, in order to add missing addresses.
        private readonly EntityCollection<PostalAddress> _postals;

        private readonly DelegateCommand<object> _changedPostalAddressCommand;
        private readonly DelegateCommand<object> _changedDefaultAddressCommand;
        private readonly DelegateCommand<PostalAddress> _showPostalAddressCommand;

        /// <summary>
        /// Captured by Initialize; placeholder addresses created later are built for this parent
        /// and take their OwnerId from its id.
        /// </summary>
        private BaseEntity _parentEntity;

        /// <summary>
        /// Raised after every type switch, default-box command and description edit, whether or not
        /// a value actually changed.
        /// </summary>
        public event EventHandler DataChanged;

        #region Members that affect the dialog's behavior

        /// <summary>
        /// Property that enables or disables the Edit button in each UI component
        /// </summary>
        private bool _isShowPostalAddressCommandEnabled = true;

        /// <summary>
        /// Property tells if the user has the privilege for editting
        /// </summary>
        private bool _hasModifyPermission = true;

        #endregion

        #region Constructors

        public PostalAddressUCViewModel(ICommonDialogService commonDialogService)
        {
            _changedPostalAddressCommand = new DelegateCommand<object>(OnChangedPostalAddressCommand);
            _changedDefaultAddressCommand = new DelegateCommand<object>(OnChangedDefaultAddressCommand);
            // Opens the dialog service with the clicked address; enabled only while
            // HasModifyPermission is true.
            _showPostalAddressCommand = new DelegateCommand<PostalAddress>(commonDialogService.ShowPostalAddressDialog, CanShowPostalAddress);

            _postals = new EntityCollection<PostalAddress>();
        }

        #endregion

        #region Public properties

        public PostalAddress PostalAddress
        {
            get
            {
                return _postalAddress;
            }
            set
            {
                if (!Object.ReferenceEquals(_postalAddress, value))
                {
                    _postalAddress = value;
                    OnPropertyChanged("PostalAddress");
                }
            }
        }

        public ListCollectionView PostalTypes
        {
            get
            {
                return _postalTypes;
            }
            private set
            {
                _postalTypes = value;
                OnPropertyChanged("PostalTypes");
            }
        }

        public ApplicationSelectionListItem PostalType
        {
            get
            {
                return _postalType;
            }
            set
            {
                if (!Object.ReferenceEquals(_postalType, value))
                {
                    _postalType = value;
                    OnPropertyChanged("PostalType");
                }
            }
        }

        public EntityCollection<PostalAddress> PostalAddresses
        {
            get
            {
                return _postals;
            }
        }

        public EntityCollection<PostalAddress> InitialPostalAddresses
        {
            get
            {
                return _initialPostals;
            }
            set
            {
                if (!Object.ReferenceEquals(_initialPostals, value))
                {
                    _initialPostals = value;
                    OnPropertyChanged("InitialPostalAddresses");
                }
            }
        }

        public bool IsShowPostalAddressCommandEnabled
        {
            get
            {
                // Edit buttons bind here, so revoked permission disables them even when the flag
                // is set; flag true with permission false gives false.
                return (_isShowPostalAddressCommandEnabled && _hasModifyPermission);
            }
            set
            {
                if (_isShowPostalAddressCommandEnabled != value)
                {
                    _isShowPostalAddressCommandEnabled = value;
                    OnPropertyChanged("IsShowPostalAddressCommandEnabled");
                }
            }
        }

        public bool HasModifyPermission
        {
            get
            {
                return _hasModifyPermission;
            }
            set
            {
                if (_hasModifyPermission != value)
                {
                    _hasModifyPermission = value;
                    OnPropertyChanged("HasModifyPermission");
                    // Both notifications are needed because IsShowPostalAddressCommandEnabled
                    // depends on this flag.
                    OnPropertyChanged("IsShowPostalAddressCommandEnabled");
                    // Makes the command re-query CanShowPostalAddress so bound buttons update.
                    _showPostalAddressCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public ICommand ChangedPostalAddressCommand
        {
            get
            {
                return _changedPostalAddressCommand;
            }
        }

        public ICommand ChangedDefaultAddressCommand
        {
            get
            {
                return _changedDefaultAddressCommand;
            }
        }

        public ICommand ShowPostalAddressCommand
        {
            get
            {
                return _showPostalAddressCommand;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initializes the PostalAddres + PostalType + PostalTypes + PostalAddresses properties
        /// </summary>
        public void Initialize(IList postalTypes, IEnumerable<PostalAddress> postals, BaseEntity parentEntity)
        {
            // Cleared first so a reload with no default address and no types leaves no selection
            // from an earlier call.
            this.PostalAddress = null;
            this.PostalType = null;
            this.PostalTypes = new ListCollectionView(postalTypes);
            _postals.Clear();
            _postals.AddRange(postals);
            _parentEntity = parentEntity;
            bool foundDefaultAddress = false;

            // Takes the first address flagged default; any later flagged addresses are not
            // selected.
            foreach (PostalAddress address in _postals)
            {
                if (address.IsDefault)
                {
                    this.PostalAddress = address;
                    this.PostalType = this.PostalAddress.AddressType;
                    foundDefaultAddress = true;
                    break;
                }
            }

            // Fallback when no default exists: with types [Home, Work], Home is selected and its
            // stored address reused, or a blank one added to _postals.
            if ((null == this.PostalAddress) && (this.PostalTypes.Count > 0))
            {
                this.PostalType = this.PostalTypes.GetItemAt(0) as ApplicationSelectionListItem;
                this.PostalAddress = this.GetPostalAddressByType(this.PostalType);
                if (null == this.PostalAddress)
                {
                    this.PostalAddress = this.CreatePostalAddressByParent(_parentEntity, this.PostalType);
                    _postals.Add(this.PostalAddress);
                }
            }

            // Keeps a copy of the postal addresses as they were loaded.
            _initialPostals = CloningHelper.DeepCloneList(_postals);

            // If none of the postal addresses has the default flag set. Set it in currently selected item.
            if (!foundDefaultAddress && (_postalAddress != null))
            {
                // Runs after the snapshot, so the initial copy keeps the unflagged state while the
                // live selected address becomes the default.
                _postalAddress.IsDefault = true;
            }

            foreach (PostalAddress address in this.PostalAddresses)
            {
                // Unsubscribing first stops a repeated Initialize, or a placeholder already
                // subscribed in CreatePostalAddressByParent, from getting the handler twice.
                address.PropertyChanged -= PostalAddressPropertyChanged;
                address.PropertyChanged += PostalAddressPropertyChanged;
            }

            // Raised again once all addresses are wired, so bindings read the final selection.
            OnPropertyChanged("PostalAddress");
            OnPropertyChanged("PostalType");
        }

        public void RemovePropertyChangedEventHandler()
        {
            // Call when the owner is done with these addresses so their Description changes stop
            // calling back into this view model.
            foreach (PostalAddress address in this.PostalAddresses)
            {
                address.PropertyChanged -= PostalAddressPropertyChanged;
            }
        }

        #endregion

        /// <summary>
        /// Marks the selected address default only if it has a description and every other address
        /// is null or blank; Home filled and Work blank makes Home default, while a blank selection
        /// returns early.
        /// </summary>
        private void MakeAddressDefaultIfNoOtherAddressExists()
        {
            if (_postalAddress == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(_postalAddress.Description))
            {
                return;
            }

            bool onlyOneAddressAvailable = true;

            // Every other non-empty entry clears the flag, so the loop only keeps it true when all
            // others are blank.
            foreach (PostalAddress address in _postals)
            {
                if ((address != null) && !Object.ReferenceEquals(address, _postalAddress))
                {
                    if (!string.IsNullOrEmpty(address.Description))
                    {
                        onlyOneAddressAvailable = false;
                        break;
                    }
                }
            }

            if (onlyOneAddressAvailable)
            {
                _postalAddress.IsDefault = true;
            }
        }

        #region Private methods

        private void PostalAddressPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only description edits react; changes to street, city or the default flag never
            // reach OnEditPostalAddressCommand.
            if (e.PropertyName.Equals("Description"))
            {
                PostalAddress address = sender as PostalAddress;
                if (address != null)
                {
                    OnEditPostalAddressCommand(address);
                }
            }
        }

        private void OnChangedPostalAddressCommand(object parameter)
        {
            // A parameter of any other type skips the switch but still raises DataChanged below.
            ApplicationSelectionListItem app = parameter as ApplicationSelectionListItem;

            if (app != null)
            {
                // Reuses the address already stored for the chosen type, or adds a blank one so
                // each visited type gets an entry in _postals.
                this.PostalAddress = this.GetPostalAddressByType(app);

                if (null == this.PostalAddress)
                {
                    this.PostalAddress = this.CreatePostalAddressByParent(_parentEntity, app);
                    _postals.Add(this.PostalAddress);
                }

                // Set after PostalAddress so listeners of PostalType find the matching address
                // already selected.
                this.PostalType = app;
            }
            this.NotifyHasChanges();
        }

        private void OnChangedDefaultAddressCommand(object paramater)
        {
            PostalAddress item = paramater as PostalAddress;

            // Acts only when the box was ticked; unticking leaves that address cleared with no
            // other address made default.
            if ((item != null) && (item.IsDefault))
            {
                this.ChangeDefaultPostalAddress(item);
            }
            this.NotifyHasChanges();
        }

        private bool CanShowPostalAddress(PostalAddress postalAddress)
        {
            // The address argument is ignored; only the permission counts, not
            // IsShowPostalAddressCommandEnabled.
            return this._hasModifyPermission;
        }

        private PostalAddress GetPostalAddressByType(ApplicationSelectionListItem app)
        {
            foreach (PostalAddress postal in _postals)
            {
                // Compares by identity rather than reference, so a type item from another list
                // instance still matches; returns the first hit or null.
                if (ManagerBCHelper.HasSameIdentity(app, postal.AddressType))
                {
                    return postal;
                }
            }
            return null;
        }

        private PostalAddress CreatePostalAddressByParent(BaseEntity parent, ApplicationSelectionListItem addressType)
        {
            // Blank description and street mean MakeAddressDefaultIfNoOtherAddressExists skips
            // this address until text is entered; OwnerId needs the parent's string id to parse as
            // a Guid, otherwise the Guid constructor throws.
            PostalAddress postal = new PostalAddress(parent)
            {
                AddressType = addressType,
                Description = string.Empty,
                Street = string.Empty,
                OwnerId = new Guid(ManagerBCHelper.GetStringIdFromBaseEntity(parent))
            };
            // Subscribed here because addresses created after Initialize are not reached by its
            // subscription loop.
            postal.PropertyChanged += PostalAddressPropertyChanged;

            return postal;
        }

        private void ChangeDefaultPostalAddress(PostalAddress postal)
        {
            if (postal != null)
            {
                // Clears only the first other address found flagged default and stops, so it
                // relies on at most one prior default; the identity check leaves the chosen
                // address itself alone.
                foreach (PostalAddress item in _postals)
                {
                    // Set IsDefault = false to another address (other than the current one).
                    if (item.IsDefault && (!ManagerBCHelper.HasSameIdentity(postal, item)))
                    {
                        item.IsDefault = false;
                        break;
                    }
                }
                // IsDefault is set to true in the new default address
                postal.IsDefault = true;
            }
        }

        private void OnEditPostalAddressCommand(object paramater)
        {
            if (paramater != null)
            {
                PostalAddress postalAddress = paramater as PostalAddress;

                // Order matters: blanking an emptied address first means the default check below
                // sees its description as empty.
                this.EditPostalAddress(postalAddress);
                MakeAddressDefaultIfNoOtherAddressExists();

                // will refresh at least the Default CheckBox on each postal.AddressType item. 
                // It will also refresh the postal.AddressType text summary.
                this.OnPropertyChanged("PostalAddresses");     
                this.NotifyHasChanges();
            }
        }

        private void EditPostalAddress(PostalAddress address)
        {
            // If the user deleted the text in the address text box as a way to "delete" this address,
            // then assign all properties to null.
            if ((null == address) || (null == address.Description) || (address.Description.Trim().Length <= 0))
            {
                // Whitespace-only text counts as deleted, so "  " trims to length 0 and every
                // field is set to null.
                if (address != null)
                {
                    address.Street = null;
                    address.City = null;
                    address.State = null;
                    address.PostalCode = null;
                    address.Country = null;
                    address.Description = null;
                }
            }
        }

        private void NotifyHasChanges()
        {
            // Shared by the commands and the edit handler to tell the owner through DataChanged
            // that data may have changed.
            DataChanged.RaiseEvent(this, new EventArgs());
        }
        #endregion
    }
}
