/*
 * Edits one accumulation rule that belongs to a parent scheme, and also selects the stock-length
 * materials the rule applies to. The constructor starts a new rule as a Range rule, or loads an
 * existing rule handle into one of four per-type item objects; Apply later writes the selected
 * type's item back into a handle. Materials move between an available list and an assigned list.
 * The available list holds the selected category's materials, minus obsolete ones and minus those
 * already assigned. After every move, both lists are replaced with new List instances and change
 * notifications are raised. Init must attach the window before "add all" and "remove all" do
 * anything, because both read row indexes from it. Validation runs the base rules first, then
 * checks only the selected type's item; name uniqueness is checked against the other rules in the
 * parent scheme.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

using Prism.Commands;

using Unity;

using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Validation;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using LormeNix.Materials.View.Rules;

namespace LormeNix.Materials.View
{
  /// <summary>
  /// Implements ILocalValidatable through DoLocalValidate, which the name-uniqueness rule calls
  /// back into.
  /// </summary>
  public class AccumulationRuleViewModel : ValidatableViewModel, ILocalValidatable
  {
    private readonly IUnityContainer _container = null;
    private readonly MMSController _controller = null;

    /// <summary>
    /// Exposed unchanged to bindings through Modifier.
    /// </summary>
    private readonly BusinessLevelModifierViewModel _modifier = null;
    /// <summary>
    /// Created lazily by the FormulaLookUpViewModel getter, so it stays null until first read.
    /// </summary>
    private FormulaLookUpViewModel _formulaLookUpViewModel = null;

    /// <summary>
    /// Set only by Init; while it is null, OnAddAllMaterials and OnRemoveAllMaterials return
    /// without doing anything.
    /// </summary>
    private AccumulationRuleWindow _view = null;

    /// <summary>
    /// Used only by DoLocalValidate, to find the sibling rules whose names must not clash.
    /// </summary>
    private readonly AccumulationSchemeHandle _parentScheme = null;
    /// <summary>
    /// Null while creating a new rule. Apply edits this handle in place only when its runtime type
    /// still matches the selected rule type.
    /// </summary>
    private readonly AccumulationRuleHandle _accumulationRule = null;

    private string _ruleName = string.Empty;
    private short _sortOrder = 0;

    private AccumulationRuleType _selectedRuleType = null;

    /// <summary>
    /// All four per-type items are always created, whatever the rule type. Edits made under one
    /// type therefore survive switching to another type and back.
    /// </summary>
    private readonly RandomLengthRuleItem _randomLengthRuleItem = null;
    private readonly TotalLinearFootageRuleItem _totalLinearFootageRuleItem = null;
    private readonly StockLengthOptimizationRuleItem _stockLengthOptimizationRuleItem = null;
    private RandomLengthMemberItem _selectedMemberItem = null;

    private readonly RangeRuleItem _rangeRuleItem = null;

    private MaterialCategoryHandle _selectedMaterialCategory = null;
    /// <summary>
    /// Computed once in the constructor and never refreshed: stock-length, non-obsolete categories
    /// only.
    /// </summary>
    private readonly MaterialCategoryHandle[] _materialCategories = null;

    /// <summary>
    /// Reloaded from the selected block each time the category changes, keyed by material Guid.
    /// </summary>
    private Dictionary<Guid, MaterialHandle> _allMaterials;
    /// <summary>
    /// Can hold materials from several categories, because it survives category switches and is
    /// loaded by searching every filtered category.
    /// </summary>
    private List<MaterialHandle> _assignedMaterials;

    private ObservableCollection<MaterialHandle> _selectedAvailableMaterials = null;
    private ObservableCollection<MaterialHandle> _selectedAssignedMaterials = null;

    /// <summary>
    /// Rebuilt on each category change; the move methods then edit it and replace it.
    /// </summary>
    private List<MaterialHandle> _availableMaterials = null;

    public BusinessLevelModifierViewModel Modifier
    {
      get { return _modifier; }
    }

    /// <summary>
    /// On first access the lookup is resolved from the container and limited to formulas whose
    /// declared data type is Numeric. Later reads return the same instance.
    /// </summary>
    public FormulaLookUpViewModel FormulaLookUpViewModel
    {
      get
      {
        if (_formulaLookUpViewModel == null)
        {
          _formulaLookUpViewModel = _container.Resolve<FormulaLookUpViewModel>();
          _formulaLookUpViewModel.Initialize(formula => formula.DeclaredDataType == LormeNix.Common.BusinessEntities.DataType.Numeric);
          _formulaLookUpViewModel.IsBuilderButtonVisible = true;
          _formulaLookUpViewModel.AreControlsFocusable = false;
        }

        return _formulaLookUpViewModel;
      }
    }

    /// <summary>
    /// Read from the static MMSController.DataHandle on every access, not stored per instance.
    /// </summary>
    private DataHandle Data
    {
      get
      {
        return MMSController.DataHandle;
      }
    }

    public string RuleName
    {
      get
      {
        return _ruleName;
      }

      set
      {
        // Null becomes an empty string, and whitespace is trimmed before comparing. Setting " A "
        // when the name is already "A" raises no notification.
        string newValue = value?.Trim() ?? string.Empty;

        if (newValue == _ruleName)
        {
          return;
        }

        _ruleName = newValue;
        OnPropertyChanged(nameof(this.RuleName));
      }
    }

    public short SortOrder
    {
      get
      {
        return _sortOrder;
      }

      set
      {
        if (value == _sortOrder)
        {
          return;
        }

        _sortOrder = value;
        OnPropertyChanged(nameof(this.SortOrder));
      }
    }

    public IEnumerable<AccumulationRuleType> RuleTypes
    {
      get
      {
        return AccumulationRuleType.List;
      }
    }

    /// <summary>
    /// ShowRange, ShowRandomLength and NonNullRuleValues are all computed from this field, so the
    /// setter raises their notifications too. Types are compared by reference against the static
    /// AccumulationRuleType instances.
    /// </summary>
    public AccumulationRuleType SelectedRuleType
    {
      get { return _selectedRuleType; }

      set
      {
        if (ReferenceEquals(value, _selectedRuleType))
        {
          return;
        }

        _selectedRuleType = value;
        OnPropertyChanged(nameof(this.SelectedRuleType));
        OnPropertyChanged(nameof(this.ShowRange));
        OnPropertyChanged(nameof(this.ShowRandomLength));
        OnPropertyChanged(nameof(this.NonNullRuleValues));
      }
    }

    public IEnumerable<RandomLengthMemberItem> MemberItems
    {
      get
      {
        return _randomLengthRuleItem.MemberItems;
      }
    }

    public RandomLengthMemberItem SelectedMemberItem
    {
      get { return _selectedMemberItem; }

      set
      {
        if (ReferenceEquals(value, _selectedMemberItem))
        {
          return;
        }

        _selectedMemberItem = value;
        OnPropertyChanged(nameof(this.SelectedMemberItem));
      }
    }

    /// <summary>
    /// Wraps the single range item in a one-element sequence for binding.
    /// </summary>
    public IEnumerable<RangeRuleItem> RangeRuleItems
    {
      get
      {
        yield return _rangeRuleItem;
      }
    }

    public RangeRuleItem SelectedRangeRuleItem
    {
      get { return _rangeRuleItem; }
    }

    public string MaterialCategoryLabel
    {
      get
      {
        return LormeNix.MaterialManagement.Resources.Resource.CategoryTypeEnum_MaterialCategory;
      }
    }

    public IEnumerable<MaterialCategoryHandle> MaterialCategories
    {
      get
      {
        return _materialCategories;
      }
    }

    public MaterialCategoryHandle SelectedMaterialCategory
    {
      get { return _selectedMaterialCategory; }

      set
      {
        if (ReferenceEquals(value, _selectedMaterialCategory))
        {
          return;
        }

        _selectedMaterialCategory = value;
        OnPropertyChanged(nameof(this.SelectedMaterialCategory));
        this.OnSelectedMaterialCategoryChanged();
      }
    }

    /// <summary>
    /// Unhooks the old collection's handler and turns null into an empty collection, so CanAdd
    /// never reads null. It then calls the handler with null arguments to refresh CanAdd and
    /// CanAddAll at once.
    /// </summary>
    public ObservableCollection<MaterialHandle> SelectedAvailableMaterials
    {
      get { return _selectedAvailableMaterials; }

      set
      {
        if (ReferenceEquals(_selectedAvailableMaterials, value) == false)
        {
          if (_selectedAvailableMaterials != null)
          {
            _selectedAvailableMaterials.CollectionChanged -= this.SelectedAvailableMaterialsCollectionChanged;
          }

          _selectedAvailableMaterials = value ?? new ObservableCollection<MaterialHandle>();
          _selectedAvailableMaterials.CollectionChanged += this.SelectedAvailableMaterialsCollectionChanged;
          this.SelectedAvailableMaterialsCollectionChanged(null, null);
          OnPropertyChanged(nameof(this.SelectedAvailableMaterials));
        }
      }
    }

    /// <summary>
    /// Same pattern as SelectedAvailableMaterials, refreshing CanRemove and CanRemoveAll instead.
    /// </summary>
    public ObservableCollection<MaterialHandle> SelectedAssignedMaterials
    {
      get { return _selectedAssignedMaterials; }

      set
      {
        if (ReferenceEquals(_selectedAssignedMaterials, value) == false)
        {
          if (_selectedAssignedMaterials != null)
          {
            _selectedAssignedMaterials.CollectionChanged -= this.SelectedAssignedMaterialsCollectionChanged;
          }

          _selectedAssignedMaterials = value ?? new ObservableCollection<MaterialHandle>();
          _selectedAssignedMaterials.CollectionChanged += this.SelectedAssignedMaterialsCollectionChanged;
          this.SelectedAssignedMaterialsCollectionChanged(null, null);
          OnPropertyChanged(nameof(this.SelectedAssignedMaterials));
        }
      }
    }

    public IEnumerable<MaterialHandle> AvailableMaterials
    {
      get
      {
        return _availableMaterials;
      }
    }

    public IEnumerable<MaterialHandle> AssignedMaterials
    {
      get
      {
        return _assignedMaterials;
      }
    }

    public bool ShowRange
    {
      get
      {
        return ReferenceEquals(_selectedRuleType, AccumulationRuleType.Range);
      }
    }

    public bool ShowRandomLength
    {
      get
      {
        return ReferenceEquals(_selectedRuleType, AccumulationRuleType.RandomLength);
      }
    }

    /// <summary>
    /// True for every rule type except TotalLinearFootage, and also while no type is selected.
    /// </summary>
    public bool NonNullRuleValues
    {
      get
      {
        return ReferenceEquals(_selectedRuleType, AccumulationRuleType.TotalLinearFootage) == false;
      }
    }

    public bool CanAdd
    {
      get
      {
        return this.SelectedAvailableMaterials.Count > 0;
      }
    }

    public bool CanRemove
    {
      get
      {
        return this.SelectedAssignedMaterials.Count > 0;
      }
    }

    /// <summary>
    /// Depends on the list itself, not on the selection. It is still refreshed after moves, because
    /// those methods clear both selection collections, and ObservableCollection.Clear always raises
    /// a Reset change.
    /// </summary>
    public bool CanAddAll
    {
      get
      {
        return _availableMaterials.Count > 0;
      }
    }

    public bool CanRemoveAll
    {
      get
      {
        return _assignedMaterials.Count > 0;
      }
    }

    #region Commands

    public DelegateCommand AddRuleMemberCommand { get; private set; }
    public DelegateCommand DeleteRuleMemberCommand { get; private set; }
    public DelegateCommand<object> SelectedRuleMemberChangedCommand { get; private set; }

    public DelegateCommand AddMaterialCommand { get; private set; }
    public DelegateCommand AddAllMaterialsCommand { get; private set; }
    public DelegateCommand RemoveMaterialCommand { get; private set; }
    public DelegateCommand RemoveAllMaterialsCommand { get; private set; }
    public DelegateCommand IsDefaultRandomMemberChangedCommand { get; private set; }

    #endregion

    /// <summary>
    /// For an existing rule, the state is chosen by the handle's runtime type: the matching item is
    /// built from the handle's Properties and the other three start empty. An unknown handle type
    /// throws.
    /// </summary>
    public AccumulationRuleViewModel(IUnityContainer container, MMSController controller, BusinessLevelModifierViewModel modifier, AccumulationSchemeHandle parentScheme, AccumulationRuleHandle accumulationRule = null)
    {
      _container = container;
      _controller = controller;
      _modifier = modifier;
      _parentScheme = parentScheme;
      _accumulationRule = accumulationRule;

      // Only stock-length, non-obsolete categories take part, both for the category picker and for
      // resolving assigned material ids.
      _materialCategories = Data.MaterialCategoryCollection.Where(mc => mc.IsStockLength && !mc.IsObsolete).ToArray();

      if (ReferenceEquals(_accumulationRule, null))
      {
        _selectedRuleType = AccumulationRuleType.Range;
        _ruleName = string.Empty;
        _sortOrder = 0;

        _rangeRuleItem = new RangeRuleItem(this);
        _randomLengthRuleItem = new RandomLengthRuleItem();
        _totalLinearFootageRuleItem = new TotalLinearFootageRuleItem();
        _stockLengthOptimizationRuleItem = new StockLengthOptimizationRuleItem();

        // Null when the random-length item has no members.
        _selectedMemberItem = _randomLengthRuleItem.MemberItems.FirstOrDefault();

        _assignedMaterials = new List<MaterialHandle>();
      }
      else
      {
        if (_accumulationRule is RangeRuleHandle rangeRule)
        {
          _selectedRuleType = AccumulationRuleType.Range;

          _rangeRuleItem = new RangeRuleItem(this, rangeRule.Properties);
          _randomLengthRuleItem = new RandomLengthRuleItem();
          _totalLinearFootageRuleItem = new TotalLinearFootageRuleItem();
          _stockLengthOptimizationRuleItem = new StockLengthOptimizationRuleItem();

          _selectedMemberItem = _randomLengthRuleItem.MemberItems.FirstOrDefault();
        }
        else if (_accumulationRule is RandomLengthRuleHandle randomLengthRule)
        {
          _selectedRuleType = AccumulationRuleType.RandomLength;

          _rangeRuleItem = new RangeRuleItem(this);
          _randomLengthRuleItem = new RandomLengthRuleItem(randomLengthRule.Properties);
          _totalLinearFootageRuleItem = new TotalLinearFootageRuleItem();
          _stockLengthOptimizationRuleItem = new StockLengthOptimizationRuleItem();

          _selectedMemberItem = _randomLengthRuleItem.MemberItems.FirstOrDefault();
        }
        else if (_accumulationRule is TotalLinearFootageRuleHandle totalFootageRule)
        {
          _selectedRuleType = AccumulationRuleType.TotalLinearFootage;

          _rangeRuleItem = new RangeRuleItem(this);
          _randomLengthRuleItem = new RandomLengthRuleItem();
          _totalLinearFootageRuleItem = new TotalLinearFootageRuleItem(totalFootageRule.Properties);
          _stockLengthOptimizationRuleItem = new StockLengthOptimizationRuleItem();

          _selectedMemberItem = _randomLengthRuleItem.MemberItems.FirstOrDefault();
        }
        else if (_accumulationRule is StockLengthOptimizationRuleHandle optimizationRule)
        {
          _selectedRuleType = AccumulationRuleType.StockLengthOptimization;

          _rangeRuleItem = new RangeRuleItem(this);
          _randomLengthRuleItem = new RandomLengthRuleItem();
          _totalLinearFootageRuleItem = new TotalLinearFootageRuleItem();
          _stockLengthOptimizationRuleItem = new StockLengthOptimizationRuleItem(optimizationRule.Properties);

          _selectedMemberItem = _randomLengthRuleItem.MemberItems.FirstOrDefault();
        }
        else
        {
          throw new ArgumentOutOfRangeException($"Programming error: Unknown rule type {_accumulationRule.GetType()}.");
        }

        // Goes through the setter so the stored name is trimmed; _sortOrder is set directly,
        // without a notification.
        this.RuleName = _accumulationRule.RuleName;
        _sortOrder = _accumulationRule.SortOrder;

        _assignedMaterials = new List<MaterialHandle>();

        // Each stored id is looked up in the filtered categories. Ids not found in any of them are
        // dropped, so an unchanged Apply can write back a shorter MaterialList. Stored order is
        // kept.
        foreach (Guid idMaterial in _accumulationRule.MaterialList)
        {
          foreach (MaterialCategoryHandle category in _materialCategories)
          {
            MaterialHandle material = category.FindMaterial(idMaterial);

            if (material != null)
            {
              _assignedMaterials.Add(material);
              // The first category that contains the material wins, so each id adds at most one
              // handle.
              break;
            }
          }
        }
      }

      // Commands

      this.SelectedRuleMemberChangedCommand = new DelegateCommand<object>(this.OnSelectedRuleMemberChanged);

      this.AddAllMaterialsCommand = new DelegateCommand(this.OnAddAllMaterials);
      this.AddMaterialCommand = new DelegateCommand(this.OnAddMaterial);
      this.RemoveAllMaterialsCommand = new DelegateCommand(this.OnRemoveAllMaterials);
      this.RemoveMaterialCommand = new DelegateCommand(this.OnRemoveMaterial);

      this.AddRuleMemberCommand = new DelegateCommand(this.OnAddRuleMemberRow);
      this.DeleteRuleMemberCommand = new DelegateCommand(this.OnDeleteRuleMemberRow);

      this.IsDefaultRandomMemberChangedCommand = new DelegateCommand(this.OnRandomLengthRuleMemberDefaultChanged);

      // Final settings

      _selectedMaterialCategory = Data.MaterialCategoryCollection.Selected;

      // Data.MaterialCategoryCollection.Selected is kept only if it is among the filtered
      // categories. Otherwise the first filtered category is used, and First throws
      // InvalidOperationException if there is none.
      var materialCategories = this.MaterialCategories;

      if (_selectedMaterialCategory == null || !materialCategories.Any(mc => mc.Id == _selectedMaterialCategory.Id))
      {
        _selectedMaterialCategory = materialCategories.First();
      }

      // Runs after _assignedMaterials is filled, so the initial available list already leaves out
      // assigned materials.
      OnSelectedMaterialCategoryChanged();
    }

    /// <summary>
    /// Returns true when an existing rule is being edited and false for a new rule.
    /// </summary>
    internal bool Init(AccumulationRuleWindow view)
    {
      _view = view;

      return _accumulationRule != null;
    }

    /// <summary>
    /// All four items are applied first, whatever the type. If the user changed the type, the `as`
    /// cast yields null and a new handle is built. For example, an existing RangeRuleHandle
    /// switched to RandomLength returns a new RandomLengthRuleHandle, not the handle that was
    /// passed in.
    /// </summary>
    public AccumulationRuleHandle Apply()
    {
      _rangeRuleItem.Apply();
      _randomLengthRuleItem.Apply();
      _totalLinearFootageRuleItem.Apply();
      _stockLengthOptimizationRuleItem.Apply();    // we need to make sure this has been applied before we use it.

      if (ReferenceEquals(_selectedRuleType, AccumulationRuleType.Range))
      {
        RangeRuleHandle rangeRule = _accumulationRule as RangeRuleHandle ?? new RangeRuleHandle();

        rangeRule.RuleName = _ruleName;
        rangeRule.SortOrder = _sortOrder;
        rangeRule.Properties = _rangeRuleItem.Properties;
        // MaterialList is replaced as a whole, in assigned-list order.
        rangeRule.MaterialList.Replace(_assignedMaterials.Select(m => m.Id));

        return rangeRule;
      }
      else if (ReferenceEquals(_selectedRuleType, AccumulationRuleType.RandomLength))
      {
        RandomLengthRuleHandle randomRule = _accumulationRule as RandomLengthRuleHandle ?? new RandomLengthRuleHandle();

        randomRule.RuleName = _ruleName;
        randomRule.SortOrder = _sortOrder;
        randomRule.Properties = _randomLengthRuleItem.Properties;
        randomRule.MaterialList.Replace(_assignedMaterials.Select(m => m.Id));

        return randomRule;
      }
      else if (ReferenceEquals(_selectedRuleType, AccumulationRuleType.TotalLinearFootage))
      {
        TotalLinearFootageRuleHandle fRule = _accumulationRule as TotalLinearFootageRuleHandle ?? new TotalLinearFootageRuleHandle();

        fRule.RuleName = _ruleName;
        fRule.SortOrder = _sortOrder;
        fRule.Properties = _totalLinearFootageRuleItem.Properties;
        fRule.MaterialList.Replace(_assignedMaterials.Select(m => m.Id));

        return fRule;
      }
      else if (ReferenceEquals(_selectedRuleType, AccumulationRuleType.StockLengthOptimization))
      {
        StockLengthOptimizationRuleHandle fRule = _accumulationRule as StockLengthOptimizationRuleHandle ?? new StockLengthOptimizationRuleHandle();

        fRule.RuleName = _ruleName;
        fRule.SortOrder = _sortOrder;
        fRule.Properties = _stockLengthOptimizationRuleItem.Properties;
        fRule.MaterialList.Replace(_assignedMaterials.Select(m => m.Id));

        return fRule;
      }

      // Reached only when the selected type is none of the four static instances.
      throw new ArgumentOutOfRangeException($"Program error - handle rule type {_selectedRuleType.GetType()}");
    }

    /// <summary>
    /// Guid.Empty returns null at once without creating the lookup. Any other id is searched among
    /// numeric formulas only, so the id of a non-numeric formula also returns null.
    /// </summary>
    public Formula FindFormula(Guid idFormula)
    {
      if (idFormula != Guid.Empty)
      {
        DisplayFormula displayFormula = this.FormulaLookUpViewModel.Formulas.FirstOrDefault(df => df.Formula.Id == idFormula);

        if (displayFormula != null)
        {
          return displayFormula.Formula;
        }
      }

      return null;
    }

    /// <summary>
    /// Keeps exactly one default member. When the selected member becomes default, every other
    /// member is cleared. When it is unchecked, the first other member takes over; for members A, B
    /// and C with B unchecked, A becomes the default. A lone member is forced back to default.
    /// </summary>
    private void OnRandomLengthRuleMemberDefaultChanged()
    {
      if (_selectedMemberItem == null)
      {
        return;
      }

      if (_selectedMemberItem.IsDefault)
      {
        // great - but need to set all others to false.

        foreach (RandomLengthMemberItem member in _randomLengthRuleItem.MemberItems.Where(m => (m != _selectedMemberItem)))
        {
          member.IsDefault = false;
        }
      }
      else
      {
        // Set the default to one of the other members.

        RandomLengthMemberItem replacement = _randomLengthRuleItem.MemberItems.FirstOrDefault(m => m != _selectedMemberItem);

        if (replacement != null)
        {
          replacement.IsDefault = true;
        }
        else
        {
          _selectedMemberItem.IsDefault = true;
        }
      }
    }

    /// <summary>
    /// Does nothing unless the rule type is RandomLength. MemberItems is raised so bindings re-read
    /// the member list, and the new row is then selected.
    /// </summary>
    private void OnAddRuleMemberRow()
    {
      if (!ReferenceEquals(_selectedRuleType, AccumulationRuleType.RandomLength))
      {
        return;
      }

      RandomLengthMemberItem newItem = _randomLengthRuleItem.NewMember();

      OnPropertyChanged(nameof(this.MemberItems));

      this.SelectedMemberItem = newItem;
    }

    /// <summary>
    /// Whatever item RemoveMember returns becomes the new selection.
    /// </summary>
    private void OnDeleteRuleMemberRow()
    {
      if (!ReferenceEquals(_selectedRuleType, AccumulationRuleType.RandomLength))
      {
        return;
      }

      RandomLengthMemberItem newItem = _randomLengthRuleItem.RemoveMember(this.SelectedMemberItem);

      OnPropertyChanged(nameof(this.MemberItems));

      this.SelectedMemberItem = newItem;
    }

    /// <summary>
    /// Expects the selected items as an IList&lt;object&gt; and uses only the first. An empty list
    /// or another parameter type is ignored; a first item that is not a RandomLengthMemberItem
    /// clears the selection.
    /// </summary>
    private void OnSelectedRuleMemberChanged(object parameter)
    {
      if (!(parameter is IList<object> itemList) || itemList.Count == 0)
      {
        return;
      }

      this.SelectedMemberItem = itemList[0] as RandomLengthMemberItem;
    }

    /// <summary>
    /// Called from the category setter and from the constructor. The assigned list is left as it
    /// is; only the available side is rebuilt.
    /// </summary>
    private void OnSelectedMaterialCategoryChanged()
    {
      _allMaterials = this.Data.SelectedBlockHandle.GetAllInventoryMaterials(_selectedMaterialCategory);

      // The new selection collection is created before _availableMaterials is rebuilt. The handler
      // it triggers only raises notifications, so the order matters only for when bindings
      // re-read.
      this.SelectedAvailableMaterials = new ObservableCollection<MaterialHandle>();

      // Obsolete materials and already assigned ones are left out, so one material never appears
      // in both lists.
      _availableMaterials = _allMaterials.Select(pair => pair.Value).Where(m => !m.IsObsolete && !_assignedMaterials.Contains(m)).ToList();

      MaterialHandle material = _availableMaterials.FirstOrDefault();

      // Preselects the first available material, so CanAdd is true whenever the category has any.
      if (material != null)
      {
        this.SelectedAvailableMaterials.Add(material);
      }

      this.SelectedAssignedMaterials = new ObservableCollection<MaterialHandle>();

      OnPropertyChanged(nameof(this.AvailableMaterials));
    }

    /// <summary>
    /// Moves every selected available material to the assigned list. The loop only reads the
    /// selection and edits the two lists, and the selection is cleared afterwards.
    /// </summary>
    private void OnAddMaterial()
    {
      if (this.SelectedAvailableMaterials.Count == 0)
      {
        return;
      }

      foreach (MaterialHandle material in this.SelectedAvailableMaterials)
      {
        _availableMaterials.Remove(material);
        _assignedMaterials.Add(material);
      }

      this.SelectedAvailableMaterials.Clear();
      this.SelectedAssignedMaterials.Clear();

      // Copying into a new List gives AvailableMaterials a new reference before its notification
      // is raised.
      _availableMaterials = _availableMaterials.ToList();

      OnPropertyChanged(nameof(this.AvailableMaterials));

      _assignedMaterials = _assignedMaterials.ToList();

      OnPropertyChanged(nameof(this.AssignedMaterials));
    }

    private void OnAddAllMaterials()
    {
      if (_view == null)
      {
        return;
      }

      // The view supplies indexes into _availableMaterials. ToArray resolves them all before
      // anything is removed. Without it, lazily resolving visible indexes 0 and 1 after removing
      // item 0 would pick the item that used to be at index 2.
      foreach (MaterialHandle material in _view.GetVisibleAvailableMaterials().Select(i => _availableMaterials[i]).ToArray())
      {
        _availableMaterials.Remove(material);
        _assignedMaterials.Add(material);
      }

      this.SelectedAvailableMaterials.Clear();
      this.SelectedAssignedMaterials.Clear();

      _availableMaterials = _availableMaterials.ToList();

      OnPropertyChanged(nameof(this.AvailableMaterials));

      _assignedMaterials = _assignedMaterials.ToList();

      OnPropertyChanged(nameof(this.AssignedMaterials));
    }

    private void OnRemoveMaterial()
    {
      if (this.SelectedAssignedMaterials.Count == 0)
      {
        return;
      }

      foreach (MaterialHandle material in this.SelectedAssignedMaterials)
      {
        _assignedMaterials.Remove(material);

        // A removed material goes back to the available list only if it belongs to the current
        // category. Others leave the assigned list and reappear when their own category is
        // selected, since the available list is rebuilt then.
        if (material.MaterialCategoryID == _selectedMaterialCategory.Id)
        {
          _availableMaterials.Add(material);
        }
      }

      this.SelectedAvailableMaterials.Clear();
      this.SelectedAssignedMaterials.Clear();

      _availableMaterials = _availableMaterials.ToList();

      OnPropertyChanged(nameof(this.AvailableMaterials));

      _assignedMaterials = _assignedMaterials.ToList();

      OnPropertyChanged(nameof(this.AssignedMaterials));
    }

    private void OnRemoveAllMaterials()
    {
      if (_view == null)
      {
        return;
      }

      // Same early resolution of view indexes as in OnAddAllMaterials, this time into
      // _assignedMaterials.
      foreach (MaterialHandle material in _view.GetVisibleAssignedMaterials().Select(i => _assignedMaterials[i]).ToArray())
      {
        _assignedMaterials.Remove(material);

        if (material.MaterialCategoryID == _selectedMaterialCategory.Id)
        {
          _availableMaterials.Add(material);
        }
      }

      this.SelectedAvailableMaterials.Clear();
      this.SelectedAssignedMaterials.Clear();

      _availableMaterials = _availableMaterials.ToList();

      OnPropertyChanged(nameof(this.AvailableMaterials));

      _assignedMaterials = _assignedMaterials.ToList();

      OnPropertyChanged(nameof(this.AssignedMaterials));
    }

    /// <summary>
    /// Also invoked directly with null arguments by the property setter.
    /// </summary>
    private void SelectedAvailableMaterialsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      OnPropertyChanged(nameof(this.CanAdd));
      OnPropertyChanged(nameof(this.CanAddAll));
    }

    private void SelectedAssignedMaterialsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      OnPropertyChanged(nameof(this.CanRemove));
      OnPropertyChanged(nameof(this.CanRemoveAll));
    }

    /// <summary>
    /// A double-click moves the current selection, exactly like the add command.
    /// </summary>
    internal void OnAvailableMaterialsRowDoubleClick()
    {
      this.OnAddMaterial();
    }

    internal void OnAssignedMaterialsRowDoubleClick()
    {
      this.OnRemoveMaterial();
    }

    /// <summary>
    /// Type-specific checks run only when the base rules pass. Range is checked by its range item,
    /// and any type other than TotalLinearFootage or StockLengthOptimization is checked by the
    /// random-length item; those two types get no extra validation.
    /// </summary>
    public override IList<BrokenRule> Validate()
    {
      var brokenRules = new List<BrokenRule>();

      brokenRules.AddRange(base.Validate());

      if (!brokenRules.Any())
      {
        if (ReferenceEquals(_selectedRuleType, AccumulationRuleType.Range))
        {
          brokenRules.AddRange(_rangeRuleItem.Validate());
        }
        else if (!(ReferenceEquals(_selectedRuleType, AccumulationRuleType.TotalLinearFootage) ||
          ReferenceEquals(_selectedRuleType, AccumulationRuleType.StockLengthOptimization)))
        {
          brokenRules.AddRange(_randomLengthRuleItem.Validate());
        }
      }

      return brokenRules;
    }

    /// <summary>
    /// Every other rule, or a non-string value, is treated as valid.
    /// </summary>
    public bool DoLocalValidate(object value, RuleBase rule)
    {
      bool localValid = true;

      if (rule is LocalValidationRule &&
          rule.DataItem is AccumulationRuleViewModel &&
          rule is NameUniqueValidationRule &&
          value is string name)
      {
        // The typed name is trimmed, and when an existing rule is edited it is left out by Id, so
        // keeping its own name passes. The comparison ignores case: with a sibling named "Long
        // Lengths", the input " long lengths " fails.
        name = name?.Trim();

        IEnumerable<AccumulationRuleHandle> rules = _parentScheme.AccumulationRules;

        if (_accumulationRule != null)
        {
          rules = rules.Where(r => r.Id != _accumulationRule.Id);
        }

        localValid = !rules.Any(r => r.RuleName.Equals(name, StringComparison.InvariantCultureIgnoreCase));
      }

      return localValid;
    }
  }
}
