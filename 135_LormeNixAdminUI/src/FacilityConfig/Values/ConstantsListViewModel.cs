/*
 * Keeps the facility-configuration screen that lists constants and lets the user create, edit,
 * delete, discard and export them, with each constant's value for the facility being edited.
 * Refresh loads the cloned constants, categories, object types and that facility's ConstantValue
 * list, then selects the first constant. Setting Constant cascades into NullableObjectType,
 * NullableDataType, ConstantValue and, for selection lists, the category and item views. Commands
 * from the view drive selection changes, new constants, rounding of numeric text and the Excel
 * export. DoSave saves the constant through the base class and then inserts or updates its
 * ConstantValue.
 */
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessLogic.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Common.Sync;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Administration.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Services;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Admin.UI.FacilityConfig.Values
{
    /// <summary>
    /// Maintain Constants ViewModel
    /// </summary>
    public sealed class ConstantsListViewModel : DeletableBaseViewModel, IAdminLockable
    {
        #region Private fields

        /// <summary>
        /// Id of the category item that NewConstant assigns when the product is not fully licensed;
        /// NewConstant's Single lookup needs exactly one item in Categories with this Id.
        /// </summary>
        static readonly Guid _categoryConstantSelectionListItemId = new Guid("31EB1F9A-C423-4856-A2F3-8F1AF71A0D33");

        private readonly IAdminController _controller;
        private readonly IAdminSyncManager _syncManager;

        private readonly AdminLockingInfo _lockingInfo;
        private readonly OperationsCostsManagementService _operationsCostsManagementService;
        private readonly ICommonDialogService _commonDialogService;

        /// <summary>
        /// Eight-byte reference value that DoSave compares with a ConstantValue's TimeStamp: an
        /// equal TimeStamp sends the value to Insert, any other TimeStamp sends it to Update.
        /// </summary>
        private readonly SqlBinary _newTimestamp = new SqlBinary(new byte[8]);
        /// <summary>
        /// Per-facility values, refilled in place by LoadConstantValues so ConstantValues always
        /// exposes this same list instance; GetConstantValue searches it and DoSave appends newly
        /// inserted values to it.
        /// </summary>
        private readonly List<ConstantValue> _constantValues = new List<ConstantValue>();
        /// <summary>
        /// Used only by the constructor to fetch the home facility when the product is not fully
        /// licensed and the current organization is not a Facility.
        /// </summary>
        private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();

        private readonly DelegateCommand _constantListSelectionChangedCommand;
        private readonly DelegateCommand _viewUsageCommand;
        private readonly DelegateCommand _newConstantCommand;
        private readonly DelegateCommand _decimalPlacesChangedCommand;
        private readonly DelegateCommand<string> _minRangeChangedCommand;
        private readonly DelegateCommand<string> _maxRangeChangedCommand;
        private readonly DelegateCommand<object> _numericValueChangedCommand;
        private readonly DelegateCommand<Formula> _selectedFormulaChangedCommand;
        private readonly DevExpress.Mvvm.AsyncCommand _exportConstantsCommand;

        private readonly ListCollectionView _dataTypes;
        private readonly FormulaLookUpViewModel _formulaLookUpViewModel;
        private readonly bool _isFullyLicensed;

        private ListCollectionView _categories;
        private Constant _constant;
        /// <summary>
        /// Last selection that was accepted; ConstantListSelectionChanged compares it with Constant
        /// to detect a real change and restores it when the user keeps the old constant.
        /// </summary>
        private Constant _previousSelectedConstant;
        private ListCollectionView _selectionListCategoryView;
        private ApplicationSelectionListCategory _selectedListCategory;
        private Formula _selectedFormula;
        private ListCollectionView _selectionListItemView;
        private EntityCollection<Constant> _constantList;

        /// <summary>
        /// Only its HasValue state is read by the getter; the value itself is read back from
        /// Constant.DataType.
        /// </summary>
        private DataType? _nullableDataType;
        private ListCollectionView _objectTypeView;
        private ObjectType? _nullableObjectType;
        private Facility _editingFacility;
        private ConstantValue _constantValue;
        private bool _isTypeComboBoxFocused;
        private bool _isConstantNameTextBoxFocused;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ConstantsListViewModel class.
        /// </summary>
        public ConstantsListViewModel(IAdminSyncManager syncManager, OperationsCostsManagementService operationsCostsManagementService, IAdminController controller, FormulaLookUpViewModel formulaLookUpViewModel, SavableViewModelDependencies dependencies, ICommonDialogService commonDialogService)
            : base(dependencies)
        {
            this._syncManager = syncManager;
            this._operationsCostsManagementService = operationsCostsManagementService;
            this._controller = controller;
            this._commonDialogService = commonDialogService;

            this._constantListSelectionChangedCommand = new DelegateCommand(this.ConstantListSelectionChanged);
            this._viewUsageCommand = new DelegateCommand(this.ViewUsage);
            this._newConstantCommand = new DelegateCommand(this.NewConstant);
            this._decimalPlacesChangedCommand = new DelegateCommand(this.DecimalPlacesChanged);
            this._minRangeChangedCommand = new DelegateCommand<string>(this.MinRangeChanged);
            this._maxRangeChangedCommand = new DelegateCommand<string>(this.MaxRangeChanged);
            this._numericValueChangedCommand = new DelegateCommand<object>(this.NumericValueChanged);
            this._exportConstantsCommand = new DevExpress.Mvvm.AsyncCommand(this.ExportConstants);

            // The filter hides Formula unless the current object type is Variable, and always
            // hides MaterialProperty and NoteProperty; the NullableObjectType setter calls Refresh
            // so the filter is re-evaluated.
            this._dataTypes = new ListCollectionView(ConstantBC.DataTypes.ToList());
            this._dataTypes.Filter =
                obj =>
                {
                    return (this.IsVariable || !((DataType)obj).Equals(DataType.Formula)) && !((DataType)obj).Equals(DataType.MaterialProperty) && !((DataType)obj).Equals(DataType.NoteProperty);
                };

            this._formulaLookUpViewModel = formulaLookUpViewModel;
            // Initialized with null here, before any constant is selected.
            this._formulaLookUpViewModel.Initialize(null);
            this._selectedFormulaChangedCommand = new DelegateCommand<Formula>(this.SelectedFormulaChanged);

            // Works on a clone of the current organization; the "as" cast leaves null when that
            // organization is not a Facility.
            this._editingFacility = _controller.CurrentOrganization.Clone() as Facility;

            this._isFullyLicensed = LormeNix.Administration.BusinessManagers.LicenseManager.ManagementLicenseManager.Instance.IsFullyLicensed;
            // Only when not fully licensed does a null facility fall back to the home facility; a
            // fully licensed user with a non-facility organization keeps null, so
            // LoadConstantValues does nothing and the export filename gets an empty name.
            if (!this._isFullyLicensed && this._editingFacility == null)
            {
                this._editingFacility = this._facilityManagerBC.GetHomeFacility();
            }

            // One lock id covers the whole constants list rather than a single constant.
            this._lockingInfo = new AdminLockingInfo(AdminLockingInfo.ConstantsListLockingId);
        }

        #endregion Constructors

        #region Properties

        public bool IsFullyLicensed { get { return this._isFullyLicensed; } }

        public AdminLockingInfo LockingInfo
        {
            get { return this._lockingInfo; }
        }

        public ListCollectionView DataTypes
        {
            get { return this._dataTypes; }
        }

        public FormulaLookUpViewModel FormulaLookUpViewModel
        {
            get
            {
                return this._formulaLookUpViewModel;
            }
        }

        public bool IsConstantNameTextBoxFocused
        {
            get { return this._isConstantNameTextBoxFocused; }
            set { this.Set(ref this._isConstantNameTextBoxFocused, value, "IsConstantNameTextBoxFocused"); }
        }

        public bool IsTypeComboBoxFocused
        {
            get { return this._isTypeComboBoxFocused; }
            set { this.Set(ref this._isTypeComboBoxFocused, value, "IsTypeComboBoxFocused"); }
        }

        /// <summary>
        /// Gets or sets the selected formula.
        /// </summary>
        public Formula SelectedFormula
        {
            get { return this._selectedFormula; }
            set
            {
                // The constant is written and marked dirty only when the new formula differs from
                // its current one, so re-selecting the same formula leaves HasChanges untouched.
                if (this.SetObject(ref this._selectedFormula, value, "SelectedFormula"))
                {
                    if (this._constant.Formula != value)
                    {
                        this.HasChanges = true;
                        this._constant.Formula = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected list category.
        /// </summary>
        public ApplicationSelectionListCategory SelectedListCategory
        {
            get { return this._selectedListCategory; }
            set
            {
                if (this.SetObject(ref this._selectedListCategory, value, "SelectedListCategory"))
                {
                    this.SelectedListCategoryChanged();
                }
            }
        }

        /// <summary>
        /// Gets the selection list items view based on the category selection.
        /// </summary>
        public ListCollectionView SelectionListItemView
        {
            get { return this._selectionListItemView; }
            private set { this.SetObject(ref this._selectionListItemView, value, "SelectionListItemView"); }
        }

        /// <summary>
        /// Gets the selection list category view.
        /// </summary>
        public ListCollectionView SelectionListCategoryView
        {
            get { return this._selectionListCategoryView; }
        }

        /// <summary>
        /// Gets Constant Object Type Collection
        /// </summary>
        public ListCollectionView ObjectTypeView
        {
            get { return this._objectTypeView; }
        }

        /// <summary>
        /// Gets or sets the object type.
        /// </summary>
        public ObjectType? NullableObjectType
        {
            get { return this._nullableObjectType; }
            set
            {
                // Writes the type to the constant only for a non-null value that differs, so
                // setting null (as NewConstant does when fully licensed) leaves the constant's
                // type unchanged but empties the selection.
                if (this.Set(ref this._nullableObjectType, value, "NullableObjectType"))
                {
                    // Set the value on the Constant.
                    if (value != null)
                    {
                        if (value != this.Constant.ObjectType)
                        {
                            this.Constant.ObjectType = (ObjectType)value;
                        }
                    }

                    // Refresh DataTypeView based on object type changed.
                    this._dataTypes.Refresh();

                    // Raise the property change notifications.
                    this.OnPropertyChanged(() => this.IsVariable);
                    // CanShowLevel depends on IsVariable, so both notifications are raised after
                    // every change of object type.
                    this.OnPropertyChanged(() => this.CanShowLevel);
                }
            }
        }

        /// <summary>
        /// Gets Constant Category Collection
        /// </summary>
        public ListCollectionView Categories
        {
            get { return this._categories; }
        }

        /// <summary>
        /// Gets or sets Constants collection.
        /// </summary>
        public ObservableCollection<Constant> Constants
        {
            get { return this._constantList; }
        }

        /// <summary>
        /// Gets or sets the Constant.
        /// </summary>
        public Constant Constant
        {
            get { return this._constant; }
            set
            {
                // Order matters: NullableObjectType and NullableDataType are synced first, then
                // ConstantValue is looked up in _constantValues, so that list must be loaded
                // before a constant is selected.
                if (this.SetObject(ref this._constant, value, "Constant"))
                {
                    if (this._constant != null)
                    {
                        this.NullableObjectType = this._constant.ObjectType;
                        this.NullableDataType = this._constant.DataType;
                        this.ConstantValue = this.GetConstantValue();
                    }
                    else
                    {
                        this.NullableObjectType = null;
                        this.NullableDataType = null;
                        this.ConstantValue = null;
                    }

                    // Selection-list views are only built when the constant already carries a
                    // default selection-list value; DataTypeChanged builds them for new constants
                    // switched to SelectionList.
                    if (this._constant != null && this._constant.SelectionListDefaultValue != null)
                    {
                        this.InitializeDataForSelectionListDataType();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the command that executes when constant list selection changes.
        /// </summary>
        public ICommand ConstantListSelectionChangedCommand
        {
            get { return this._constantListSelectionChangedCommand; }
        }

        /// <summary>
        /// Gets the command that shows the constant usage dialog.
        /// </summary>
        public ICommand ViewUsageCommand
        {
            get { return this._viewUsageCommand; }
        }

        /// <summary>
        /// Gets the command that creates a new Constant.
        /// </summary>
        public ICommand NewConstantCommand
        {
            get { return this._newConstantCommand; }
        }

        /// <summary>
        /// Gets the command this fires when the decimal places changed.
        /// </summary>
        public ICommand DecimalPlacesChangedCommand
        {
            get { return this._decimalPlacesChangedCommand; }
        }

        /// <summary>
        /// Gets the command that fires when the min range is updated.
        /// </summary>
        public ICommand MinRangeChangedCommand
        {
            get { return this._minRangeChangedCommand; }
        }

        /// <summary>
        /// Gets the command that fires when the max range is updated.
        /// </summary>
        public ICommand MaxRangeChangedCommand
        {
            get { return this._maxRangeChangedCommand; }
        }

        /// <summary>
        /// Gets the command this fires when the value changes.
        /// </summary>
        public ICommand NumericValueChangedCommand
        {
            get { return this._numericValueChangedCommand; }
        }

        /// <summary>
        /// Gets the command that fires when the selected formula changes.
        /// </summary>
        public ICommand SelectedFormulaChangedCommand
        {
            get { return this._selectedFormulaChangedCommand; }
        }

        /// <summary>
        /// Gets the command that executes when the export constants button is clicked.
        /// </summary>
        public ICommand ExportConstantsCommand
        {
            get { return this._exportConstantsCommand; }
        }

        public Action<DependencyObject, object> UpdateDataItemAction
        {
            get { return LormeNix.Foundation.UI.Validation.Validator.UpdateDataItemInBindingWhenTemplateChanges; }
        }

        public ConstantValue ConstantValue
        {
            get { return this._constantValue; }
            private set { this.SetObject(ref this._constantValue, value, "ConstantValue"); }
        }

        public IEnumerable<ConstantValue> ConstantValues
        {
            get { return this._constantValues; }
        }

        /// <summary>
        /// Gets a value indicating whether is variable or not.
        /// </summary>
        public bool IsVariable
        {
            // True only when the combo's object type is Variable; a null selection gives false.
            get { return this.NullableObjectType == ObjectType.Variable; }
        }

        /// <summary>
        /// Gets a value indicating whether this can assign this facility as the default.
        /// </summary>
        /// <value>
        /// <c>true</c> if this can assign this facility as the default; otherwise, <c>false</c>.
        /// </value>
        public bool CanAssignFacilityDefault
        {
            get { return !this._controller.IsSingleFacility; }
        }

        public bool CanShowLevel
        {
            // Level is shown for variables, or for any constant when more than one facility
            // exists.
            get { return this.IsVariable || this.CanAssignFacilityDefault; }
        }

        /// <summary>
        /// Gets or sets the nullable data type.
        /// </summary>
        /// <value>The nullable data type.</value>
        public DataType? NullableDataType
        {
            get
            {
                // Returns the constant's data type rather than the stored field, so the getter
                // needs Constant to be non-null whenever the field has a value.
                if (this._nullableDataType.HasValue)
                {
                    return this.Constant.DataType;
                }
                else
                {
                    return null;
                }
            }

            set
            {
                // Clearing every validator error on a real change stops MinRange and MaxRange
                // errors raised under the old data type from lingering.
                if (this._nullableDataType != value)
                {
                    this._nullableDataType = value;
                    this.OnPropertyChanged("NullableDataType");

                    //the 'MinRange' and 'MaxRange' fields were previously validated against the old data type when focus changed from 'MaxRange'
                    //since the data type changed, revalidate all controls in this view.
                    if (this.Validator != null)
                    {
                        this.Validator.RemoveAllErrors();
                    }
                }

                // SelectionChanged event has more of a chance of being handled in the facilties/projects/JobSites.
                if (value.HasValue && this.Constant != null)
                {
                    // Setting the same type as the constant already has, as the Constant setter
                    // does, never reaches DataTypeChanged; only a user change of type does, and
                    // DataTypeChanged itself acts only in AddNew mode.
                    if (this.Constant.DataType != value.Value)
                    {
                        this.Constant.DataType = value.Value;
                        this.DataTypeChanged(value.Value);
                    }
                }
            }
        }

        #endregion Properties

        #region Public method

        public void Refresh()
        {
            // Refresh always leaves the screen in Edit mode, abandoning any AddNew state.
            this.Mode = Mode.Edit;

            // Get all the constants.
            this._constantList = ManagerBCMapper.Instance.GetManagerBC<ConstantManagerBC, Constant>().GetClonedConstants();
            // Cloned constants are edited, so unsaved edits stay off the cached entities until
            // saved.
            this.OnPropertyChanged(() => Constants);

            // Get CategoryList Collection
            List<ApplicationSelectionListItem> constantCategories = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.ConstantCategory).ToList();
            // Categories are the ConstantCategory selection-list items; NewConstant needs this
            // view to exist before it runs.
            this._categories = new ListCollectionView(constantCategories);

            // Get Type Collection
            this._objectTypeView = new ListCollectionView(Enum.GetValues(typeof(ObjectType)));

            if (this.Constant != null)
            {
                this.NullableObjectType = this.Constant.ObjectType;
            }

            // Values are loaded before a constant is selected below, because the Constant setter
            // searches _constantValues and would otherwise create a fresh ConstantValue for a
            // constant that already has one.
            LoadConstantValues();

            // Refresh if necessary.
            RefreshHelper.RefreshCollectionNotInParentEntity(this._constantList, this._syncManager, false);
            // Raised again because the sync refresh may have changed the collection's contents.
            this.OnPropertyChanged(() => Constants);

            // Preselect the first constant.
            if (this._constantList.Any())
            {
                // Selecting index 0 and recording it as the previous selection keeps
                // ConstantListSelectionChanged from treating this as a user change; an empty list
                // selects null.
                this.Constant = this._constantList[0];
                this._previousSelectedConstant = this.Constant;
            }
            else
            {
                this.Constant = null;
                this._previousSelectedConstant = null;
            }

            // Loaded a second time, after the selection above.
            this.LoadConstantValues();
        }


        public override void DiscardChanges()
        {
            if (this.Constant == null)
            {
                return;
            }

            //Get the data in the database
            Constant constantDb = ManagerBCMapper.Instance.GetManagerBC<ConstantManagerBC, Constant>().Get(this.Constant.Id);

            //Get the Entity cache
            EntityCache<Constant> entityCache = EntityCacheFactory.Instance.GetCache<Constant>();

            // Copying the database state into the existing instance keeps the object already shown
            // in the list and bound to the editor, so the view reverts in place.
            if (constantDb != null)
            {
                //Reset everything in the Constant List item then reset everything in the Constant.
                ManagerBCHelper.DeepCopy(constantDb, this.Constant, entityCache);
            }
            else
            {
                // A constant not found in the database has never been saved, so discarding removes
                // it and RemoveConstant selects a neighbour.
                RemoveConstant(this.Constant);
            }

            // After a removal Constant may be a different constant or null, and ConstantValue then
            // belongs to that constant through the Constant setter.
            if (this.Constant != null)
            {
                //Get the data in the database
                ConstantValue constantValueDb = ManagerBCMapper.Instance.GetManagerBC<ConstantValueManagerBC, ConstantValue>().Get(this.ConstantValue.Id);
                if (constantValueDb != null)
                {
                    ManagerBCHelper.DeepCopy(constantValueDb, this.ConstantValue, entityCache);
                }
            }
        }

        #endregion Public method

        #region protected methods

        protected override ResultInfo DoSave()
        {
            // The constant itself is saved by the base class; the ConstantValue is written only
            // when that save reports no error, and the value save's result replaces the
            // constant's.
            ResultInfo resultInfo = base.DoSave();
            if (!resultInfo.HasError)
            {
                // Save the ConstantValue.
                ConstantValue constantValue = this.ConstantValue;
                if (constantValue != null)
                {
                    // Insert or update is chosen from the TimeStamp: for example a value built by
                    // ConstantValueManagerBC.CreateConstantValue in NewConstant, if its TimeStamp
                    // equals _newTimestamp, is inserted.
                    CommonService service = new CommonService();

                    // Add
                    if (constantValue.TimeStamp == this._newTimestamp)
                    {
                        resultInfo = service.Insert(constantValue);

                        if (!resultInfo.HasError)
                        {
                            // Adding the inserted value to _constantValues lets GetConstantValue
                            // find it the next time this constant is selected instead of creating
                            // another.
                            this.AddConstantValueToList();
                        }
                    }

                    // Save
                    else
                    {
                        resultInfo = service.Update(constantValue);
                    }
                }
            }

            return resultInfo;
        }

        #endregion

        #region Private methods

        private void LoadConstantValues()
        {
            //Refresh the constant values collection to properly select a facility to assign a selection list value to.
            if (this._editingFacility != null)
            {
                // Fills _constantValues with the values of the editing facility only; with no
                // facility the list keeps whatever it held.
                RefreshHelper.RefreshCollectionNotInParentEntity(this._constantValues, this._editingFacility.Id, typeof(Facility), null, false);
            }
        }

        private void InitializeDataForSelectionListDataType()
        {
            // The category view is built once and reused for every later selection-list constant.
            if (this._selectionListCategoryView == null)
            {
                // Only add the predefined, editable Selection List Categories to the constant list.
                var categories = ApplicationModel.SelectionListCategories.Where(ap => !ap.IsPredefined || (ap.IsPredefined && ap.IsUserExtensible)).OrderBy(ap => ap.CategoryName).ToArray();

                // Holds only categories that are not predefined or that users may extend, sorted
                // by name.
                this._selectionListCategoryView = new ListCollectionView(categories);
                // Starts with no current item so nothing appears chosen until SelectedListCategory
                // is set below.
                this._selectionListCategoryView.MoveCurrentTo(null);
                this.OnPropertyChanged("SelectionListCategoryView");
            }

            // Setting System Default Id null indicates that it is changing from Lookup to System or from System to Lookup data type.
            if (this._constant.SystemDefaultId.HasValue)
            {
                // With a system default the category comes from the existing default value's
                // CategoryId via the entity cache.
                this.SelectedListCategory = EntityCacheFactory.Instance.GetCache<ApplicationSelectionListCategory>().GetValue(this._constant.SelectionListDefaultValue.CategoryId);
            }
            else
            {
                // Without a system default the first category in the sorted view is chosen.
                this.SelectedListCategory = (ApplicationSelectionListCategory)this._selectionListCategoryView.GetItemAt(0);
            }
        }

        protected override object GetModel()
        {
            return this.Constant;
        }

        protected override bool CanDelete()
        {
            // Delete needs a selected constant on top of the base rules; callers raise
            // CanExecuteChanged whenever Constant is replaced.
            return base.CanDelete() && this.Constant != null;
        }

        protected override void PostDelete(ResultInfo resultInfo)
        {
            base.PostDelete(resultInfo);

            // On success the deleted constant is dropped from the list and a neighbour is
            // selected, so there is nothing left to save.
            if (!resultInfo.HasError && this.Constant != null)
            {
                this.RemoveConstant(this.Constant);

                // The Constant has already been deleted, so there's no changes to save!
                this.HasChanges = false;
            }
        }

        private ConstantValue GetConstantValue()
        {
            // Looks up this constant's value for the editing facility; when none exists a new one
            // is built for the facility and constant, which is saved only through DoSave.
            ConstantValue constantValue = this._constantValues.FirstOrDefault(cv => cv.ConstantId == this._constant.Id);
            if (constantValue == null)
            {
                constantValue = ConstantValueManagerBC.CreateConstantValue(this._editingFacility, this._constant);
            }

            return constantValue;
        }

        private void SelectedListCategoryChanged()
        {
            // Setting the category to null, as DataTypeChanged does, leaves the previous item view
            // in place.
            if (this._selectedListCategory != null)
            {
                // Categories were selected, so show the selection list items associated the selection list category selection.
                this.SelectionListItemView = new ListCollectionView(this._selectedListCategory.ApplicationSelectionListItems.Where(item => item.IsActive).OrderBy(item => item.ItemOrder).ToArray());

                // Only active items are listed, ordered by ItemOrder; when the constant has no
                // system default, the first item becomes current.
                if (!this._constant.SystemDefaultId.HasValue)
                {
                    this._selectionListItemView.MoveCurrentToFirst();
                }
            }
        }

        private void MinRangeChanged(string parameter)
        {
            // Round returns null for text that does not parse, so entering non-numeric text clears
            // the range bound.
            this.Constant.MinRange = this.Round(parameter);
        }

        private void MaxRangeChanged(string parameter)
        {
            this.Constant.MaxRange = this.Round(parameter);
        }

        private void NumericValueChanged(object parameter)
        {
            // The command parameter only tells which object raised the change; Constant updates
            // the system default, ConstantValue updates the facility value, and any other
            // parameter does nothing.
            if (parameter is Constant)
            {
                // SystemDefaultValue can only be a whole number before and after saving the constant.
                this.Constant.SystemDefaultValue = Round(this.Constant.SystemDefaultValue);
            }
            else if (parameter is ConstantValue)
            {
                // The ConstantValue can only be a whole number before and after saving the constant.
                this.ConstantValue.Value = this.Round(this.ConstantValue.Value);
            }
        }

        private string Round(string numericText)
        {
            string roundedText = null;
            decimal number;

            // A constant without DecimalPlaces rounds to zero decimal places.
            int decimalPoints = this.Constant.DecimalPlaces.HasValue ? (int)this.Constant.DecimalPlaces : 0;

            // Both parses must succeed; StringToNumberHelper supplies the number that is
            // formatted, using the same decimal-place count.
            if (decimal.TryParse(numericText, out number) &&
                StringToNumberHelper.StringToNumber(numericText, decimalPoints, out number))
            {
                // The pattern is built from the decimal count: with 2 places it is
                // "#,##0.00;-#,##0.00", so a parsed 1234.5 becomes "1,234.50" and -3 becomes
                // "-3.00".
                roundedText = number.ToString(string.Format("#,##0.{0};-#,##0.{0}", new string('0', decimalPoints)));
            }

            return roundedText;
        }

        private void SelectedFormulaChanged(Formula formula)
        {
            // Special case for clearing formula -- it leaves the datatype unchanged, but still changes
            // the object state to dirty.
            if (this._constant.DataType == DataType.Formula &&
                this._constant.Formula != null &&
                formula == null)
            {
                // Other formula changes go through the SelectedFormula setter, which marks changes
                // itself.
                this.HasChanges = true;
            }
        }

        /// <summary>
        /// Rounds all the decimal place controlled items.
        /// </summary>
        private void DecimalPlacesChanged()
        {
            // Every value shown with the constant's precision is reformatted after DecimalPlaces
            // changes, including the facility value, so both Constant and ConstantValue must be
            // set.
            this.Constant.MinRange = Round(this.Constant.MinRange);
            this.Constant.MaxRange = Round(this.Constant.MaxRange);
            this.Constant.SystemDefaultValue = Round(this.Constant.SystemDefaultValue);
            this.ConstantValue.Value = this.Round(this.ConstantValue.Value);
        }

        /// <summary>
        /// Gets data type changed.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void DataTypeChanged(object parameter)
        {
            // Make sure that we are creating a new constant.
            if (this.Mode != Mode.AddNew)
            {
                return;
            }

            if (this.Constant != null)
            {
                // Clear variables.
                this.Constant.MinRange = null;
                // A new type invalidates ranges entered for the old one, so both bounds are
                // cleared.
                this.Constant.MaxRange = null;
                // Defaults depend on the new type: Boolean starts at "False", a Date on a plain
                // constant starts at today in short date form, anything else has no default.
                if (this.Constant.DataType == DataType.Boolean)
                {
                    this.Constant.SystemDefaultValue = "False";
                }
                else if (this.Constant.DataType == DataType.Date && this.Constant.ObjectType == ObjectType.Constant)
                {
                    this.Constant.SystemDefaultValue = DateTime.Now.Date.ToShortDateString();
                }
                else
                {
                    this.Constant.SystemDefaultValue = null;
                }

                // Every type change on a new constant resets precision to two places.
                this.Constant.DecimalPlaces = 2;
                // Clearing the formula through the property marks changes when the constant had a
                // formula.
                this.SelectedFormula = null;

                // Unselect the selection list stuff if it was selected.
                if (this.Constant.DataType != DataType.SelectionList)
                {
                    // Any type other than SelectionList drops the default list value and category;
                    // SelectionList builds or reuses the category view.
                    this.Constant.SelectionListDefaultValue = null;
                    this.SelectedListCategory = null;
                }
                else
                {
                    this.InitializeDataForSelectionListDataType();
                }
            }
        }

        private void NewConstant()
        {
            // Pending edits on the current constant must be resolved first; if they are not, no
            // new constant is created.
            if (!this.SaveChanges())
            {
                return;
            }

            // Requires Refresh to have run, since Categories is built there, and Single throws
            // unless exactly one category item has the fixed id.
            ApplicationSelectionListItem categoryConstantItem = (this.Categories.SourceCollection as IList<ApplicationSelectionListItem>).Single(sli => sli.Id == _categoryConstantSelectionListItemId);
            // Fully licensed users get the category currently selected in the combo; others always
            // get the fixed category item.
            ApplicationSelectionListItem category = this.IsFullyLicensed ? this.Categories.CurrentItem as ApplicationSelectionListItem : categoryConstantItem;

            // With no current category, the first one is taken; an empty view leaves category
            // null.
            if (category == null && this.Categories.MoveCurrentToFirst())
            {
                category = this.Categories.CurrentItem as ApplicationSelectionListItem;
            }

            Constant constant = ConstantBC.CreateNewConstant(category, DataType.Numeric);

            // The new constant is added to the list and recorded as the previous selection so the
            // resulting selection change is not treated as a user switch.
            this._constantList.Add(constant);
            this.Constant = constant;
            this._previousSelectedConstant = constant;

            if (!IsFullyLicensed)
            {
                // Select the Constants\Constant selection list item if motion or professional
                this.Categories.MoveCurrentTo(categoryConstantItem);

                // ObjectType must be Constant for motion or professional (ObjectType combobox is disabled)
                this.ObjectTypeView.MoveCurrentTo(ObjectType.Constant);
                // Without a full licence the object type is forced to Constant on both the combo
                // and the constant.
                this.NullableObjectType = constant.ObjectType = ObjectType.Constant;
            }
            else
            {
                // Fully licensed users start with no object type selected.
                this.NullableObjectType = null;
            }

            // AddNew is set only after the constant is selected, so the Constant setter's cascade
            // runs in the old mode and DataTypeChanged ignores it.
            this.Mode = Mode.AddNew;
            this.HasChanges = true;
            // Replaces the value found by the Constant setter with a fresh one for the editing
            // facility.
            this.ConstantValue = ConstantValueManagerBC.CreateConstantValue(this._editingFacility, this.Constant);
            this.IsConstantNameTextBoxFocused = true;
            // CanDelete depends on Constant, so delete availability is re-evaluated.
            this._deleteCommand.RaiseCanExecuteChanged();
        }

        private bool SaveChanges()
        {
            // Continuing is allowed only when CancelChanges returns false.
            return !CancelChanges();
        }

        private void ConstantListSelectionChanged()
        {
            // The view has already written the new selection into Constant; when it still matches
            // the accepted selection there is nothing to do.
            if (this._previousSelectedConstant == this.Constant)
            {
                return;
            }

            Constant newConstant = this.Constant;
            // The old constant is put back first so CancelChanges works on the constant that holds
            // the pending edits, since GetModel returns Constant.
            this.Constant = this._previousSelectedConstant;

            // When CancelChanges returns true the user stays on the old constant and focus moves
            // to the type combo; otherwise the new selection is accepted.
            if (this.CancelChanges())
            {
                this.Constant = this._previousSelectedConstant;
                this.IsTypeComboBoxFocused = true;
            }
            else
            {
                this.Constant = newConstant;
                this._previousSelectedConstant = newConstant;

                if (this.Constant != null)
                {
                    // Syncs the formula picker with the newly selected constant; a null selection
                    // leaves the old formula in the picker.
                    this.SelectedFormula = this.Constant.Formula;
                }
                this.NullableObjectType = this.Constant == null ? null : (ObjectType?)this.Constant.ObjectType;
                // Leaving a new constant for another ends AddNew mode.
                this.ChangeToProperMode();
            }

            // Runs in both branches because Constant was replaced either way.
            this._deleteCommand.RaiseCanExecuteChanged();
        }

        private void ViewUsage()
        {
            if (this.Constant != null)
            {
                // Nothing is shown when no constant is selected.
                this._operationsCostsManagementService.ShowConstantUsageDialog(this.Constant);
            }
        }

        private void ChangeToProperMode()
        {
            // Only AddNew is switched to Edit; other modes stay as they are.
            if (this.Mode == Mode.AddNew)
            {
                this.Mode = Mode.Edit;
            }
        }

        private void RemoveConstant(Constant constantToRemove)
        {
            if (constantToRemove == null)
            {
                return;
            }

            // The index is taken before removal so a neighbour can be selected at the same
            // position.
            int constantIndex = this._constantList.IndexOf(constantToRemove);

            this._constantList.Remove(constantToRemove);

            // Removing the last item moves the index back one: in a list of three, removing index
            // 2 leaves two items and selects index 1; removing index 0 selects the former second
            // item, now at index 0.
            if (constantIndex == this._constantList.Count)
            {
                constantIndex = (constantIndex - 1);
            }

            if (this._constantList.Any())
            {
                this.Constant = this._constantList[constantIndex];
                this._previousSelectedConstant = this.Constant;
            }
            else
            {
                this.Constant = null;
                this._previousSelectedConstant = null;
            }

            // After any removal the screen is back in Edit mode, ending AddNew for a discarded new
            // constant.
            this.Mode = Mode.Edit;
            this._deleteCommand.RaiseCanExecuteChanged();
        }

        private void AddConstantValueToList()
        {
            // Guards against adding the same value twice when an already inserted value is saved
            // again.
            if (!this._constantValues.Contains(this._constantValue))
            {
                this._constantValues.Add(this._constantValue);
            }
        }

        /// <summary>
        /// Exports all constants for the selected facility to the selected file.
        /// </summary>
        /// <returns>A task that represents the export.</returns>
        public async Task ExportConstants()
        {
            // Establish a return type list of broken rules.
            var errorMessages = new List<BrokenRule>();

            // Display the save file dialog, which returns a file's path to be saved.
            string defaultFilename = string.Format(CultureInfo.CurrentCulture, Resource.ConstantValuesDataExport_DefaultExportFilename, this._editingFacility != null ? this._editingFacility.Name : string.Empty);
            string selectedFileName = null;
            // The default name is built from a resource format and the editing facility's name, or
            // an empty name when there is no facility.
            bool? saveFileDialogResult = this._commonDialogService.ShowSaveFileDialog(Resource.FileFilter_ExcelFiles, out selectedFileName, null, defaultFilename, Resource.ConstantValuesDataExport_SelectFileTitle);

            // Start the progress dialog which in turn fires off the background process
            if (saveFileDialogResult == true)
            {
                // Only a confirmed dialog starts an export; cancelling leaves the error list
                // empty, so no message appears.
                var task = this.ExportTask(selectedFileName);
                this._commonDialogService.ShowProgressDialog(task, Resource.ConstantValuesDataExport_PleaseWaitMessage, Resource.ConstantValuesDataExport_ExportingMessage);
                errorMessages = await task;
            }

            // Check if there were any error messages.
            if (errorMessages.Any())
            {
                // All collected broken rules are shown together in one error box.
                MessageBoxEx.ShowErrorMessages(Resource.ConstantValuesDataExport_OneOrMoreErrorsMessage, errorMessages.Select(br => br.ToString()));
            }
        }

        private Task<List<BrokenRule>> ExportTask(string selectedFileName)
        {
            // Built with the Task constructor, so it is not started here; ExportConstants hands it
            // to ShowProgressDialog before awaiting it.
            return new Task<List<BrokenRule>>(() =>
            {
                var returnData = new List<BrokenRule>(); // Establish a return type of a BrokenRule object.

                try
                {
                    // Exports the loaded constants together with the editing facility's values;
                    // broken rules returned by the export become the result.
                    returnData = LormeNix.Admin.UI.Services.DataImportExportService.SaveConstantValuesToExcelFile(this.Constants, this.ConstantValues, selectedFileName);
                }
                catch (ArgumentOutOfRangeException aoorex)
                {
                    // Each caught exception becomes one broken rule instead of propagating; the
                    // specific catches come before the general one, and out-of-range and
                    // invalid-operation errors share one message.
                    returnData.Add(new BrokenRule(string.Format(CultureInfo.CurrentCulture, Resource.ConstantValuesDataExport_InvalidOperation, aoorex.Message), null, null));
                }
                catch (InvalidOperationException ioex)
                {
                    returnData.Add(new BrokenRule(string.Format(CultureInfo.CurrentCulture, Resource.ConstantValuesDataExport_InvalidOperation, ioex.Message), null, null));
                }
                catch (IOException ioex)
                {
                    returnData.Add(new BrokenRule(string.Format(CultureInfo.CurrentCulture, Resource.ConstantValuesDataExport_InputErrorMessage, ioex.Message), null, null));
                }
                catch (Exception ex)
                {
                    returnData.Add(new BrokenRule(string.Format(CultureInfo.CurrentCulture, Resource.ConstantValuesDataExport_UnknownErrorMessage, ex.Message), null, null));
                }

                return returnData;
            });
        }
        #endregion Private methods
    }
}
