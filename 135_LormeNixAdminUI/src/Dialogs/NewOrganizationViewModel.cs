using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Bars;
using LormeNix.Admin.UI.Panels.OrganizationStructure;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using Prism.Commands;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// The new organization view model.
    /// </summary>
    public class NewOrganizationViewModel : SavableBaseViewModel
    {
        #region Members
        /// <summary>
        /// The controller that owns the instance of this view model.
        /// </summary>
        private readonly IAdminController _controller;

        /// <summary>
        /// The facility creation service
        /// </summary>
        private readonly FacilityCreationService _facilityCreationService;

        /// <summary>
        /// The administration dialog service
        /// </summary>
        private readonly IAdminDialogService _adminDialogService;

        /// <summary>
        /// The window title.
        /// </summary>
        private string _windowTitle;

        /// <summary>
        /// The selected organization.
        /// </summary>
        private Organization _selectedOrganization;

        /// <summary>
        /// The name
        /// </summary>
        private string _name;

        /// <summary>
        /// The type
        /// </summary>
        private ElementType _elementType;

        /// <summary>
        /// The relationship
        /// </summary>
        private Admin.UI.Shared.ElementRelationship _elementRelationship;

        /// <summary>
        /// The new organization
        /// </summary>
        private Organization _newOrganization;

        /// <summary>
        /// The element types
        /// </summary>
        private ListCollectionView _elementTypes;

        /// <summary>
        /// The element type change command
        /// </summary>
        private DelegateCommand<object> _elementTypeChangeCommand;

        /// <summary>
        /// The child selected command
        /// </summary>
        private DelegateCommand<object> _childSelectedCommand;

        /// <summary>
        /// The sibling selected command
        /// </summary>
        private DelegateCommand<object> _siblingSelectedCommand;

        /// <summary>
        /// The is child enabled
        /// </summary>
        private bool _isChildEnabled;

        /// <summary>
        /// The is sibling enabled
        /// </summary>
        private bool _isSiblingEnabled;

        /// <summary>
        /// The ok command
        /// </summary>
        private DelegateCommand<object> _okCommand;

        /// <summary>
        /// The cancel command
        /// </summary>
        private DelegateCommand<object> _cancelCommand;

        /// <summary>
        /// The message box result.
        /// </summary>
        private MessageBoxResult _messageBoxResult;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="NewOrganizationViewModel" /> class.
        /// </summary>
        /// <param name="controller">IAdminController that owns this view model instance.</param>
        /// <param name="dependencies">SavableViewModelDependencies object.</param>
        public NewOrganizationViewModel(IAdminController controller, SavableViewModelDependencies dependencies, FacilityCreationService facilityCreationService, IAdminDialogService adminDialogService)
            : base(dependencies)
        {
            _facilityCreationService = facilityCreationService;
            _controller = controller;
            _adminDialogService = adminDialogService;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the window title.
        /// </summary>
        /// <value>
        /// The window title.
        /// </value>
        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            {
                _windowTitle = value;
                OnPropertyChanged("WindowTitle");
            }
        }

        /// <summary>
        /// Gets or sets the selected organization.
        /// </summary>
        public Organization SelectedOrganization
        {
            get
            {
                return _selectedOrganization;
            }

            set
            {
                _selectedOrganization = value;
                OnPropertyChanged("SelectedOrganization");
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public ElementType ElementType
        {
            get
            {
                return _elementType;
            }

            set
            {
                _elementType = value;
                OnPropertyChanged("ElementType");
            }
        }

        /// <summary>
        /// Gets or sets the relationship.
        /// </summary>
        /// <value>
        /// The relationship.
        /// </value>
        public Admin.UI.Shared.ElementRelationship ElementRelationship
        {
            get
            {
                return _elementRelationship;
            }

            set
            {
                _elementRelationship = value;
                OnPropertyChanged("ElementRelationship");
            }
        }

        /// <summary>
        /// Gets the element type change command.
        /// </summary>
        /// <value>
        /// The element type change command.
        /// </value>
        public DelegateCommand<object> ElementTypeChangeCommand
        {
            get
            {
                return _elementTypeChangeCommand;
            }
        }

        /// <summary>
        /// Gets or sets the child selected command.
        /// </summary>
        /// <value>
        /// The child selected command.
        /// </value>
        public DelegateCommand<object> ChildSelectedCommand
        {
            get
            {
                return _childSelectedCommand;
            }

            set
            {
                _childSelectedCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the sibling selected command.
        /// </summary>
        /// <value>
        /// The sibling selected command.
        /// </value>
        public DelegateCommand<object> SiblingSelectedCommand
        {
            get
            {
                return _siblingSelectedCommand;
            }

            set
            {
                _siblingSelectedCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the ok command.
        /// </summary>
        /// <value>
        /// The ok command.
        /// </value>
        public DelegateCommand<object> OkCommand
        {
            get
            {
                return _okCommand;
            }

            set
            {
                _okCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        /// <value>
        /// The cancel command.
        /// </value>
        public DelegateCommand<object> CancelCommand
        {
            get
            {
                return _cancelCommand;
            }

            set
            {
                _cancelCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the message result.
        /// </summary>
        /// <value>
        /// The message result.
        /// </value>
        public MessageBoxResult MessageResult
        {
            get
            {
                return _messageBoxResult;
            }

            set
            {
                _messageBoxResult = value;
            }
        }

        /// <summary>
        /// Gets the element types.
        /// </summary>
        /// <value>
        /// The element types.
        /// </value>
        public ListCollectionView ElementTypes
        {
            get
            {
                return _elementTypes;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is child enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is child enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsChildEnabled
        {
            get
            {
                return _isChildEnabled;
            }

            set
            {
                _isChildEnabled = value;
                OnPropertyChanged("IsChildEnabled");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is sibling enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is sibling enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsSiblingEnabled
        {
            get
            {
                return _isSiblingEnabled;
            }

            set
            {
                _isSiblingEnabled = value;
                OnPropertyChanged("IsSiblingEnabled");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Initializes the specified organization.
        /// </summary>
        /// <param name="organization">The organization.</param>
        public virtual void Initialize(Organization organization)
        {
            _selectedOrganization = organization;

            // With a null organization no commands or element types are created, so the bindings
            // get null and the dialog cannot act.
            if (_selectedOrganization != null)
            {
                _elementTypeChangeCommand = new DelegateCommand<object>(this.OnChangeElementType);
                _childSelectedCommand = new DelegateCommand<object>(this.OnChildSelected);
                _siblingSelectedCommand = new DelegateCommand<object>(this.OnSiblingSelected);
                _okCommand = new DelegateCommand<object>(this.OnOK);
                _cancelCommand = new DelegateCommand<object>(this.OnCancel);

                List<ElementType> types = new List<ElementType>();
                // Under a facility only another facility can be added; under a business both kinds
                // are offered.
                if (_selectedOrganization.IsFacility)
                {
                    types.Add(Dialogs.ElementType.Facility);
                }
                else
                {
                    types.Add(Dialogs.ElementType.Business);
                    types.Add(Dialogs.ElementType.Facility);
                }

                _elementTypes = new ListCollectionView(types);
                // The default is forced only when the selection is a facility; otherwise the
                // enum's default value stays until the user picks a type.
                if ((_selectedOrganization != null) && _selectedOrganization.IsFacility)
                {
                    _elementType = Dialogs.ElementType.Facility;
                }

                // Runs last because the rules need the selection and the element type set above.
                UpdateRadioButtons();
            }
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <returns>The entity.</returns>
        protected override object GetModel()
        {
            // Returns whichever kind was built in OnOK; before OnOK runs, or if creation returned
            // null, the model is null.
            Business business = _newOrganization as Business;
            Facility facility = _newOrganization as Facility;
            if (business != null)
            {
                return business;
            }

            return facility;
        }

        /// <summary>
        /// Handles the element type change command event
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void OnChangeElementType(object parameter)
        {
            // Reads the view's current item rather than the command parameter, so the list's
            // current item must follow the user's choice.
            this.ElementType = (ElementType)_elementTypes.CurrentItem;
            this.UpdateRadioButtons();
        }

        /// <summary>
        /// Child is selected.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void OnChildSelected(object parameter)
        {
            // Only the field is set, with no change notification; the radio buttons themselves
            // carry the visible state.
            _elementRelationship = Shared.ElementRelationship.Child;
        }

        /// <summary>
        /// Sibling is selected.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void OnSiblingSelected(object parameter)
        {
            _elementRelationship = Shared.ElementRelationship.Sibling;
        }

        /// <summary>
        /// Handles the ok command event
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void OnOK(object parameter)
        {
            // Nothing is created while validation reports any error, and the dialog stays open.
            if (Validate().Count == 0)
            {
                // To prevent messing around with tree we will set readonly mode.
                this.Mode = Mode.View;

                IOrganization organization = null;
                string ribbonButton = string.Empty;

                // Business and Facility are the only values handled; any other type leaves
                // organization null and the dialog open.
                if (_elementType == ElementType.Business)
                {
                    // Create business.
                    Business business = this.CreateBusiness();
                    business.Name = _name;
                    _newOrganization = business;

                    if (this.SaveBusiness(business))
                    {
                        // If new business was attached as parent of selected organization then we need to move all
                        // configuration blocks from old business to new one. Only new sitting on top one block.
                        if (_elementRelationship == Shared.ElementRelationship.Parent)
                        {
                            var manager = new ConfigurationBlockManagerBC(ApplicationModel.Instance, ApplicationModel.Instance);
                            // The cast assumes the selected organization is a Business; a facility
                            // selection would throw here.
                            manager.MoveConfigBlocksToOC((Business)_selectedOrganization, business);

                            if (SyncMethod.Sync != null)
                            {
                                SyncMethod.Sync();
                            }
                        }

                        // Reads the saved entity back from the cache; a null result keeps the
                        // dialog open even though the save succeeded.
                        organization = EntityCacheFactory.Instance.GetCache<Business>().GetValue(business.Id);
                        ribbonButton = "BusinessOverview";
                    }
                }
                else if (_elementType == ElementType.Facility)
                {
                    // Create facility.
                    Facility facility = this.CreateFacility();
                    facility.Name = _name;
                    _newOrganization = facility;

                    if (this.SaveFacility(facility))
                    {
                        organization = EntityCacheFactory.Instance.GetCache<Facility>().GetValue(facility.Id);
                        ribbonButton = "FacilityOverview";
                        // The new facility's id is registered with security before its settings
                        // are copied, so it is known as a valid qualifier from the start.
                        SecurityAPI.Instance.AddValidQualifier(facility.Id);

                        // Feature suppression settings are read at the root organization and
                        // copied to the new facility, so it starts with the root's settings.
                        var feature = SettingsManagerBC.Get<FeatureSuppressionSettings>(FeatureSuppressionSettings.SettingsId, AppModel.Instance.RootOrganization.Id, true);
                        if (feature != null)
                        {
                            SettingsManagerBC.Update<FeatureSuppressionSettings>(FeatureSuppressionSettings.SettingsId, SettingsOwnerType.Facility, facility.Id, feature);
                        }
                    }
                }

                // The dialog closes with OK only when the save and the cache lookup both
                // succeeded; on failure it stays open in read-only mode.
                if ((organization != null) && (ribbonButton != string.Empty))
                {
                    _messageBoxResult = MessageBoxResult.OK;
                    OnRequestClose();
                }
            }
        }

        /// <summary>
        /// Handles the cancel command event
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void OnCancel(object parameter)
        {
            _messageBoxResult = MessageBoxResult.Cancel;
            OnRequestClose();
        }

        /// <summary>
        /// Sets the radio buttons.
        /// </summary>
        private void UpdateRadioButtons()
        {
            // Nothing can be placed under a facility, so Child is disabled when a facility is
            // selected.
            IsChildEnabled = _selectedOrganization.IsFacility ? false : true;
            // Sibling is disabled for a new facility under a business, and always when the
            // selection is an operating company.
            IsSiblingEnabled = (!_selectedOrganization.IsFacility && (this.ElementType == ElementType.Facility)) ||
                (_selectedOrganization.IsOperatingCompany) ? false : true;

            // A relationship the new rules forbid is switched to the other one, so the choice
            // never points at a disabled option.
            if (!IsChildEnabled && _elementRelationship == Shared.ElementRelationship.Child)
            {
                ElementRelationship = Shared.ElementRelationship.Sibling;
                return;
            }

            if (!IsSiblingEnabled && _elementRelationship == Shared.ElementRelationship.Sibling)
            {
                ElementRelationship = Shared.ElementRelationship.Child;
                return;
            }

            // Parent is not kept after this update; it falls back to Child.
            if (_elementRelationship == Shared.ElementRelationship.Parent)
            {
                ElementRelationship = Shared.ElementRelationship.Child;
            }
        }

        /// <summary>
        /// Creates the facility.
        /// </summary>
        /// <returns>The facility.</returns>
        private Facility CreateFacility()
        {
            Business source;
            // As a child the selection must be a business; as a sibling it must be a facility
            // whose parent business becomes the source. A mismatch throws on the cast.
            if (_elementRelationship == Shared.ElementRelationship.Child)
            {
                source = (Business)_selectedOrganization;
            }
            else
            {
                BusinessManagerBC managerBCBusiness = ManagerBCMapper.Instance.GetManagerBC(typeof(Business).Name) as BusinessManagerBC;
                // The mapper result is not checked, so a missing manager fails here with a null
                // reference.
                source = managerBCBusiness.Get(((Facility)_selectedOrganization).ParentId, null, false);
            }

            return _facilityCreationService.CreateFacility(source);
        }

        /// <summary>
        /// Saves the facility.
        /// </summary>
        /// <param name="facility">The facility.</param>
        /// <returns>True if the save is successful, else false.</returns>
        private bool SaveFacility(Facility facility)
        {
            // Any active facility this lookup returns triggers the warning; with none, the
            // facility is saved active without asking.
            List<Facility> business = FacilityManagerBC.GetFacilitiesByOrganization(null, facility, new List<Facility>(), ActiveStatus.Active);
            if (business.Count > 0)
            {
                List<string> firstEntities = new List<string>();
                foreach (Facility bu in business)
                {
                    firstEntities.Add(bu.Name);
                }

                List<string> secondEntities = new List<string>();
                List<ConfigurationBlock> entities = FacilityManagerBC.GetListOfMissingConfigurationBlocksForNewFacility(facility);

                ApplicationSelectionListItemManagerBC applicationSelectionListItemManagerBcBusiness = ManagerBCMapper.Instance.GetManagerBC(typeof(ApplicationSelectionListItem).Name) as ApplicationSelectionListItemManagerBC;
                // Without this manager the warning still appears but lists no configuration
                // blocks.
                if (applicationSelectionListItemManagerBcBusiness != null)
                {
                    foreach (ConfigurationBlock configBlock in entities)
                    {
                        string appSelection = applicationSelectionListItemManagerBcBusiness.GetApplicationSelectionListValue(configBlock.Id);
                        secondEntities.Add(appSelection);
                    }
                }

                // OK saves the facility as inactive; any other answer cancels the whole save and
                // returns false.
                if (_adminDialogService.ShowInvalidFacilityDialog(Fusion.Resources.Resource.Application_Title, Resource.Message_AutomaticallyInActive_New_Facility, firstEntities, Administration.Resources.Resource.List_Of_ConfigurationBlock_Needed, secondEntities, Resource.Message_Confirm) == MessageBoxResult.OK)
                {
                    facility.Active = ActiveStatus.ManuallyInActive;   // we need set new facility to inactive     
                }
                else
                {
                    return false;
                }
            }

            // We want to save all entities.
            ResultInfo result = this.DoSave();
            // PostSave runs before the error check so it sees failed results too.
            this.PostSave(result);

            if (result.HasError)
            {
                MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, result.Errors);
                return false;
            }

            // The inserted facility is announced from the cache copy rather than the local object.
            Facility value = EntityCacheFactory.Instance.GetCache<Facility>().GetValue(facility.Id);
            ApplicationModel.NotifyChanged(value, null, ChangedAction.Insert); // Insert

            return true;
        }

        /// <summary>
        /// Creates the business.
        /// </summary>
        /// <returns>
        /// The business.
        /// </returns>
        private Business CreateBusiness()
        {
            Business newValue = null;
            Business parentValue = null;
            // The cast assumes a business is selected; in OnOK this path runs only when a business
            // can be chosen.
            Business selectedOrg = (Business)_selectedOrganization;  
            BusinessManagerBC managerBcBusiness = ManagerBCMapper.Instance.GetManagerBC(typeof(Business).Name) as BusinessManagerBC;
            BusinessBC businessBC = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(Business).Name) as BusinessBC;

            // If either manager or BC cannot be found, null is returned and OnOK fails on setting
            // the name.
            if (managerBcBusiness != null && businessBC != null)
            { 
                if (_elementRelationship == Shared.ElementRelationship.Child)
                {
                    parentValue = selectedOrg;
                    newValue = businessBC.CreateEntityByParent(parentValue) as Business;

                    ApplicationModel.NotifyChanged(newValue, parentValue, ChangedAction.Add);
                }
                else if (_elementRelationship == Shared.ElementRelationship.Sibling)
                {
                    parentValue = managerBcBusiness.Get(selectedOrg.ParentId, null, false);

                    newValue = businessBC.CreateEntityByParent(parentValue) as Business;
                    ApplicationModel.NotifyChanged(newValue, parentValue, ChangedAction.Add);
                }
                else
                {
                    // Any relationship other than Child or Sibling creates a new operating company
                    // with no parent.
                    newValue = BusinessBC.CreateNewOperatingCompany() as Business;
                    ApplicationModel.NotifyChanged(newValue, null, ChangedAction.Add);
                }

                if (parentValue != null)
                {
                    // Under an operating company the new business is active; elsewhere it takes
                    // the parent's active status, so under an inactive parent it starts inactive.
                    if (parentValue.IsOperatingCompany)
                    {
                        newValue.Active = ActiveStatus.Active;
                    }
                    else
                    {
                        newValue.Active = parentValue.Active;
                    }
                }

                // The business ID comes from a custom function keyed by the new entity's id, so
                // the entity must exist before this call.
                var businessId = (string)TransactionManager.DefaultInstance.ExecuteCustomFunction(BusinessBC.CustomFunction.AutoGenerateBusinessId, typeof(Business), new object[] { newValue.Id, null });
                newValue.BusinessID = businessId;
            }

            return newValue;
        }

        /// <summary>
        /// Saves the business.
        /// </summary>
        /// <param name="business">The business.</param>
        /// <returns>True if business is saved successfully otherwise false.</returns>
        private bool SaveBusiness(Business business)
        {
            // Unlike facilities, businesses are saved with no warning about other entities.
            ResultInfo result = this.DoSave();
            this.PostSave(result);

            if (result.HasError)
            {
                MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, result.Errors);
                return false;
            }

            Business value = EntityCacheFactory.Instance.GetCache<Business>().GetValue(business.Id);
            ApplicationModel.NotifyChanged(value, null, ChangedAction.Insert); // Insert
            return true;
        }
        #endregion
    }
}
