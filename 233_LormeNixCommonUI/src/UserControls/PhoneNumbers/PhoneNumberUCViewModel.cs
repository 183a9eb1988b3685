using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;

using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.UI.Services;

using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.ViewModel;

using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

using Prism.Commands;

namespace LormeNix.Common.UI.UserControls.PhoneNumbers
{
    /// <summary>
    /// <para>Defines the states and behavior of the <see cref="PhoneNumberUC"/> control.</para>
    /// </summary>
    public sealed class PhoneNumberUCViewModel : EmptyViewModel
    {
        #region Private Fields

        private BaseEntity _parentEntity;
        private readonly EntityCollection<PhoneNumber> _phoneNumbers;
        private PhoneNumber _selectedDefaultPhoneNumber;
        private PhoneNumber _selectedAlternatePhoneNumber;

        private readonly DelegateCommand<ApplicationSelectionListItem> _changedDefaultPhoneNumberCommand;
        private readonly DelegateCommand<ApplicationSelectionListItem> _changedAlternatePhoneNumberCommand;
        private readonly DelegateCommand<PhoneNumber> _showPhoneNumberCommand;

        private IEnumerable<ApplicationSelectionListItem> _phoneNumberTypes;
        private ApplicationSelectionListItem _selectedDefaultPhoneNumberName;
        private ApplicationSelectionListItem _selectedAlternaternatePhoneNumberName;

        private IEnumerable<Country> _countries;

        private bool _hasModifyPermission = true;
        #endregion

        #region Class Constructor
        /// <summary>
        /// <para>Constructor.</para>
        /// </summary>
        public PhoneNumberUCViewModel(ICommonDialogService commonDialogService)
        {
            _changedDefaultPhoneNumberCommand = new DelegateCommand<ApplicationSelectionListItem>(x =>
                {
                    SelectedDefaultPhoneNumberName = x;
                    NotifyHasChanges();
                }, CanChangePhoneNumber);

            _changedAlternatePhoneNumberCommand = new DelegateCommand<ApplicationSelectionListItem>(x =>
            {
                SelectedAlternaternatePhoneNumberName = x;
                NotifyHasChanges();
            }, CanChangePhoneNumber);

            _showPhoneNumberCommand = new DelegateCommand<PhoneNumber>(commonDialogService.ShowPhoneNumberDialog, CanShowPhoneNumber);
            _phoneNumbers = new EntityCollection<PhoneNumber>();
        }

        #endregion

        #region Public Events

        public event EventHandler DataChanged;

        #endregion

        #region Public Properities

        public BaseEntity ParentEntity
        {
            get { return _parentEntity; }
        }

        /// <summary>
        /// <para>The currently selected phone number</para>
        /// </summary>
        public PhoneNumber SelectedDefaultPhoneNumber
        {
            get { return _selectedDefaultPhoneNumber; }
            private set
            {
                // Reference comparison: reselecting the same instance changes no flags and raises
                // no notification.
                if (_selectedDefaultPhoneNumber != value)
                {
                    // The outgoing default is cleared of both flags so that at most one number in
                    // the collection stays marked as the displayed default.
                    if (_selectedDefaultPhoneNumber != null)
                    {
                        _selectedDefaultPhoneNumber.IsDefault = false;
                        _selectedDefaultPhoneNumber.IsDisplayed = false;
                    }
                    _selectedDefaultPhoneNumber = value;
                    // Throws NullReferenceException when value is null; callers always pass a
                    // number found or created for a type.
                    _selectedDefaultPhoneNumber.IsDisplayed = true;
                    _selectedDefaultPhoneNumber.IsDefault = true;
                    OnPropertyChanged(() => SelectedDefaultPhoneNumber);
                }
            }
        }

        /// <summary>
        /// <para>The currently selected phone number</para>
        /// </summary>
        public PhoneNumber SelectedAlternatePhoneNumber
        {
            get { return _selectedAlternatePhoneNumber; }
            private set
            {
                if (_selectedAlternatePhoneNumber != value)
                {
                    if (_selectedAlternatePhoneNumber != null)
                    {
                        // Only IsDisplayed is cleared, because an alternate number never carries
                        // IsDefault from this setter.
                        _selectedAlternatePhoneNumber.IsDisplayed = false;
                    }
                    _selectedAlternatePhoneNumber = value;
                    _selectedAlternatePhoneNumber.IsDisplayed = true;
                    OnPropertyChanged(() => SelectedAlternatePhoneNumber);
                }
            }
        }

        /// <summary>
        /// <para>The collection of phone number types</para>
        /// </summary>
        public IEnumerable<ApplicationSelectionListItem> PhoneNumberTypes
        {
            get { return _phoneNumberTypes; }
            private set
            {
                _phoneNumberTypes = value;
                OnPropertyChanged(() => PhoneNumberTypes);
            }
        }

        /// <summary>
        /// <para>Gets or sets the name of the selected phone number</para>
        /// </summary>
        public ApplicationSelectionListItem SelectedDefaultPhoneNumberName
        {
            get { return _selectedDefaultPhoneNumberName; }
            private set
            {
                if (_selectedDefaultPhoneNumberName != value)
                {
                    _selectedDefaultPhoneNumberName = value;
                    // The number is looked up by type first, so picking a type that already has a
                    // number reuses it instead of adding a duplicate.
                    PhoneNumber selectedDefaultPhoneNumber = GetPhoneNumberByPhoneType(_selectedDefaultPhoneNumberName);
                    if (selectedDefaultPhoneNumber == null)
                    {
                        // A type with no number gets a new one that is added to PhoneNumbers, so
                        // switching types can grow the collection with empty entries.
                        selectedDefaultPhoneNumber = CreatePhoneNumber(true, _selectedDefaultPhoneNumberName);
                        _phoneNumbers.Add(selectedDefaultPhoneNumber);
                    }
                    // Assigning through the property, not the field, moves the display and default
                    // flags to the new number.
                    SelectedDefaultPhoneNumber = selectedDefaultPhoneNumber;

                    OnPropertyChanged(() => SelectedDefaultPhoneNumberName);
                }
            }
        }
        /// <summary>
        /// <para>Gets or sets the name of the selected phone number</para>
        /// </summary>
        public ApplicationSelectionListItem SelectedAlternaternatePhoneNumberName
        {
            get { return _selectedAlternaternatePhoneNumberName; }
            private set
            {
                if (_selectedAlternaternatePhoneNumberName != value)
                {
                    _selectedAlternaternatePhoneNumberName = value;
                    PhoneNumber selectedAlternaternatePhoneNumber = GetPhoneNumberByPhoneType(_selectedAlternaternatePhoneNumberName);
                    if (selectedAlternaternatePhoneNumber == null)
                    {
                        selectedAlternaternatePhoneNumber = CreatePhoneNumber(false, _selectedAlternaternatePhoneNumberName);
                        _phoneNumbers.Add(selectedAlternaternatePhoneNumber);
                    }
                    SelectedAlternatePhoneNumber = selectedAlternaternatePhoneNumber;

                    OnPropertyChanged(() => SelectedAlternaternatePhoneNumberName);
                }
            }
        }
        /// <summary>
        /// <para>The collection of phone numbers</para>
        /// </summary>
        public EntityCollection<PhoneNumber> PhoneNumbers
        {
            get { return _phoneNumbers; }
        }

        /// <summary>
        /// <para>Gets or sets the flag that indicates if the user has permission for the view.</para>
        /// </summary>
        public bool HasModifyPermission
        {
            get { return _hasModifyPermission; }
            set
            {
                if (_hasModifyPermission != value)
                {
                    _hasModifyPermission = value;
                    _changedDefaultPhoneNumberCommand.RaiseCanExecuteChanged();
                    _changedAlternatePhoneNumberCommand.RaiseCanExecuteChanged();
                    _showPhoneNumberCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public ICommand ChangedDefaultPhoneNumberCommand
        {
            get { return _changedDefaultPhoneNumberCommand; }
        }

        public ICommand ChangedAlternatePhoneNumberCommand
        {
            get { return _changedAlternatePhoneNumberCommand; }
        }

        public ICommand ShowPhoneNumberCommand
        {
            get { return _showPhoneNumberCommand; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// <para>Initializes the phone number usercontrol with the collection of phone numbers and types.</para>
        /// </summary>
        public void Initialize(IEnumerable<ApplicationSelectionListItem> phoneNumberTypes, IEnumerable<PhoneNumber> phoneNumbers, BaseEntity parentEntity, IEnumerable<Country> countries)
        {
            ApplicationSelectionListItem defaultPhoneType = null;
            PhoneNumber defaultPhoneNumber = null;
            ApplicationSelectionListItem alternatePhoneType = null;
            PhoneNumber alternatePhoneNumber = null;
            var usedType = new List<ApplicationSelectionListItem>();

            // Types are sorted by ItemOrder so the fallback choices below take the lowest-ordered
            // unused type.
            PhoneNumberTypes = (phoneNumberTypes.OrderBy(x => x.ItemOrder)).ToList();
            _phoneNumbers.Clear();
            _phoneNumbers.AddRange(phoneNumbers);
            _parentEntity = parentEntity;
            _countries = countries;

            // Fields are reset directly, without the setters, so the old selections keep their
            // flags, and the assignments at the end are never skipped as unchanged.
            _selectedDefaultPhoneNumberName = null;
            _selectedAlternaternatePhoneNumberName = null;
            _selectedDefaultPhoneNumber = null;
            _selectedAlternatePhoneNumber = null;

            if (phoneNumbers.Any())
            {
                //Look for display types, if any of the two (default and alternate) has not been found look for the first type by
                //order of declaration in code so it would se HMEPhone, Phone, Cell, Fax, etc
                defaultPhoneNumber = phoneNumbers.FirstOrDefault(x => x.IsDisplayed && x.IsDefault);
                alternatePhoneNumber = phoneNumbers.FirstOrDefault(x => x.IsDisplayed && !x.IsDefault);
                if (defaultPhoneNumber == null)
                {
                    // With no displayed default, the number whose type has the lowest ItemOrder is
                    // used, even if it is not flagged as default.
                    defaultPhoneNumber = phoneNumbers.OrderBy(x => x.PhoneType.ItemOrder).FirstOrDefault();
                }
                if (alternatePhoneNumber == null)
                {
                    // The number already chosen as default is skipped even when it is not
                    // flagged IsDefault.
                    alternatePhoneNumber = phoneNumbers.OrderBy(x => x.PhoneType.ItemOrder).FirstOrDefault(x => !x.IsDefault && x != defaultPhoneNumber);
                }
            }

            if (defaultPhoneNumber == null)
            {
                // First throws when PhoneNumberTypes is empty.
                defaultPhoneType = PhoneNumberTypes.First(x => !usedType.Contains(x));
                usedType.Add(defaultPhoneType);
            }
            else
            {
                defaultPhoneType = defaultPhoneNumber.PhoneType;
                usedType.Add(defaultPhoneType);
            }

            // The alternate type is not added to usedType, but nothing reads usedType after this
            // point.
            if (alternatePhoneNumber == null)
            {
                // usedType holds the default type here, so a new alternate never shares the
                // default's type; First throws when only one type exists.
                alternatePhoneType = PhoneNumberTypes.First(x => !usedType.Contains(x));
            }
            else
            {
                alternatePhoneType = alternatePhoneNumber.PhoneType;
                usedType.Add(alternatePhoneType);
            }

            // Handlers are attached before the selections are made; numbers created during
            // selection attach their own handler in CreatePhoneNumber.
            foreach (PhoneNumber phoneNumber in PhoneNumbers)
            {
                phoneNumber.PropertyChanged += PhoneNumberPropertyChanged;
            }

            // Default is assigned before alternate so the default's flags are set first.
            SelectedDefaultPhoneNumberName = defaultPhoneType;
            SelectedAlternaternatePhoneNumberName = alternatePhoneType;
        }

        /// <summary>
        /// <para>Do the work after property changed on the <see cref="PhoneNumber"/>.</para>
        /// </summary>
        /// <param name="sender">On which object the event was raised.</param>
        /// <param name="e">Event Argument.</param>
        public void PhoneNumberPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only DisplayPhone edits count as a data change; flag changes made during selection
            // raise nothing here.
            if (e.PropertyName.Equals("DisplayPhone"))
            {
                PhoneNumber phoneNumber = sender as PhoneNumber;
                if (phoneNumber != null)
                {
                    EditPhoneNumber(phoneNumber);
                }
            }
        }

        /// <summary>
        /// <para>Detaches the property changed handler from every <see cref="PhoneNumber"/>.</para>
        /// </summary>
        public void RemovePropertyChangedEventHandler()
        {
            // Must run before the view model is dropped or reinitialized, because Initialize
            // subscribes again to each number and never unsubscribes.
            foreach (PhoneNumber phoneNumber in PhoneNumbers)
            {
                phoneNumber.PropertyChanged -= PhoneNumberPropertyChanged;
            }
        }

        #endregion

        #region Private Methods

        private bool CanChangePhoneNumber(ApplicationSelectionListItem phoneType)
        {
            return _hasModifyPermission;
        }

        private bool CanShowPhoneNumber(PhoneNumber phoneNumber)
        {
            return _hasModifyPermission;
        }

        /// <summary>
        /// <para>Looks for a phone number based on its type</para>
        /// </summary>
        /// <param name="app">The phone type to look for.</param>
        /// <returns>The matching phone number, or null.</returns>
        private PhoneNumber GetPhoneNumberByPhoneType(ApplicationSelectionListItem app)
        {
            foreach (PhoneNumber phoneNumber in _phoneNumbers)
            {
                // Matches by identity, not reference, so a type instance from another source still
                // finds its number; the first match wins.
                if (ManagerBCHelper.HasSameIdentity(app, phoneNumber.PhoneType))
                {
                    return phoneNumber;
                }
            }
            return null;
        }

        /// <summary>
        /// <para>Notifies that the phone numbers have changed.</para>
        /// </summary>
        /// <param name="phoneNumber">The edited phone number.</param>
        private void EditPhoneNumber(object phoneNumber)
        {
            NotifyHasChanges();
            OnPropertyChanged(() => this.PhoneNumbers);
        }


        /// <summary>
        /// <para>Called by the command to create new <see cref="PhoneNumber"/> entity.</para>
        /// </summary>
        /// <param name="isDefault">Whether the new phone number is the default one.</param>
        /// <param name="phoneType">The type of the new phone number.</param>
        /// <returns>The <see cref="PhoneNumber"/> entity.</returns>
        private PhoneNumber CreatePhoneNumber(bool isDefault, ApplicationSelectionListItem phoneType)
        {
            var phoneNumber = new PhoneNumber()
                                    {
                                        Country = _countries.First(),
                                        // Set the reset of the properties
                                        PhoneType = phoneType,
                                        OwnerId = new Guid(ManagerBCHelper.GetStringIdFromBaseEntity(_parentEntity)),
                                        IsDisplayed = true,
                                        IsDefault = isDefault,
                                    };
            phoneNumber.PropertyChanged += PhoneNumberPropertyChanged;
            return phoneNumber;
        }

        /// <summary>
        /// <para>Filter the collection to display.</para>
        /// </summary>
        /// <param name="obj">The item to check.</param>
        /// <returns>True when the item is a displayed phone number.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Called by the control as a CanFilter object.")]
        private bool CanFilterPhoneNumber(object obj)
        {
            var phone = obj as PhoneNumber;
            if (phone != null)
            {
                if (phone.IsDisplayed)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// <para>Set the has Changes flags.</para>
        /// </summary>
        private void NotifyHasChanges()
        {
            // RaiseEvent is called on the possibly null DataChanged field.
            DataChanged.RaiseEvent(this, new EventArgs());
        }

        #endregion
    }
}
