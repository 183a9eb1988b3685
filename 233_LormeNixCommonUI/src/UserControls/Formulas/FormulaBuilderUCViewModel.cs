/*
 * WPF view model for browsing, creating, editing, validating and deleting formulas, with a soft
 * lock on the formula being edited. The constructor wires commands and the category, unit-type,
 * data-type and function views. Initialize then loads the formula list and the data-provider tree,
 * and it must run before any member that reads them. The formula list view's current item is the
 * model: moving it snapshots the formula, swaps the lock and reloads from the entity cache.
 * Setting HasChanges opens or commits the list view's edit transaction, and Validate compiles the
 * instruction text and saves when the declared type matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.Resources;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities.Numeric;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using NumericalPrecision = LormeNix.Foundation.Utilities.Numeric.NumericalPrecision;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Services;
using Prism.Commands;

namespace LormeNix.Common.UI.UserControls.Formulas
{
    /// <summary>
    /// Base members such as CancelChanges, Set, SetObject and _hasChanges come from
    /// DeletableBaseViewModel; GetModel, DoSave and DoDelete are overridden below so the base save
    /// and delete flow works on the current formula.
    /// </summary>
    public class FormulaBuilderUCViewModel : DeletableBaseViewModel, IViewAware<IFormulaBuilderUC>, IViewModel, ICleanupable, ICanIgnoreChanges
    {
        #region Fields

        /// <summary>
        /// The view receives this instance as its view model in the constructor; InsertText and
        /// DiscardChanges call back into it.
        /// </summary>
        private readonly IFormulaBuilderUC _view;
        private readonly IFormulaManager _formulaManager;
        private readonly IAdminSyncManager _syncManager;
        private readonly IBlockFormulaPropertiesBuilder _blockFormulaPropertiesBuilder;
        private readonly ICommonDialogService _commonDialogService;
        private bool _isNameFocused;
        /// <summary>
        /// Soft lock on the current formula, replaced by Lock and released by UnLock. IsEditLock
        /// true means this session may edit; otherwise IsFormulaLocked blocks text insertion and a
        /// lock message is shown.
        /// </summary>
        private EntityLock _entityLock;
        private Formula _formula;
        /// <summary>
        /// Snapshot of the current formula, taken when an existing formula becomes current or when
        /// a new one is committed; DiscardChanges restores a clone of it.
        /// </summary>
        private Formula _clonedFormula;
        /// <summary>
        /// Only stored and returned through IgnoreChanges in this class.
        /// </summary>
        private bool _ignoreChanges;
        private object _selectedSearchCategory;
        private object _selectedSearchSubCategory;
        /// <summary>
        /// Starts at 0 and follows the last precision accepted by the Precision setter;
        /// CreateNewFormula uses it when there is no current formula to copy from.
        /// </summary>
        private int _defaultPrecision;
        //Note: Not needed to exposed to DataBinding. They are only used internally 
        private readonly List<ApplicationSelectionListItem> _unitTypesSource;
        private readonly DelegateCommand<string> _insertTextCommand;
        private readonly DelegateCommand _categoryChangedCommand;
        private readonly DelegateCommand _newFormulaCommand;
        private readonly DelegateCommand<bool?> _selectAllPropertiesCommand;
        private readonly DelegateCommand _updatePropertiesFilterCommand;
        private readonly DelegateCommand _viewFormulaUsageCommand;
        /// <summary>
        /// Null until Initialize builds the property tree, so DataProvidersFilterSource checks for
        /// null.
        /// </summary>
        private IEnumerable<DataProviderContainer> _dataProvidersSource;
        private ICollectionView _dataProviders;
        private readonly ICollectionView _functions;
        private readonly ICollectionView _dataTypes;
        private readonly ICollectionView _unitTypes;
        /// <summary>
        /// Replaced in Initialize by the default view over FormulasSource; its CurrentItem is what
        /// GetModel returns and what every edit targets.
        /// </summary>
        private ListCollectionView _formulas;
        private ListCollectionView _categories;
        private ListCollectionView _subCategories;
        /// <summary>
        /// Supplies category and subcategory lists, the search composite collections and the filter
        /// applied to Formulas.
        /// </summary>
        private readonly FormulaCategoriesPresentationModel _categoriesViewModel = new FormulaCategoriesPresentationModel();
        private string _instruction = string.Empty;
        #endregion //Fields

        #region Cosntructors

        /// <summary>
        /// Every dependency is checked for null before use, so a missing service fails here rather
        /// than later inside a binding.
        /// </summary>
        public FormulaBuilderUCViewModel( IFormulaBuilderUC view, IFormulaManager formulaManager, IAdminSyncManager syncManager, SavableViewModelDependencies dependencies, IBlockFormulaPropertiesBuilder blockFormulaPropertiesBuilder, ICommonDialogService commonDialogService)
            : base(dependencies)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            if (formulaManager == null)
                throw new ArgumentNullException(nameof(formulaManager));
            if (syncManager == null)
                throw new ArgumentNullException(nameof(syncManager));
            if (blockFormulaPropertiesBuilder == null)
                throw new ArgumentNullException(nameof(blockFormulaPropertiesBuilder));
            if(commonDialogService == null)
                throw new ArgumentNullException(nameof(commonDialogService));

            _view = view;
            _view.ViewModel = this;
            _formulaManager = formulaManager;
            _syncManager = syncManager;
            _blockFormulaPropertiesBuilder = blockFormulaPropertiesBuilder;
            _commonDialogService = commonDialogService;

            // Empty placeholder views, so bindings read before Initialize get an empty list
            // instead of null.
            _formulas = new ListCollectionView(new List<Formula>());
            _dataProviders = new ListCollectionView(new List<DataProviderContainer>());

            _insertTextCommand = new DelegateCommand<string>(InsertText);
            // A category change only refreshes the categories model's subcategory view; the
            // formula list refresh is left to that model.
            _categoryChangedCommand = new DelegateCommand(_categoriesViewModel.RefreshSubcategoriesView);
            _newFormulaCommand = new DelegateCommand(CreateNewFormula);
            _selectAllPropertiesCommand = new DelegateCommand<bool?>(SelectAllProperties);
            _updatePropertiesFilterCommand = new DelegateCommand(RefreshDataProviders);
            _viewFormulaUsageCommand = new DelegateCommand(ViewFormulaUsage);

            // A lambda is passed rather than the view itself, so later reads return whatever view
            // Formulas holds then, including the one Initialize assigns.
            _categoriesViewModel.Initialize(() => Formulas);
            // Search category changes go through the same unsaved-changes check as moving in the
            // formula list, so they can be cancelled.
            CategoriesCompositeCollection.CurrentChanging += CompositeCollection_CurrentChanging;
            SubCategoriesCompositeCollection.CurrentChanging += CompositeCollection_CurrentChanging;

            _unitTypesSource = FormulaManagerBC.GetFormulaUnitTypes().ToList();
            // A bare object is added first, ahead of the sorted unit types, so the combined list
            // offers one entry that is not a unit type.
            CompositeCollection combinedUnitTypesCollection = new CompositeCollection();
            combinedUnitTypesCollection.Add(new object());
            combinedUnitTypesCollection.Add(new CollectionContainer { Collection = GetSortedCollectionView(_unitTypesSource) });
            _unitTypes = CollectionViewSource.GetDefaultView(combinedUnitTypesCollection);

            // The lists are pre-ordered and also given an ItemOrder sort description, so the views
            // keep that order after changes.
            _categories = new ListCollectionView(_categoriesViewModel.Categories.OrderBy(c => c.ItemOrder).ToList());
            _subCategories = new ListCollectionView(_categoriesViewModel.Subcategories.OrderBy(c => c.ItemOrder).ToList());
            SortDescription itemOrder = new SortDescription("ItemOrder", ListSortDirection.Ascending);
            _categories.SortDescriptions.Add(itemOrder);
            _subCategories.SortDescriptions.Add(itemOrder);

            // The subcategory filter reads Categories.CurrentItem, so moving the category must
            // re-run it.
            _categories.CurrentChanged += (s, e) => SubCategories.Refresh();
            // The filter ignores the item it is given and shows either all subcategories or none:
            // all only while the current category's Id equals ModelListItemId.
            _subCategories.Filter = o =>
                {
                    ApplicationSelectionListItem category = Categories.CurrentItem as ApplicationSelectionListItem;
                    return category != null && category.Id.Equals(FormulaManagerBC.Constants.ModelListItemId);
                };

            Operators = DisplayInstruction.Operators;

            
            _dataTypes = CollectionViewSource.GetDefaultView(FormulaManagerBC.GetFormulaDataTypes());
		    // Bindings on IsNumericDataTypeSelected are told to re-read when the data type
		    // selection moves; the property reads the current formula's declared type.
		    _dataTypes.CurrentChanged += (s, e) => OnPropertyChanged(nameof(IsNumericDataTypeSelected));
            
            // Functions are listed alphabetically by DisplayName.
            _functions = CollectionViewSource.GetDefaultView(DisplayInstruction.Functions);
            _functions.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
        }

        #endregion

        #region Properties

        /// <summary>
        /// The setter subscribes to the new lock's PropertyChanged; unsubscribing from the old lock
        /// is done by UnLock before the value is cleared.
        /// </summary>
        public EntityLock EntityLock
        {
            get => _entityLock;
            private set
            {
                if (!ReferenceEquals(value, _entityLock))
                {
                    _entityLock = value;
                    if (_entityLock != null)
                    {
                        _entityLock.PropertyChanged += OnEntityLockPropertyChanged;
                    }

                    OnEntityLockChanged();
                    OnPropertyChanged(() => EntityLock);
                }
            }
        }

        public IFormulaBuilderUC View
        {
            get
            {
                return _view;
            }
        }

        public bool IsNameFocused
        {
            get => _isNameFocused;
            set => Set(ref _isNameFocused, value, () => IsNameFocused);
        }

        public ICommand InsertTextCommand { get { return _insertTextCommand; } }

        public ICommand CategoryChangedCommand { get { return _categoryChangedCommand; } }

        public ICommand NewFormulaCommand { get { return _newFormulaCommand; } }

        public ICommand SelectAllPropertiesCommand { get { return _selectAllPropertiesCommand; } }

        public ICommand UpdatePropertiesFilterCommand { get { return _updatePropertiesFilterCommand; } }

        public ICommand ViewFormulaUsageCommand
        {
            get { return _viewFormulaUsageCommand; }
        }

        /// <summary>
        /// Formula is assigned explicitly, while CurrentFormula always reads the list view's
        /// current item; both usually point to the same instance.
        /// </summary>
        public Formula Formula
        {
            get { return _formula; }
            set { SetObject(ref _formula, value, "Formula"); }
        }

        public Formula CurrentFormula
        {
            get { return _formulas.CurrentItem as Formula; }
        }

        public bool IgnoreChanges
        {
            get { return _ignoreChanges; }
            set { _ignoreChanges = value; }
        }

        public string Instruction
        {
            get { return _instruction; }
            set
            {
                // Text arriving as an encoded element whose name ends in "String>" is
                // HTML-decoded, then cut to what lies between the first '>' and the last '<'. For
                // example "&lt;x:String&gt;a+b&lt;/x:String&gt;" becomes "a+b".
                string instruction = value;
                // The value must be non-null here, because ToString is called on it before any
                // check.
                if (instruction.ToString().EndsWith("String>"))
                {
                    instruction = WebUtility.HtmlDecode(instruction);
                    instruction = instruction.Substring(instruction.IndexOf('>') + 1);
                    instruction = instruction.Substring(0, instruction.LastIndexOf('<'));
                }
                Set(ref _instruction, instruction, () => Instruction);
                
            }
        }

        /// <summary>
        /// Returns 0 when nothing is selected. The setter accepts only a changed value within
        /// MinPrecision..MaxPrecision, for example 3 when the formula has 2, while 7 is ignored; an
        /// accepted value also becomes the default for new formulas and sets HasChanges.
        /// </summary>
        public int Precision
        {
            get
            {
                if (CurrentFormula == null)
                {
                    return 0;
                }

                return CurrentFormula.Precision.NumberOfDecimals;
            }

            set
            {
                if (CurrentFormula != null &&
                    CurrentFormula.Precision.NumberOfDecimals != value &&
                    IsPrecisionInRange(value))
                {
                    CurrentFormula.Precision = new NumericalPrecision(value);
                    _defaultPrecision = value;
                    OnPropertyChanged("Precision");
                    HasChanges = true;
                }
            }
        }

        /// <summary>
        /// The getter maps the formula's category id to a list item; the setter writes the item's
        /// id back. Neither sets HasChanges.
        /// </summary>
        public ApplicationSelectionListItem FormulaCategory
        {
            get => GetCategory(() => CurrentFormula.CategoryId, () => _categoriesViewModel.Categories);
            set => SetCategory(() => CurrentFormula.CategoryId, value, v => CurrentFormula.CategoryId = v, nameof(FormulaCategory));
        }

        public ApplicationSelectionListItem FormulaSubCategory
        {
            get => GetCategory(() => CurrentFormula.SubCategoryId, () => _categoriesViewModel.Subcategories);
            set => SetCategory(() => CurrentFormula.SubCategoryId, value, v => CurrentFormula.SubCategoryId = v, nameof(FormulaSubCategory));
        }

        /// <summary>
        /// The setter stores null for the bare-object entry, since that entry is not an
        /// ApplicationSelectionListItem and the binding passes null.
        /// </summary>
        public ApplicationSelectionListItem FormulaUnitType
        {
            get => GetCategory(() => CurrentFormula.UnitTypeId, () => _unitTypesSource);
            set => SetCategory(() => CurrentFormula.UnitTypeId, value, v => CurrentFormula.UnitTypeId = v, nameof(FormulaUnitType));
        }

        public IFormulaManager FormulaManager
        {
            get { return _formulaManager; }
        }

        public Object SelectedSearchCategory
        {
            get { return _selectedSearchCategory; }
            set
            {
                // Comparison is by reference, because both values are typed as object.
                if (_selectedSearchCategory != value)
                {

                    _selectedSearchCategory = value;
                    OnPropertyChanged("SelectedSearchCategory");

                }
            }
        }

        public Object SelectedSearchSubCategory
        {
            get { return _selectedSearchSubCategory; }
            set
            {
                if (_selectedSearchSubCategory != value)
                {
                    _selectedSearchSubCategory = value;
                    OnPropertyChanged("SelectedSearchSubCategory");
                }
            }
        }

        public bool IsNumericDataTypeSelected
        {
            // False when no formula is current.
            get => CurrentFormula?.DeclaredDataType == DataType.Numeric;

        }
        /// <summary>
        /// False while a new formula is pending in the list, which prevents a second AddNewItem.
        /// </summary>
        public bool CanAddNewFormula => !_formulas.IsAddingNew;

        /// <summary>
        /// Reads _dataProvidersSource, so it needs Initialize first; it is true for an empty tree.
        /// </summary>
        public bool IsSelectAllChecked => _dataProvidersSource.All(d => d.IsSelected);

        #region Precision Properties
        /// <summary>
        /// MinPrecision and MaxPrecision bound the inclusive range checked by IsPrecisionInRange.
        /// </summary>
        public int MinPrecision => 0;

        public int MaxPrecision => 6;

        #endregion

        /// <summary>
        /// When true, Validate skips the duplicate-name check.
        /// </summary>
        public virtual bool IsEditOnly => false;
        #endregion

        #region Collection properties

        public ICollectionView CategoriesCompositeCollection => _categoriesViewModel.CategoriesCompositeCollection;

        public ICollectionView SubCategoriesCompositeCollection => _categoriesViewModel.SubcategoriesCompositeCollection;

        public ICollectionView Categories => _categories;

        public ICollectionView SubCategories => _subCategories;

        public ICollectionView UnitTypes => _unitTypes;

        public ICollectionView Formulas
        {
            get => _formulas;
            private set
            {
                if (!ReferenceEquals(_formulas, value))
                {
                    // The value must be a ListCollectionView; any other ICollectionView throws
                    // InvalidCastException.
                    _formulas = (ListCollectionView)value;
                    OnPropertyChanged(() => Formulas);
                }
            }
        }

        public ICollectionView Functions => _functions;

        public IList<Formula> FormulasSource { get; private set; }

        public IEnumerable<DisplayInstruction> Operators { get; private set; }

        public ICollectionView DataTypes => _dataTypes;

        public ICollectionView DataProviders
        {
            get { return _dataProviders; }
            set
            {
                if (!ReferenceEquals(_dataProviders, value))
                {
                    _dataProviders = value;
                    OnPropertyChanged(() => DataProviders);
                    // The filter source is rebuilt from the same data, so it is announced together
                    // with the view.
                    OnPropertyChanged(() => DataProvidersFilterSource);
                }
            }
        }

        /// <summary>
        /// Lazily yields the select-all caption followed by every container, so each enumeration
        /// reflects the current _dataProvidersSource.
        /// </summary>
        public IEnumerable DataProvidersFilterSource
        {
            get
            {
                yield return Resource.Filter_SelectAll;

                if (_dataProvidersSource != null)
                {
                    foreach(DataProviderContainer dataProviderContainer in _dataProvidersSource)
                        yield return dataProviderContainer;
                }
            }
        }

        #endregion

        #region Overriden properties and operations

        /// <summary>
        /// The setter acts only on a real change; it stores through the base and then lets
        /// OnHasChangesChanged open or commit the list's edit transaction.
        /// </summary>
        public override bool HasChanges
        {
            get { return _hasChanges; }
            set
            {
                if (_hasChanges != value)
                {
                    base.HasChanges = value;
                    OnHasChangesChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// A pending new formula is simply cancelled. For an edit, the formula is reloaded, the
        /// edit is ended and the edited instance in FormulasSource is swapped for a fresh clone of
        /// the snapshot, so _clonedFormula stays unchanged for later discards.
        /// </summary>
        public override void DiscardChanges()
        {
            if (_formulas.IsAddingNew)
            {
                _formulas.CancelNew();
            }
            else if (_formulas.IsEditingItem)
            {
                View.ClearSelection();
                RefreshCurrentFormula();

                // Captured before CommitEdit, which clears CurrentEditItem.
                Formula editFormula = (Formula)_formulas.CurrentEditItem;
                Formula oldFormula = CurrentFormula;
                Formula clonedFormula = _clonedFormula != null ? (Formula)_clonedFormula.Clone() : null;

                _formulas.CommitEdit();
                FormulasSource.Remove(editFormula);
                if (clonedFormula != null)
                {
                    FormulasSource.Add(clonedFormula);
                }

                _formulas.Refresh();

                // Formula is rebound only when the replaced item is the current one, as reported
                // by ManagerBCHelper.HasSameIdentity.
                if (ManagerBCHelper.HasSameIdentity(editFormula, oldFormula))
                {
                    Formula = clonedFormula;
                }
            }
        }

        /// <summary>
        /// Returns an empty list when nothing is selected. Duplicates are formulas with another Id,
        /// the same SubCategoryId and the same Name, and each clash adds its own rule. A formula
        /// used in labor cost calculation is checked by the block-properties builder instead of
        /// being compiled. Otherwise the text is compiled, and saving happens only when the result
        /// type matches.
        /// </summary>
        public override IList<BrokenRule> Validate()
        {
            Formula formula = (Formula)GetModel();

            if (formula== null)
            {
                return new List<BrokenRule>();
            }
            IList<BrokenRule> brokenRules = base.Validate();

            string formulaRuleText = Resource.Formula_TypeName;

            if (!IsEditOnly)
            {
                foreach (Formula formulaEntry in _formulaManager.Formulas)
                {
                    if (formulaEntry.Id != formula.Id)
                    {
                        if (formulaEntry.SubCategoryId == formula.SubCategoryId && formulaEntry.Name == formula.Name)
                        {
                            brokenRules.Add(new BrokenRule("Formula_DuplicateFormulaName") { PropertyName = formulaRuleText });
                        }
                    }
                }
            }

            // The instruction is held as rich text; only its plain text is checked and compiled.
            string plainTextInstruction = FlowDocumentXmlHandler.ParsePlainTextFromRichText(Instruction);

            if (_formulaManager.IsFormulaInLaborCostCalculation(formula.Id) && _blockFormulaPropertiesBuilder.IsFormulaInvalid(plainTextInstruction))
            {
                brokenRules.Add(new BrokenRule(Resource.LaborCostCalculation_Formula_ContainsItemProperties));
            }
            else
            {
                try
                {
                    // The compiled instruction is assigned to the formula even when the type check
                    // below then fails.
                    formula.Instruction = new Compiler(_formulaManager.DynamicPropertyManager).Compile(plainTextInstruction);
                    if (formula.DeclaredDataType != formula.Instruction.ResultDataType)
                    {
                        brokenRules.Add(new BrokenRule("Formula_DeclaredDataTypeMismatch") { PropertyName = formulaRuleText });
                    }
                    else
                    {
                        // XamlWriter.Save wraps the string in a XAML String element.
                        // RefreshCurrentFormula loads this back into Instruction, whose setter
                        // unwraps it.
                        formula.Instruction.XamlString = XamlWriter.Save(Instruction);
                        DoSave();
                    }
                }
                catch (CompilerException ex)
                {
                    brokenRules.Add(new BrokenRule("FormulaTextInvalid", new[] { ex.Message }));
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Releases the lock and detaches the composite-collection handlers; the handlers on
        /// Formulas are not detached here.
        /// </summary>
        public void Cleanup()
        {
            UnLock();

            CategoriesCompositeCollection.CurrentChanging -= CompositeCollection_CurrentChanging;
            SubCategoriesCompositeCollection.CurrentChanging -= CompositeCollection_CurrentChanging;
        }

        /// <summary>
        /// Order matters: the manager is refreshed before the tree and the formula list are read
        /// from it. The Formulas handlers are attached before the first MoveCurrentToFirst, so
        /// selecting the first formula already locks and reloads it.
        /// </summary>
        public void Initialize()
        {
            _formulaManager.Refresh();
            _dataProvidersSource = PropertyTreeHelper.BuildTree(_formulaManager.DynamicPropertyManager);
            DataProviders = CollectionViewSource.GetDefaultView(_dataProvidersSource);
            // Only containers marked IsSelected are shown; SelectAllProperties and
            // UpdatePropertiesFilterCommand re-run this filter.
            DataProviders.Filter = o => ((DataProviderContainer) o).IsSelected;

            FormulasSource = GetFormulas();
            // For an IList, GetDefaultView yields a ListCollectionView shared by every binding to
            // FormulasSource, so the cast holds.
            Formulas = (ListCollectionView)CollectionViewSource.GetDefaultView(FormulasSource);
            Formulas.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            Formulas.Filter = _categoriesViewModel.FormulasFilter;
            Formulas.CurrentChanging += Formulas_CurrentChanging;
            Formulas.CurrentChanged += Formulas_CurrentChanged;

            // The search selectors start on the first entry of each composite collection.
            CategoriesCompositeCollection.MoveCurrentToFirst();
            SelectedSearchCategory = CategoriesCompositeCollection.CurrentItem;

            SubCategoriesCompositeCollection.MoveCurrentToFirst();
            SelectedSearchSubCategory = SubCategoriesCompositeCollection.CurrentItem;

            _formulas.MoveCurrentToFirst();
            Formula = CurrentFormula;

            // Position -1 leaves no function selected.
            Functions.MoveCurrentToPosition(-1);
        }
        #endregion

        #region Operations
        /// <summary>
        /// The formula may have been edited by another user since it was first loaded into the UI.
        /// Refresh the entity to get the latest information from the database.
        /// </summary>
        private void RefreshCurrentFormula()
        {
            Formula formula = GetModel() as Formula;

            if (formula != null)
            {
                EntityCache<Formula> cache = EntityCacheFactory.Instance.GetCache<Formula>();
                // The cached entity is refreshed through the sync manager. If it has left the
                // cache afterwards, the formula is dropped from the list; otherwise its data is
                // deep-copied into the instance the list already holds, so bindings keep the same
                // object.
                Formula dbEntity = cache.GetValue(formula.Id);

                if (dbEntity != null)
                {
                    _syncManager.AdminRefreshEntityEx(dbEntity, null);

                    if (cache.GetValue(formula.Id) == null)
                    {
                        RemoveFormula(formula);
                    }
                    else
                    {
                        ManagerBCHelper.DeepCopy(dbEntity, formula, cache);
                    }
                }

                // XAML text is preferred, and the plain formula string is used when no XAML was
                // stored.
                if (string.IsNullOrEmpty(formula.Instruction.XamlString))
                {
                    Instruction = formula.Instruction.FormulaString;
                }
                else
                {
                    Instruction = formula.Instruction.XamlString;
                }
                
            }
            else
            {
                Instruction = string.Empty;
            }

            // These properties are all derived from the current formula, so each is re-announced
            // after a reload.
            OnPropertyChanged(() => FormulaCategory);
            OnPropertyChanged(() => FormulaSubCategory);
            OnPropertyChanged(() => FormulaUnitType);
            OnPropertyChanged(() => Precision);
            OnPropertyChanged(() => CanAddNewFormula);
            OnPropertyChanged(() => IsNumericDataTypeSelected);
            OnPropertyChanged(() => CurrentFormula);
        }

        /// <summary>
        /// The pending add or edit is ended first, so Remove can succeed. Then a neighbour is
        /// selected: with 5 formulas and the last one at position 4 removed, Count becomes 4 and
        /// position 3 is chosen; removing position 2 keeps position 2, now the next formula;
        /// removing position 0 moves to the first.
        /// </summary>
        private void RemoveFormula(Formula formula)
        {
            int position = _formulas.CurrentPosition;
            var _ = _formulas.CurrentItem;

            if (_formulas.IsAddingNew)
            {
                _formulas.CancelNew();
            }

            if(_formulas.IsEditingItem)
            {
                _formulas.CommitEdit();
            }

            if (_formulas.CanRemove)
            {
                _formulas.Remove(formula);
            }

            if (!_formulas.IsEmpty)
            {
                if (position == _formulas.Count)
                {
                    _formulas.MoveCurrentToPosition(position - 1);
                }
                else if (position > 0 && position < _formulas.Count)
                {
                    _formulas.MoveCurrentToPosition(position);
                }
                else
                {
                    _formulas.MoveCurrentToFirst();
                }

                // The formula that is now current is rebound and locked in place of the removed
                // one.
                if (CurrentFormula != null)
                {
                    Formula = CurrentFormula;
                    UnLock();
                    Lock(Formula);
                }
            }
        }

        /// <summary>
        /// isChecked must have a value, since .Value is read for every container.
        /// </summary>
        private void SelectAllProperties(bool? isChecked)
        {
            foreach (DataProviderContainer dataProviderContainer in _dataProvidersSource)
            {
                dataProviderContainer.IsSelected = isChecked.Value;
            }

            RefreshDataProviders();
        }

        private void RefreshDataProviders()
        {
            DataProviders.Refresh();
            OnPropertyChanged(() => IsSelectAllChecked);
        }
        #endregion

        #region Protected Methods
        protected override object GetModel()
        {
            return _formulas.CurrentItem;
        }

        /// <summary>
        /// The formula leaves the list only when the manager returns no broken rules; those rules
        /// are passed back in the ResultInfo. With nothing selected the result is valid.
        /// </summary>
        protected override ResultInfo DoDelete()
        {
            Formula formula = GetModel() as Formula;

            if (formula != null)
            {
                IEnumerable<BrokenRule> brokenRules = _formulaManager.DeleteFormula(formula);
                if (brokenRules == null || brokenRules.Count() == 0)
                {
                    RemoveFormula(formula);
                }

                return new ResultInfo(brokenRules);
            }

            return ResultInfo.ValidResult;
        }

        /// <summary>
        /// Saves the current formula through the manager and wraps the returned broken rules.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            Formula formula = GetModel() as Formula;

            if (formula != null)
            {
                return new ResultInfo(_formulaManager.SaveFormula(formula));
            }

            return ResultInfo.ValidResult;
        }
        #endregion

        #region Events

        /// <summary>
        /// Only a change of LockResult counts as a lock change.
        /// </summary>
        private void OnEntityLockPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(EntityLock.LockResult))
            {
                OnEntityLockChanged();
            }
        }

        /// <summary>
        /// When this session holds the edit lock, the formula is reloaded so editing starts from
        /// the cached data. The status message is raised every time and is empty unless another
        /// lock blocks editing.
        /// </summary>
        private void OnEntityLockChanged()
        {
            if (_entityLock != null && _entityLock.IsEditLock)
            {
                RefreshCurrentFormula();
            }

            DisplayLockStatus?.Invoke(this, new DisplayStatusBarMessageEventArgs(GetSoftLockingMessage(), System.Guid.Empty));
        }

        /// <summary>
        /// Both events start with no-op handlers, so raising them needs no subscriber check.
        /// </summary>
        public event EventHandler HasChangesChanged = (sender, e) => { };

        public event EventHandler<DisplayStatusBarMessageEventArgs> DisplayLockStatus = (sender, e) => { };

        /// <summary>
        /// ToList copies the manager's formulas, so DiscardChanges can remove and add entries
        /// without touching the manager's collection.
        /// </summary>
        protected virtual IList<Formula> GetFormulas()
        {
            return _formulaManager.Formulas.ToList();
        }
        #endregion

        #region Private Methods

        private ICollectionView GetSortedCollectionView(List<ApplicationSelectionListItem> selectionList)
        {
            ICollectionView view = CollectionViewSource.GetDefaultView(selectionList);
            view.SortDescriptions.Add(new SortDescription("ItemOrder", ListSortDirection.Ascending));
            return view;
        }

        /// <summary>
        /// Defaults are copied from the current formula when there is one. In the empty case the
        /// category is set after AddNewItem, because the category setters write to CurrentFormula,
        /// which is the new item only once it is added. HasChanges is set while adding, so no
        /// EditItem is opened.
        /// </summary>
        private void CreateNewFormula()
        {
            Formula newFormula = new Formula();

            if (CurrentFormula != null)
            {
                // If not adding to an empty collection, assume sensible default 
                // values for new values
                newFormula.DeclaredDataType = CurrentFormula.DeclaredDataType;
                newFormula.UnitTypeId = CurrentFormula.UnitTypeId;
                newFormula.CategoryId = CurrentFormula.CategoryId;
                newFormula.SubCategoryId = CurrentFormula.SubCategoryId;
                newFormula.Precision = CurrentFormula.Precision;
                
                _formulas.AddNewItem(newFormula);
            }
            else
            {
                // If adding to an empty collection, use global defaults
                newFormula.Precision = new NumericalPrecision(_defaultPrecision);

                _formulas.AddNewItem(newFormula);
                FormulaCategory = GetInitialCategory();
                FormulaSubCategory = GetInitialSubCategory();
            }

            HasChanges = true;
            
            OnPropertyChanged("Precision");
            OnPropertyChanged("CanAddNewFormula");
            IsNameFocused = true;
        }

        /// <summary>
        /// Text can be inserted only with a formula selected that is not under a blocking lock.
        /// </summary>
        private bool CanInsertText()
        {
            return _formulas.CurrentItem is Formula && !IsFormulaLocked;
        }

        private void InsertText(string text)
        {
            if (CanInsertText())
            {
                _view.InsertInstructionText(text);
                HasChanges = true;
            }
        }

        /// <summary>
        /// CancelChanges is consulted only when there are unsaved changes on an add or an edit. If
        /// it returns true and the move can be cancelled, the selection stays; a pending new
        /// formula is committed and reopened for editing, so it remains in the list.
        /// </summary>
        private void Formulas_CurrentChanging(object sender, CurrentChangingEventArgs e)
        {
            if (HasChanges && (_formulas.CurrentAddItem != null || _formulas.CurrentEditItem != null) && CancelChanges() && e.IsCancelable)
            {
                e.Cancel = true;
                if (_formulas.IsAddingNew)
                {
                    _formulas.CommitNew();
                    _formulas.EditItem(CurrentFormula);
                }

                Formula = CurrentFormula;
            }
        }

        /// <summary>
        /// A snapshot is taken only for existing formulas. The old lock is always released, and a
        /// new one is taken when a formula is current, before the reload.
        /// </summary>
        private void Formulas_CurrentChanged(object sender, EventArgs e)
        {
            Formula formula = null;

            if (_formulas.CurrentItem != null)
            {
                formula = CurrentFormula;
                if (formula != null)
                {
                    Formula = formula;
                    _clonedFormula = !_formulas.IsAddingNew ? (Formula)Formula.Clone() : null;
                }
            }

            UnLock();
            Lock(formula);
            RefreshCurrentFormula();
        }

        /// <summary>
        /// A pending new formula is snapshotted before CommitNew, so a later discard can restore
        /// it. True opens an edit on the current item unless a new item is pending.
        /// </summary>
        private void OnHasChangesChanged(EventArgs e)
        {
            if (!HasChanges)
            {
                if (_formulas.IsAddingNew)
                {
                    _clonedFormula = (Formula)((Formula)_formulas.CurrentAddItem).Clone();
                    _formulas.CommitNew();
                    OnPropertyChanged(() => CanAddNewFormula);
                }
                else if (_formulas.IsEditingItem)
                {
                    _formulas.CommitEdit();
                }
            }
            else
            {
                if (!_formulas.IsAddingNew)
                {
                    _formulas.EditItem(_formulas.CurrentItem);
                }                
            }

            HasChangesChanged.RaiseEvent(this, e);
        }

        /// <summary>
        /// The formula check is reused for the search selectors. If it cancels the move,
        /// SelectedSearch* is reset to the view's unchanged current item, so the bound selector
        /// reverts.
        /// </summary>
        private void CompositeCollection_CurrentChanging(object sender, CurrentChangingEventArgs e)
        {
            Formulas_CurrentChanging(sender, e);
            if (e.Cancel)
            {
                ICollectionView collectionView = sender as ICollectionView;
                if (collectionView != null)
                {
                    if (ReferenceEquals(collectionView, CategoriesCompositeCollection))
                    {
                        SelectedSearchCategory = collectionView.CurrentItem;
                    }
                    else if (ReferenceEquals(collectionView, SubCategoriesCompositeCollection))
                    {
                        SelectedSearchSubCategory = collectionView.CurrentItem;
                    }
                }
            }
        }

        /// <summary>
        /// Gets an ApplicationSelectionListItem based on a function that returns categoryId.
        /// </summary>
        /// <param name="getProperty">Function for property we'll use to sift through the list and return an ApplicationSelectionListItem.</param>
        /// <param name="getCollection">Function for collection we'll get the ApplicationSelectionListItem from.</param>
        /// <returns>ApplicationSelectionListItem.</returns>
        private ApplicationSelectionListItem GetCategory(Func<Guid?> getProperty, Func<IEnumerable<ApplicationSelectionListItem>> getCollection)
        {
            if (CurrentFormula != null)
            {
                Guid? id = getProperty();
                if (id != null)
                {
                    // Returns the first item with a matching Id, or null when none matches.
                    return getCollection().FirstOrDefault(i => i.Id == id.Value);
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the categoryId of a specific formula. Differs by the second parameter, which represents
        /// the selected value per the various categories.
        /// If the category has changed, we raise a property changed on that category.
        /// </summary>
        /// <param name="getProperty">Function for property we'll use to sift through the list and return an ApplicationSelectionListItem.</param>
        /// <param name="value">Value for item formula is changing to.</param>
        /// <param name="setProperty">Action for property we're changing the value to.</param>
        /// <param name="propertyName">Name of property collection is bound to.</param>
        private void SetCategory(Func<Guid?> getProperty, ApplicationSelectionListItem value, Action<Guid?> setProperty, string propertyName)
        {
            if (CurrentFormula != null)
            {
                Guid? id = getProperty();
                // Writes only on a real change: if both are null nothing happens, if one is null
                // the value is written, and if both are set it is written only when the Ids
                // differ; for example, a null id and an item with Id X store X.
                if ((id != null || value != null) && (id == null != (value == null) || (id != null && id.Value != value.Id)))
                {
                    setProperty(value == null ? default(Guid?) : value.Id);
                    OnPropertyChanged(propertyName);
                }
            }
        }

        private ApplicationSelectionListItem GetInitialCategory()
        {
            // The search category is used when it is a real list item; otherwise the first
            // category in ItemOrder is used, or null if there is none.
            if (SelectedSearchCategory is ApplicationSelectionListItem)
            {
                return (ApplicationSelectionListItem)SelectedSearchCategory;
            }
            else
            {
                if (!_categories.IsEmpty)
                {
                    return _categories.GetItemAt(0) as ApplicationSelectionListItem;
                }
            }

            return null;
        }

        private ApplicationSelectionListItem GetInitialSubCategory()
        {
            // The filtered subcategory view is empty unless the current category is the model
            // item, so the result is null in that case.
            if (!_subCategories.IsEmpty)
            {
                ApplicationSelectionListItem applicationSelectionListItem = SelectedSearchSubCategory as ApplicationSelectionListItem;
                if (applicationSelectionListItem != null)
                {
                    return applicationSelectionListItem;
                }
                else
                {
                    return _subCategories.GetItemAt(0) as ApplicationSelectionListItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Both ends are inclusive: 0 and 6 pass, -1 and 7 fail.
        /// </summary>
        private bool IsPrecisionInRange(int precision)
        {
            return MinPrecision <= precision && precision <= MaxPrecision;
        }

        private void UnLock()
        {
            if (_entityLock != null)
            {
                // The handler is removed before unlocking, so the release does not come back
                // through OnEntityLockPropertyChanged; setting EntityLock to null still raises an
                // empty status message.
                _entityLock.PropertyChanged -= OnEntityLockPropertyChanged;
                LockHelper.UnlockEntity(_entityLock);
                EntityLock = null;
            }
        }

        private void Lock(Formula formula)
        {
            if (formula != null)
            {
                // Assigning through the property subscribes to the new lock and runs
                // OnEntityLockChanged.
                EntityLock = LockHelper.LockEntity(formula.Id, string.Empty, null);
            }
        }

        private string GetSoftLockingMessage()
        {
            if (!IsFormulaLocked)
            {
                return string.Empty;
            }

            // The message is built from the current formula's name and the lock's LockInfo.
            return string.Format(Resource.Formula_SoftLocked, ((Formula)GetModel()).Name, EntityLock.LockInfo);
        }

        private bool IsFormulaLocked
        {
            // True when a lock exists but does not grant editing.
            get { return (_entityLock != null && !_entityLock.IsEditLock); }

        }

        /// <summary>
        /// Command for opening the Formula Usage Panel
        /// </summary>
        private void ViewFormulaUsage()
        {
            // CurrentFormula is passed as is, even when it is null.
            _commonDialogService.ShowFormulaUsageDialog(CurrentFormula);
        }
        #endregion Private Methods
    }
}
