using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.EntityTypes;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Truss;
using static LormeNix.Materials.Common.Truss.Fixity;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Materials.TrussMaterial
{
  public class MemberSettingViewModel : EmptyViewModel
  {
    #region Public properties
    /// <summary>
    /// Get all of the settings for this member
    /// </summary>
    public IEnumerable<MemberLumberSettingHandle> Settings
    {
      get { return _memberLumberSettings; }
    }

    /// <summary>
    /// Returns the options for the designer to use to select the thickness
    /// tolerace
    /// </summary>
    public IEnumerable<DTOption> ThicknessOptions
    {
      get { return _thicknessOptions; }
    }

    /// <summary>
    /// Get/Set the thickness tolerance that the designer has selected for
    /// finding other better matches
    /// </summary>
    public DTOption SelectedThicknessOption
    {
      get { return _selectedThicknessOption; }
      set
      {
        if (SetObject(ref _selectedThicknessOption, value, nameof(SelectedThicknessOption)))
        {
          if (value != null && _selectedThicknessOption.Type != ThickDepthOptionsEnum.None)
          {
            ThicknessOption     = _selectedThicknessOption.Type;
            // Once a real option is chosen, the list is rebuilt without "differs". The selection
            // is pointed at an item of the new list while the list change is announced, then
            // restored and announced again. This way the bound selection always matches an item in
            // the list being shown.
            _thicknessOptions   = DTOption.ListSansDiffers.ToList();
            DTOption temp       = _selectedThicknessOption;
            _selectedThicknessOption  = _thicknessOptions.FirstOrDefault();
            OnPropertyChanged(nameof(ThicknessOptions));
            _selectedThicknessOption  = temp;
            OnPropertyChanged(nameof(SelectedThicknessOption));
          }
        }
      }
    }

    /// <summary>
    /// Returns the options for the designer to use to select the depth
    /// tolerace
    /// </summary>
    public IEnumerable<DTOption> DepthOptions
    {
      get { return _depthOptions; }
    }

    /// <summary>
    /// Get/Set the depth tolerance that the designer has selected for
    /// finding other better matches
    /// </summary>
    public DTOption SelectedDepthOption
    {
      get { return _selectedDepthOption; }
      set
      {
        if (SetObject(ref _selectedDepthOption, value, nameof(SelectedDepthOption)))
        {
          if (value != null && _selectedDepthOption.Type != ThickDepthOptionsEnum.None)
          {
            DepthOption         = _selectedDepthOption.Type;
            // Once a real option is chosen, the list is rebuilt without "differs". The selection
            // is pointed at an item of the new list while the list change is announced, then
            // restored and announced again.
            _depthOptions       = DTOption.ListSansDiffers.ToList();
            DTOption temp       = _selectedDepthOption;
            _selectedDepthOption      = _depthOptions.FirstOrDefault();
            OnPropertyChanged(nameof(DepthOptions));
            _selectedDepthOption      = temp;
            OnPropertyChanged(nameof(SelectedDepthOption));
          }
        }
      }
    }

    /// <summary>
    /// The user can select a single <see cref="ConsiderMaterialCollection"/> from this list
    /// </summary>
    public IEnumerable<ConsiderMaterialCollection> ConsiderLists
    {
      get { return _considerLists; }
    }

    /// <summary>
    /// Get or set the active <see cref="ConsiderMaterialCollection"/>
    /// </summary>
    public ConsiderMaterialCollection SelectedConsiderList
    {
      get { return _selectedConsiderList; }
      set
      {
        if (SetObject(ref _selectedConsiderList, value, nameof(SelectedConsiderList)))
        {
          // Picking the "differs" placeholder, or clearing the selection, writes nothing back and
          // leaves the materials untouched.
          if (_selectedConsiderList == null || _selectedConsiderList.Id == Guid.Empty)
            return;

          // A "differs" placeholder (empty Id) sits at index 0 only while the settings disagree.
          // Once a real list is picked it is removed. A new list instance is created so the
          // binding sees a change, and the selection is re-announced after the list.
          if (_considerLists.Count > 1 && _considerLists[0].Id == Guid.Empty)
          {
            _considerLists.RemoveAt(0);
            _considerLists = _considerLists.ToList();
            ConsiderMaterialCollection temp = _selectedConsiderList;
            _selectedConsiderList = _considerLists.FirstOrDefault();
            OnPropertyChanged(nameof(ConsiderLists));
            _selectedConsiderList = temp;
            OnPropertyChanged(nameof(SelectedConsiderList));
          }

          if (_isRealTime)
          {
            MarkParentAsChanged();
            _memberLumberSettings.ForEach(s => s.ConsiderListID = _selectedConsiderList.Id);
          }
          // The material list always follows the selected consider list. A material that is not in
          // the new list gets replaced there.
          InitializeConsiderMaterials();
        }
      }
    }

    /// <summary>
    /// The user can select a single <see cref="ConsiderMaterialHandle"/> from this list
    /// </summary>
    public IEnumerable<ConsiderMaterialHandle> Materials
    {
      get { return _materials; }
    }

    /// <summary>
    /// Get or set the active <see cref="ConsiderMaterialHandle"/>
    /// </summary>
    public ConsiderMaterialHandle SelectedMaterial
    {
      get { return _selectedMaterial; }
      set
      {
        OnSelectedMaterial(value);
        // Remembers this material for its size within the current consider list. Next or previous
        // size will then return to it when stepping back onto that size.
        _moveSizeItemsBuffer.UpdateBufferedSize(value, _selectedConsiderList);
      }
    }

    public string EntityTypeLabel
    {
      get { return _entityTypeLabel; }
    }

    public bool? IsFlat
    {
      get { return _isFlat; }
      set
      {
        if (value == _isFlat)
          return;

        // A null value from the tri-state control means a toggle. Here _isFlat is known, because
        // value != _isFlat. It cannot be null either, since a null value with a null field returns
        // early.
        _isFlat = value.HasValue ? value : !_isFlat;
        OnPropertyChanged(nameof(IsFlat));

        // Orientation decides which of depth or thickness is forced to Fix under an orientation
        // override, so those flags are re-evaluated on every change.
        ResetCanEditFlagsForDepthThickOptions();

        if (_isRealTime)
        {
          MarkParentAsChanged();

          OrientationOptionsEnum orientation = _isFlat.Value ? OrientationOptionsEnum.Flat : OrientationOptionsEnum.Edge;
          _memberLumberSettings.ForEach(s => s.Orientation = orientation);
        }
      }
    }

    public float? MinDepth
    {
      get { return _minDepth; }
      set
      {
        if (Set(ref _minDepth, value, nameof(MinDepth)))
        {
          // A null limit means the settings disagree, so nothing is written and each setting keeps
          // its own value.
          if (_minDepth.HasValue && _isRealTime)
          {
            MarkParentAsChanged();
            _memberLumberSettings.ForEach(s => s.Fixity = Fixity.SetMinDepth(s.Fixity, _minDepth.Value));
          }
        }
      }
    }

    public float? MinThickness
    {
      get { return _minThickness; }
      set
      {
        if (Set(ref _minThickness, value, nameof(MinThickness)))
        {
          if (_minThickness.HasValue && _isRealTime)
          {
            MarkParentAsChanged();
            _memberLumberSettings.ForEach(s => s.Fixity = Fixity.SetMinThickness(s.Fixity, _minThickness.Value));
          }
        }
      }
    }

    public float? MaxDepth
    {
      get { return _maxDepth; }
      set
      {
        if (Set(ref _maxDepth, value, nameof(MaxDepth)))
        {
          if (_maxDepth.HasValue && _isRealTime)
          {
            MarkParentAsChanged();
            _memberLumberSettings.ForEach(s => s.Fixity = Fixity.SetMaxDepth(s.Fixity, _maxDepth.Value));
          }
        }
      }
    }

    public float? MaxThickness
    {
      get { return _maxThickness; }
      set
      {
        if (Set(ref _maxThickness, value, nameof(MaxThickness)))
        {
          if (_maxThickness.HasValue && _isRealTime)
          {
            MarkParentAsChanged();
            _memberLumberSettings.ForEach(s => s.Fixity = Fixity.SetMaxThickness(s.Fixity, _maxThickness.Value));
          }
        }
      }
    }

    public ThickDepthOptionsEnum? ThicknessOption
    {
      get { return _thicknessOption; }
      set
      {
        if (Set(ref _thicknessOption, value, nameof(ThicknessOption)))
        {
          OnPropertyChanged(nameof(CanEditMaxThickness));
          // A max thickness only applies under the Max option. Any other option resets it to 0,
          // which CreateFixity reads as unbounded, so a stale limit is never carried into a
          // search.
          if (!CanEditMaxThickness) { MaxThickness = 0f; }

          if (_thicknessOption.HasValue && _isRealTime)
          {
            MarkParentAsChanged();

            // In real time, the option drives the matching Fix/Max bits through their own setters.
            // Those setters write to every setting.
            IsFixThickness = (_thicknessOption.Value == ThickDepthOptionsEnum.Fix);
            IsMaxThickness = (_thicknessOption.Value == ThickDepthOptionsEnum.Max);
          }
        }
      }
    }

    public ThickDepthOptionsEnum? DepthOption
    {
      get { return _depthOption; }
      set
      {
        if (Set(ref _depthOption, value, nameof(DepthOption)))
        {
          OnPropertyChanged(nameof(CanEditMaxDepth));
          // A max depth only applies under the Max option. Any other option resets it to 0, which
          // CreateFixity reads as unbounded.
          if (!CanEditMaxDepth) { MaxDepth = 0f; }

          if (_depthOption.HasValue && _isRealTime)
          {
            MarkParentAsChanged();

            IsFixDepth = (_depthOption.Value == ThickDepthOptionsEnum.Fix);
            IsMaxDepth = (_depthOption.Value == ThickDepthOptionsEnum.Max);
          }
        }
      }
    }

    public bool? IsFixSpecies
    {
      get { return _isFixSpecies; }
      set
      {
        if (value == _isFixSpecies) return;
        // handle tristate toggle if value is null
        _isFixSpecies = (value.HasValue ? value : !_isFixSpecies);
        OnPropertyChanged(nameof(IsFixSpecies));
        SetFixityBits(_isFixSpecies, FixityTypes.FixSpecies);
      }
    }

    public bool? IsFixGrade
    {
      get { return _isFixGrade; }
      set
      {
        if (value == _isFixGrade) return;
        // handle tristate toggle if value is null
        _isFixGrade = (value.HasValue ? value : !_isFixGrade);
        OnPropertyChanged(nameof(IsFixGrade));
        SetFixityBits(_isFixGrade, FixityTypes.FixGrade);
      }
    }

    public bool? IsFixDepth
    {
      get { return _isFixDepth; }
      set
      {
        if (value == _isFixDepth)
          return;

        // handle tristate toggle if value is null
        _isFixDepth = (value.HasValue ? value : !_isFixDepth);
        OnPropertyChanged(nameof(IsFixDepth));
        SetFixityBits(_isFixDepth, FixityTypes.FixDepth);
      }
    }

    public bool? IsMaxDepth
    {
      get { return _isMaxDepth; }
      set
      {
        if (value == _isMaxDepth)
          return;

        // handle tristate toggle if value is null
        _isMaxDepth = (value.HasValue ? value : !_isMaxDepth);
        OnPropertyChanged(nameof(IsMaxDepth));
        SetFixityBits(_isMaxDepth, FixityTypes.MaxDepth);
      }
    }

    public bool? IsMinDepth
    {
      get { return _isMinDepth; }
      set
      {
        if (value == _isMinDepth)
          return;

        // handle tristate toggle if value is null
        _isMinDepth = (value.HasValue ? value : !_isMinDepth);
        OnPropertyChanged(nameof(IsMinDepth));
        SetFixityBits(_isMinDepth, FixityTypes.MinDepth);
      }
    }

    public bool? IsFixThickness
    {
      get { return _isFixThickness; }
      set
      {
        if (value == _isFixThickness)
          return;

        // handle tristate toggle if value is null
        _isFixThickness = (value.HasValue ? value : !_isFixThickness);
        OnPropertyChanged(nameof(IsFixThickness));
        SetFixityBits(_isFixThickness, FixityTypes.FixWidth);
      }
    }

    public bool? IsMaxThickness
    {
      get { return _isMaxThickness; }
      set
      {
        if (value == _isMaxThickness)
          return;

        // handle tristate toggle if value is null
        _isMaxThickness = (value.HasValue ? value : !_isMaxThickness);
        OnPropertyChanged(nameof(IsMaxThickness));
        SetFixityBits(_isMaxThickness, FixityTypes.MaxWidth);
      }
    }

    public bool? IsMinThickness
    {
      get { return _isMinThickness; }
      set
      {
        if (value == _isMinThickness)
          return;

        // handle tristate toggle if value is null
        _isMinThickness = (value.HasValue ? value : !_isMinThickness);
        OnPropertyChanged(nameof(IsMinThickness));
        SetFixityBits(_isMinThickness, FixityTypes.MinWidth);
      }
    }

    public bool? IsFixSize
    {
      get { return _isFixSize; }
      set
      {
        if (value == _isFixSize)
          return;

        // handle tristate toggle if value is null
        _isFixSize = (value.HasValue ? value : !_isFixSize);
        OnPropertyChanged(nameof(IsFixSize));
        // Fixing the size sets both the fix-depth and fix-thickness bits together.
        SetFixityBits(_isFixSize, FixityTypes.FixDepth | FixityTypes.FixWidth);
      }
    }

    public bool? IsFixCondition
    {
      get { return _isFixCondition; }
      set
      {
        if (value == _isFixCondition)
          return;

        // handle tristate toggle if value is null
        _isFixCondition = (value.HasValue ? value : !_isFixCondition);
        OnPropertyChanged(nameof(IsFixCondition));
        SetFixityBits(_isFixCondition, FixityTypes.FixCondition);
      }
    }

    public bool? IsFixTreatment
    {
      get { return _isFixTreatment; }
      set
      {
        if (value == _isFixTreatment)
          return;

        // handle tristate toggle if value is null
        _isFixTreatment = (value.HasValue ? value : !_isFixTreatment);
        OnPropertyChanged(nameof(IsFixTreatment));
        SetFixityBits(_isFixTreatment, FixityTypes.FixTreatment);
      }
    }

    public bool? IsFixFlatwise
    {
      get { return _isFixFlatwise; }
      set
      {
        if (value == _isFixFlatwise)
          return;

        // handle tristate toggle if value is null
        _isFixFlatwise = (value.HasValue ? value : !_isFixFlatwise);
        OnPropertyChanged(nameof(IsFixFlatwise));
        SetFixityBits(_isFixFlatwise, FixityTypes.FixFlatwise);
      }
    }

    public bool? IsFixEdgewise
    {
      get { return _isFixEdgewise; }
      set
      {
        if (value == _isFixEdgewise)
          return;

        // handle tristate toggle if value is null
        _isFixEdgewise = (value.HasValue ? value : !_isFixEdgewise);
        OnPropertyChanged(nameof(IsFixEdgewise));
        SetFixityBits(_isFixEdgewise, FixityTypes.FixEdgewise);
      }
    }

    public bool CanSelectConsiderList
    {
      get { return _canSelectConsiderList; }
    }

    public bool CanSelectConsiderMaterial
    {
      get { return _canSelectConsiderMaterial; }
    }

    public bool CanClickNextSize
    {
      get { return _canClickNextSize; }
    }

    public bool CanClickPrevSize
    {
      get { return _canClickPrevSize; }
    }

    public bool CanEditMaxThickness
    {
      // True only when every setting uses Max. A null option, meaning the settings differ,
      // compares unequal.
      get { return _thicknessOption == DTOption.Max.Type; }
    }

    public bool CanEditMaxDepth
    {
      get { return _depthOption == DTOption.Max.Type; }
    }

    public bool CanEditFixGrade
    {
      get { return _canEditFixGrade; }
    }

    public bool CanEditFixTreatment
    {
      get { return _canEditFixTreatment; }
    }

    public bool CanEditFixCondition
    {
      get { return _canEditFixCondition; }
    }

    public bool CanEditFixSpecies
    {
      get { return _canEditFixSpecies; }
    }

    public bool CanEditThicknessOption
    {
      get { return _canEditThicknessOption; }
    }

    public bool CanEditDepthOption
    {
      get { return _canEditDepthOption; }
    }

    public bool IsEditable
    {
      // A dialog without a parent is never editable.
      get { return _parentViewModel?.IsEditable ?? false; }
    }

    #endregion
    #region Static fields
    // initialized in static constructor
    private static readonly ConsiderMaterialCollection _differsConsiderList;
    private static readonly ConsiderMaterialHandle _differsConsiderMaterial;

    private static readonly float _tolerance;
    #endregion

    #region Member fields
    // this is false when viewing default value for multiple <i>MemberLumberSettings</i>
    private readonly bool _isRealTime;

    // this is null for 'shared  <i>LumberSizes</i>" dlg; set to non-null for multi truss defaults
    private readonly TrussMaterialViewModel _parentViewModel;

    // there will be a fixed number of settings, e.g. one for each truss member from which they came
    // it is readonly because multiple members can be selected & the enumerable will be versioned
    // when the source collection changes
    private readonly List<MemberLumberSettingHandle> _memberLumberSettings;

    // indicates fields that will be readonly because their state conflicts with the restrictions placed
    // on the <i>contentOwner</i> of the truss member being edited
    private readonly MaterialCompatibilityCodes _code;

    private List<DTOption>    _thicknessOptions;
    private DTOption          _selectedThicknessOption;
    private List<DTOption>    _depthOptions;
    private DTOption          _selectedDepthOption;

    private List<ConsiderMaterialCollection> _considerLists;
    private ConsiderMaterialCollection _selectedConsiderList;
     
    private List<ConsiderMaterialHandle> _materials;
    private ConsiderMaterialHandle _selectedMaterial;
     
    private readonly string _entityTypeLabel;

    // tristate binding properties; 
    // 'null' if bindings do not all contain the same value 
    private bool? _isFlat;

    private float? _minDepth;
    private float? _minThickness;
    private float? _maxDepth;
    private float? _maxThickness;

    private ThickDepthOptionsEnum? _thicknessOption;
    private ThickDepthOptionsEnum? _depthOption;

    // these fields are initialized in the constructor and may be changed by Command/UI
    private bool? _isFixSpecies;
    private bool? _isFixGrade;

    private bool? _isFixDepth;
    private bool? _isMaxDepth;
    private bool? _isMinDepth;

    private bool? _isFixThickness;
    private bool? _isMaxThickness;
    private bool? _isMinThickness;

    private bool? _isFixSize;
    private bool? _isFixCondition;
    private bool? _isFixTreatment;
    private bool? _isFixFlatwise;
    private bool? _isFixEdgewise;

    // these fields are set in FinishConstruction and may be restricted by
    // InitializeCanEditFlagsForCompatibilityFields
    private bool _canSelectConsiderList;
    private bool _canSelectConsiderMaterial;
    private bool _canClickNextSize;
    private bool _canClickPrevSize;

    private bool _canEditFixGrade;
    private bool _canEditFixTreatment;
    private bool _canEditFixCondition;
    private bool _canEditFixSpecies;
    private bool _canEditThicknessOption;
    private bool _canEditDepthOption;

    // class used to handle real time updates when the designer switches
    // back and forth between different considered materials
    private readonly MoveSizeItemsBuffer _moveSizeItemsBuffer = new MoveSizeItemsBuffer();
    #endregion

    #region Public Methods
    // used by MemberLumberSizeSettingControlViewModelIndefinite for shared database development purposes
    public MemberSettingViewModel(MemberLumberSettingHandle setting)
    {
      if (setting == null)
        throw new ArgumentNullException(nameof(setting));

      _isRealTime       = false;
      _parentViewModel  = null;

      _code             = 0;
      _entityTypeLabel  = string.Empty;
      // we don't know what entity types this view model will handle
      // this is the highest approximation based on the setting handle constructor
      _memberLumberSettings = new List<MemberLumberSettingHandle> { setting }; 

      FinishConstruction();
    }
    #endregion
    #region Conctructors
    /// <summary>
    /// Static constructor
    /// </summary>
    static MemberSettingViewModel()
    {
      // The size tolerance is read once per process. Changing the general setting afterwards does
      // not affect this class.
      _tolerance = MaterialsGeneralSettings.Instance.SizeTolerance;

      _differsConsiderList = new ConsiderMaterialCollection(Resource.MMS_Text_Differs);
      _differsConsiderMaterial = ConsiderMaterialHandle.GetDiffersMaterial(Resource.MMS_Text_Differs);
    }
    #endregion
    #region Private Methods
    private void FinishConstruction()
    {
      // Each tri-state starts as null when the settings disagree. For example, two settings flat
      // and one edge gives IsFlat = null.
      _isFlat             = SetBool(_memberLumberSettings.Any(s => s.IsFlatOrientation), _memberLumberSettings.Any(s => !s.IsFlatOrientation));
      _minDepth           = SetFloat(_memberLumberSettings.Select(s => s.Fixity.MinDepth));
      _minThickness       = SetFloat(_memberLumberSettings.Select(s => s.Fixity.MinThickness));
      _maxDepth           = SetFloat(_memberLumberSettings.Select(s => s.Fixity.MaxDepth));
      _maxThickness       = SetFloat(_memberLumberSettings.Select(s => s.Fixity.MaxThickness));

      _thicknessOption    = SetOption(_memberLumberSettings.Select(s => s.Fixity.ThicknessOption));
      _depthOption        = SetOption(_memberLumberSettings.Select(s => s.Fixity.DepthOption));

      // set the fixity bool properties
      _isFixSpecies         = SetBool(_memberLumberSettings.Any(s => s.Fixity.IsFixSpecies), _memberLumberSettings.Any(s => !s.Fixity.IsFixSpecies));
      _isFixGrade           = SetBool(_memberLumberSettings.Any(s => s.Fixity.IsFixGrade), _memberLumberSettings.Any(s => !s.Fixity.IsFixGrade));
      _isFixDepth           = SetBool(_memberLumberSettings.Any(s => s.Fixity.IsFixDepth), _memberLumberSettings.Any(s => !s.Fixity.IsFixDepth));
      _isMaxDepth           = SetBool(_memberLumberSettings.Any(s => s.Fixity.IsMaxDepth), _memberLumberSettings.Any(s => !s.Fixity.IsMaxDepth));
      _isMinDepth           = SetBool(_memberLumberSettings.Any(s => s.Fixity.IsMinDepth), _memberLumberSettings.Any(s => !s.Fixity.IsMinDepth));
      _isFixThickness       = SetBool(_memberLumberSettings.Any(s => s.Fixity.IsFixThickness), _memberLumberSettings.Any(s => !s.Fixity.IsFixThickness));
      _isMaxThickness       = SetBool(_memberLumberSettings.Any(s => s.Fixity.IsMaxThickness), _memberLumberSettings.Any(s => !s.Fixity.IsMaxThickness));
      _isMinThickness       = SetBool(_memberLumberSettings.Any(s => s.Fixity.IsMinThickness), _memberLumberSettings.Any(s => !s.Fixity.IsMinThickness));
      _isFixSize            = SetBool(_memberLumberSettings.Any(s => s.Fixity.IsFixSize), _memberLumberSettings.Any(s => !s.Fixity.IsFixSize));
      _isFixCondition       = SetBool(_memberLumberSettings.Any(s => s.Fixity.IsFixCondition), _memberLumberSettings.Any(s => !s.Fixity.IsFixCondition));
      _isFixTreatment       = SetBool(_memberLumberSettings.Any(s => s.Fixity.IsFixTreatment), _memberLumberSettings.Any(s => !s.Fixity.IsFixTreatment));
      _isFixFlatwise        = SetBool(_memberLumberSettings.Any(s => s.Fixity.IsFixFlatwise), _memberLumberSettings.Any(s => !s.Fixity.IsFixFlatwise));
      _isFixEdgewise        = SetBool(_memberLumberSettings.Any(s => s.Fixity.IsFixEdgewise), _memberLumberSettings.Any(s => !s.Fixity.IsFixEdgewise));

      // all controls start out editable; the compatibility codes may restrict them afterwards
      _canSelectConsiderList    = true;
      _canSelectConsiderMaterial = true;
      _canEditFixGrade          = true;
      _canEditFixTreatment      = true;
      _canEditFixCondition      = true;
      _canEditFixSpecies        = true;
      _canEditThicknessOption   = true;
      _canEditDepthOption       = true;

      // if the settings do not all share the same option, the 'differs' option is offered
      if (_thicknessOption.HasValue)
      {
        _thicknessOptions = DTOption.ListSansDiffers.ToList();
        switch (_thicknessOption.Value)
        {
          case ThickDepthOptionsEnum.Any : _selectedThicknessOption = DTOption.Any; break;
          case ThickDepthOptionsEnum.Fix : _selectedThicknessOption = DTOption.Fix; break;
          case ThickDepthOptionsEnum.Max : _selectedThicknessOption = DTOption.Max; break;
          default:                         _selectedThicknessOption = _thicknessOptions.First(); break;
        }
      }
      else
      {
        _thicknessOptions = DTOption.ListWithDiffers.ToList();
        _selectedThicknessOption = DTOption.Differs;
      }

      if (_depthOption.HasValue)
      {
        _depthOptions = DTOption.ListSansDiffers.ToList();
        switch (_depthOption.Value)
        {
          case ThickDepthOptionsEnum.Any : _selectedDepthOption = DTOption.Any; break;
          case ThickDepthOptionsEnum.Fix : _selectedDepthOption = DTOption.Fix; break;
          case ThickDepthOptionsEnum.Max : _selectedDepthOption = DTOption.Max; break;
          default:                         _selectedDepthOption = _depthOptions.First(); break;
        }
      }
      else
      {
        _depthOptions = DTOption.ListWithDiffers.ToList();
        _selectedDepthOption = DTOption.Differs;
      }

      // The lists must exist before the compatibility flags are applied and before the buffer is
      // seeded from the selection.
      InitializeConsiderLists();

      NextSizeCommand = new DelegateCommand<object>(OnNextSize);
      PreviousSizeCommand = new DelegateCommand<object>(OnPreviousSize);

      InitializeCanEditFlagsForCompatibilityFields();

      // there needs to be at least one item in each list in the cases where selected items are null
      if (_selectedConsiderList != null && _selectedMaterial != null)
        _moveSizeItemsBuffer.UpdateBufferedSize(_selectedMaterial, _selectedConsiderList);
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="isRealTime">Whether changes are written to the settings immediately</param>
    /// <param name="parentViewModel">The owning view model, notified of changes</param>
    /// <param name="code">The compatibility codes restricting what may be edited</param>
    /// <param name="entityTypeLabel">The label of the entity type being edited</param>
    /// <param name="settings">The enumerable of <i>MemberLumberSettings</i></param>
    internal MemberSettingViewModel(bool isRealTime, TrussMaterialViewModel parentViewModel, MaterialCompatibilityCodes code, string entityTypeLabel,
                                    List<MemberLumberSettingHandle> settings)
    {
      _isRealTime = isRealTime;
      _parentViewModel = parentViewModel;

      _code = code;
      _entityTypeLabel = entityTypeLabel;
      _memberLumberSettings = settings;

      FinishConstruction();
    }

    public DelegateCommand<object> NextSizeCommand { get; private set; }
    public DelegateCommand<object> PreviousSizeCommand { get; private set; }
    #endregion

    #region Private classes
    /// <summary>
    /// Remembers, for each consider list, the material last chosen at each size. This lets stepping
    /// through sizes return to the same material instead of the first match of that size.
    /// </summary>
    private class MoveSizeItemsBuffer
    {
      private readonly Dictionary<Guid, Dictionary<SizeKey, ConsiderMaterialHandle>> _map = new Dictionary<Guid, Dictionary<SizeKey, ConsiderMaterialHandle>>();

      /// <summary>
      /// Returns the material remembered for this size in this list. If none is remembered yet, it
      /// records the given one and returns it.
      /// </summary>
      public ConsiderMaterialHandle GetBufferedSize(ConsiderMaterialHandle cm, ConsiderMaterialCollection considerList)
      {
        SizeKey key = new SizeKey(cm);

        if (!_map.TryGetValue(considerList.Id, out var dict))
        {
          dict = new Dictionary<SizeKey, ConsiderMaterialHandle>();
          _map.Add(considerList.Id, dict);
        }

        if (dict.TryGetValue(key, out ConsiderMaterialHandle buffered))
          return buffered;

        dict.Add(key, cm);
        return cm;
      }

      public void UpdateBufferedSize(ConsiderMaterialHandle cm, ConsiderMaterialCollection considerList)
      {
        SizeKey key = new SizeKey(cm);

        if (!_map.TryGetValue(considerList.Id, out var dict))
        {
          dict = new Dictionary<SizeKey, ConsiderMaterialHandle>();
          _map.Add(considerList.Id, dict);
        }

        // Overwrites any material remembered for this size, which is different from
        // GetBufferedSize.
        dict[key] = cm;
      }

      /// <summary>
      /// Two sizes count as equal when both width and depth lie within the size tolerance.
      /// </summary>
      private class SizeKey : IComparable<SizeKey>
      {
        private readonly float _width;
        private readonly float _depth;

        public SizeKey(ConsiderMaterialHandle cm)
        {
          // A missing comparison width or depth counts as 0.
          _width = cm.ComparisonWidth.GetValueOrDefault();
          _depth = cm.ComparisonDepth.GetValueOrDefault();
        }

        public override bool Equals(object obj)
        {
          if (!(obj is SizeKey other))
            return false;

          return CompareTo(other) == 0;
        }

        public override int GetHashCode()
        {
          return _width.GetHashCode() ^ _depth.GetHashCode();
        }

        /// <summary>
        /// Orders by width first, then depth. Differences within the tolerance are equal. For
        /// example, with a tolerance of 0.01, widths 1.5 and 1.505 compare by depth.
        /// </summary>
        public int CompareTo(SizeKey other)
        {
          float del = _width - other._width;
          if (Math.Abs(del) > _tolerance)
            return Math.Sign(del);

          del = _depth - other._depth;
          if (Math.Abs(del) > _tolerance)
            return Math.Sign(del);

          return 0;
        }
      }
    }
    #endregion
    #region Private methods
    /// <summary>
    /// Builds a search fixity from the current limits. A missing limit becomes 0 for the minimums.
    /// A max of 0 or less, or a missing one, becomes Single.MaxValue, so a max of 0 means no upper
    /// bound. For example, MaxDepth 0 with MinDepth 3.5 searches depths from 3.5 upward.
    /// </summary>
    private Fixity CreateFixity(FixityTypes fixityType)
    {
      return new Fixity(fixityType, _minDepth.GetValueOrDefault(), _minThickness.GetValueOrDefault(),
                                    _maxDepth.HasValue && _maxDepth.Value > 0f ? _maxDepth.Value : Single.MaxValue,
                                    _maxThickness.HasValue && _maxThickness.Value > 0f ? _maxThickness.Value : Single.MaxValue);
    }

    private void OnNextSize(object parameter)
    {
      // Steps upward keeping at least the current size. Thickness is held first.
      Fixity fixity = CreateFixity(FixityTypes.MinWidth | FixityTypes.MinDepth | FixityTypes.FixWidth);

      ConsiderMaterialHandle cm = _selectedConsiderList.GetNextSize(_selectedMaterial, fixity, _tolerance);

      // if we could not find a match with a fixed thickness, look again with a fixed depth
      if (cm == null || cm == _selectedMaterial)
      {
        fixity = CreateFixity(FixityTypes.MinWidth | FixityTypes.MinDepth | FixityTypes.FixDepth);
        cm = _selectedConsiderList.GetNextSize(_selectedMaterial, fixity, _tolerance);
      }

      // if there is a better fit update the material
      if (cm != null && cm != _selectedMaterial)
      {
        // Prefers the material the designer last used at that size in this list.
        cm = _moveSizeItemsBuffer.GetBufferedSize(cm, _selectedConsiderList);
        OnSelectedMaterial(cm);
      }
    }

    private void OnPreviousSize(object parameter)
    {
      // Steps downward within the current maximums. Thickness is held first, then depth.
      Fixity fixity = CreateFixity(FixityTypes.MaxWidth | FixityTypes.MaxDepth | FixityTypes.FixWidth);

      ConsiderMaterialHandle cm = _selectedConsiderList.GetPreviousSize(_selectedMaterial, fixity, _tolerance);

      // if we could not find a match with a fixed thickness, look again with a fixed depth
      if (cm == null || cm == _selectedMaterial)
      {
        fixity = CreateFixity(FixityTypes.MaxWidth | FixityTypes.MaxDepth | FixityTypes.FixDepth);
        cm = _selectedConsiderList.GetPreviousSize(_selectedMaterial, fixity, _tolerance);
      }

      // if there is a better fit update the material
      if (cm != null && cm != _selectedMaterial)
      {
        cm = _moveSizeItemsBuffer.GetBufferedSize(cm, _selectedConsiderList);
        OnSelectedMaterial(cm);
      }
    }

    private void OnSelectedMaterial(ConsiderMaterialHandle value)
    {
      if (SetObject(ref _selectedMaterial, value, nameof(SelectedMaterial)))
      {
        // The "differs" placeholder and null are never written back and do not change the step
        // buttons.
        if (_selectedMaterial == null || _selectedMaterial.MaterialID == Guid.Empty)
          return;

        // Drops the "differs" placeholder once a real material is chosen. The list swap is
        // announced the same way as the consider lists.
        if (_materials.Count > 1 && _materials[0].MaterialID == Guid.Empty)
        {
          _materials.RemoveAt(0);
          _materials = _materials.ToList();
          ConsiderMaterialHandle temp = _selectedMaterial;
          _selectedMaterial = _materials.FirstOrDefault();
          OnPropertyChanged(nameof(Materials));
          _selectedMaterial = temp;
          OnPropertyChanged(nameof(SelectedMaterial));
        }

        // The step buttons follow list position. The last item disables next and the first
        // disables previous.
        int idxCurrent = _materials.IndexOf(_selectedMaterial);
        _canClickNextSize = (idxCurrent < _materials.Count - 1);
        _canClickPrevSize = (idxCurrent > 0);
        OnPropertyChanged(nameof(CanClickNextSize));
        OnPropertyChanged(nameof(CanClickPrevSize));

        if (_isRealTime)
        {
          MarkParentAsChanged();
          _memberLumberSettings.ForEach(s => s.DefaultMaterialID = _selectedMaterial.MaterialID);
        }
      }
    }

    // ths methods, with a fixity pattern, are used to set the read only tristate MemberSettingViewModel property at instant of instantiation
    // to 'null' if not all of the primitive types for the various MemberLumberSettings given have the same setting.
    private bool? SetBool(bool hasTrue, bool hasFalse)
    {
      // Null means mixed. No true values (including an empty list) gives false.
      if (hasTrue && hasFalse)
        return null;

      return hasTrue;
    }

    private float? SetFloat(IEnumerable<float> values)
    {
      // No settings gives 0 rather than null, so an empty view shows a concrete value.
      if (!values.Any())
        return 0f;

      float vTest = values.First();
      if (values.All(v => v == vTest))
        return vTest;

      return null;
    }

    private ThickDepthOptionsEnum? SetOption(IEnumerable<ThickDepthOptionsEnum> values)
    {
      // No settings gives None, which the option lists treat as the first plain entry.
      if (!values.Any())
        return ThickDepthOptionsEnum.None;

      ThickDepthOptionsEnum vTest = values.First();
      if (values.All(v => v == vTest))
        return vTest;

      return null;
    }

    /// <summary>
    /// Sets the given fixity bit on every setting when the tristate value is known
    /// and changes are applied in real time.
    /// </summary>
    /// <param name="property"></param>
    /// <param name="bit"></param>
    private void SetFixityBits(bool? property, FixityTypes bit)
    {
      // Mixed (null) values are never written. When not in real time, the change waits for
      // ApplyChanges.
      if (property.HasValue && _isRealTime)
      {
        MarkParentAsChanged();

        _memberLumberSettings.ForEach(s => s.Fixity = Fixity.SetBit(s.Fixity, bit, property.Value));
      }
    }

    /// <summary>
    /// This method is used to set <i>CanEdit.../i> properties appropriately for 
    /// this view model based on the <i>MaterialCompatibilityCodes</i> passed into the
    /// constructor
    /// </summary>
    private void InitializeCanEditFlagsForCompatibilityFields()
    {
      // A code of 0 restricts nothing.
      if (_code == 0)
        return;

      // Species
      if (_code.HasFlag(MaterialCompatibilityCodes.GroupOverride) && _isFixSpecies.HasValue)
      {
        _canEditFixSpecies = false;
        _isFixSpecies = true;
      }

      // Grade
      if (_code.HasFlag(MaterialCompatibilityCodes.GradeOverride) && _isFixGrade.HasValue)
      {
        _canEditFixGrade = false;
        _isFixGrade = true;
      }

      // Treatment
      if (_code.HasFlag(MaterialCompatibilityCodes.TreatmentOverride) && _isFixTreatment.HasValue)
      {
        _canEditFixTreatment = false;
        _isFixTreatment = true;
      }

      // Condition
      if (_code.HasFlag(MaterialCompatibilityCodes.ConditionOverride) && _isFixCondition.HasValue)
      {
        _canEditFixCondition = false;
        _isFixCondition = true;
      }

      // Orientation locks are applied last because they depend on _isFlat.
      ResetCanEditFlagsForDepthThickOptions();
    }


    private void ResetCanEditFlagsForDepthThickOptions()
    {
      // if the compatibility codes do not set the flat option, abort because this determines the _canEditDepthOption and _canEditThicknessOption properties
      if (!_code.HasFlag(MaterialCompatibilityCodes.OrientationOverride) || !_isFlat.HasValue)
        return;

      // Depth and Thickness
      if (_isFlat.HasValue && _isFlat.Value)
      {
        _canEditDepthOption   = false;
        _selectedDepthOption  = DTOption.Fix;
        _canEditThicknessOption = true;
      }
      else
      {
        _canEditThicknessOption = false;
        _selectedThicknessOption = DTOption.Fix;
        _canEditDepthOption   = true;
      }

      OnPropertyChanged(nameof(CanEditThicknessOption));
      OnPropertyChanged(nameof(CanEditDepthOption));
    }

    private void InitializeConsiderLists()
    {
      _canClickNextSize = false;
      _canClickPrevSize = false;

      // The application category comes from the first setting's member type. An empty settings
      // list uses the truss members category.
      Guid categoryId = (_memberLumberSettings.Any()) ? MaterialDefaultsSchemeModel.GetApplicationCategoryID((EntityTypeMember)_memberLumberSettings.First().EntityTypeMember) : ApplicationCategoryIds.TrussMembers;

      DataHandle data = MaterialApi.Instance.DataHandle;
      _considerLists = data.SelectedBlockHandle.ConsiderGroupCollection.GetByAppCat(categoryId).Select(cl => new ConsiderMaterialCollection(data, cl)).OrderBy(cl => cl.Name).ToList();

      List<Guid> considerListIds = _memberLumberSettings.Select(s => s.ConsiderListID).Distinct().ToList();
      // Settings that point to different lists get the "differs" entry at index 0. No material is
      // selected until a real list is chosen.
      if (considerListIds.Count > 1)
      {
        _considerLists.Insert(0, _differsConsiderList);
        _selectedConsiderList = _differsConsiderList;

        _materials = new List<ConsiderMaterialHandle>();
        _selectedMaterial = null;
      }
      else
      {
        // With no settings, the first list by name is preselected.
        if (considerListIds.Count == 0)
        {
          _selectedConsiderList = _considerLists.FirstOrDefault();
        }
        else
        {
          Guid selectedConsiderListId = considerListIds[0];
          _selectedConsiderList = _considerLists.FirstOrDefault(cl => cl.Id == selectedConsiderListId);

          // #52221 here's another area we did not consider; when copying trusses/structures, the UIDs, due to the need for this 
          // code to work for generalized entities, must be all be regenerated and any references in between various blocks 
          // updated via the usual mapping mechanisms. This means that until we add code in that updates the map to include the
          // UIDs for anything referenced in the ConsiderListsStructureJob, these reference will be to 'unassociated' entities
          // in the ConsiderListsStructureJob.
          // this code below will add those to the considered list
          // the SelectedConsiderList did not get initialized from any of the _considerListsXXXX
          if (_selectedConsiderList == null)
          {
            if (_parentViewModel?.OriginalTrussDefaults != null &&
                _parentViewModel.OriginalTrussDefaults.ConsiderListsStructureJob.TryGetValue(selectedConsiderListId, out ConsiderGroupHandle ch))
            {
              _selectedConsiderList = new ConsiderMaterialCollection(_parentViewModel.Data, ch);
              _considerLists.Add(_selectedConsiderList);
            }
          }
        }

        if (_selectedConsiderList == null)
        {
          _materials = new List<ConsiderMaterialHandle>();
          _selectedMaterial = null;
        }
        else
        {
          _materials = _selectedConsiderList.ConsiderMaterials.ToList();

          List<Guid> materialIds = _memberLumberSettings.Select(s => s.DefaultMaterialID).Distinct().ToList();
          // Mixed default materials show "differs" at index 0. The step buttons stay disabled
          // because no real size is selected.
          if (materialIds.Count > 1)
          {
            _materials.Insert(0, _differsConsiderMaterial);
            _selectedMaterial = _differsConsiderMaterial;
          }
          else
          {
            if (materialIds.Count == 0)
            {
              _selectedMaterial = _materials.FirstOrDefault();
            }
            else
            {
              _selectedMaterial = _materials.FirstOrDefault(m => m.MaterialID == materialIds[0]);
            }
            if (_selectedMaterial != null)
            {
              int idxCurrent = _materials.IndexOf(_selectedMaterial);
              _canClickNextSize = (idxCurrent < _materials.Count - 1);
              _canClickPrevSize = (idxCurrent > 0);
            }
          }
        }
      }

      // Every list and selection is announced after all fields are set, so the bindings never see
      // a half-built state.
      OnPropertyChanged(nameof(ConsiderLists));
      OnPropertyChanged(nameof(SelectedConsiderList));
      OnPropertyChanged(nameof(Materials));
      OnPropertyChanged(nameof(SelectedMaterial));
      OnPropertyChanged(nameof(CanClickNextSize));
      OnPropertyChanged(nameof(CanClickPrevSize));
    }

    private void InitializeConsiderMaterials()
    {
      _canClickNextSize = false;
      _canClickPrevSize = false;

      if (_selectedConsiderList == null)
      {
        _materials = new List<ConsiderMaterialHandle>();
        _selectedMaterial = null;
      }
      else
      {
        _materials = _selectedConsiderList.ConsiderMaterials.ToList();

        // The current material is kept only if the new list contains it by MaterialID. Otherwise
        // the first material is taken and, in real time, written to every setting.
        if (_selectedMaterial == null || _selectedMaterial == _differsConsiderMaterial || !_materials.Any(m => m.MaterialID == _selectedMaterial.MaterialID))
        {
          _selectedMaterial = _materials.FirstOrDefault();
          if (_selectedMaterial != null)
          {
            // if this is the case we are creating a new null entry and the selected considered material needs to be updated
            if (_isRealTime)
            {
              MarkParentAsChanged();
              _memberLumberSettings.ForEach(s => s.DefaultMaterialID = _selectedMaterial.MaterialID);
            }
            int idxCurrent = _materials.IndexOf(_selectedMaterial);
            _canClickNextSize = (idxCurrent < _materials.Count - 1);
            _canClickPrevSize = (idxCurrent > 0);
          }
        }
      }

      OnPropertyChanged(nameof(Materials));
      OnPropertyChanged(nameof(SelectedMaterial));
      OnPropertyChanged(nameof(CanClickNextSize));
      OnPropertyChanged(nameof(CanClickPrevSize));
    }

    /// <summary>
    /// Mark the parent as changed; this causes the Truss overall changed flag to be set to 'true'.
    /// </summary>
    private void MarkParentAsChanged()
    {
      _parentViewModel?.OnMemberSettingChanged();
    }

    /// <summary>
    /// Write every value that is common to all settings back to each of them
    /// </summary>
    public void ApplyChanges()
    {
      // Orientation None is only computed here. It is never written, because mixed orientation
      // skips the write below.
      OrientationOptionsEnum orientation = !_isFlat.HasValue ? OrientationOptionsEnum.None
                                         : (_isFlat.Value ? OrientationOptionsEnum.Flat : OrientationOptionsEnum.Edge);

      // the depth and thickness options decide the matching fix/max flags
      if (_depthOption.HasValue)
      {
        _isFixDepth = (_depthOption.Value == ThickDepthOptionsEnum.Fix);
        _isMaxDepth = (_depthOption.Value == ThickDepthOptionsEnum.Max);
      }

      if (_thicknessOption.HasValue)
      {
        _isFixThickness = (_thicknessOption.Value == ThickDepthOptionsEnum.Fix);
        _isMaxThickness = (_thicknessOption.Value == ThickDepthOptionsEnum.Max);
      }

      // Fix-size is not in this list. Its two bits are already covered by the fix-depth and
      // fix-thickness entries.
      var fixityBits = new (bool? flag, FixityTypes bit)[]
      {
        (_isFixSpecies,   FixityTypes.FixSpecies),
        (_isFixGrade,     FixityTypes.FixGrade),
        (_isFixDepth,     FixityTypes.FixDepth),
        (_isMaxDepth,     FixityTypes.MaxDepth),
        (_isMinDepth,     FixityTypes.MinDepth),
        (_isFixThickness, FixityTypes.FixWidth),
        (_isMaxThickness, FixityTypes.MaxWidth),
        (_isMinThickness, FixityTypes.MinWidth),
        (_isFixCondition, FixityTypes.FixCondition),
        (_isFixTreatment, FixityTypes.FixTreatment),
        (_isFixFlatwise,  FixityTypes.FixFlatwise),
        (_isFixEdgewise,  FixityTypes.FixEdgewise),
      };

      foreach (MemberLumberSettingHandle setting in _memberLumberSettings)
      {
        // Placeholder entries (empty Id) and mixed values are skipped, so each setting keeps its
        // own differing value.
        if (_selectedConsiderList != null && _selectedConsiderList.Id != Guid.Empty)
          setting.ConsiderListID = _selectedConsiderList.Id;

        if (_selectedMaterial != null && _selectedMaterial.MaterialID != Guid.Empty)
          setting.DefaultMaterialID = _selectedMaterial.MaterialID;

        if (_isFlat.HasValue)
          setting.Orientation = orientation;

        if (_minDepth.HasValue)
          setting.Fixity = Fixity.SetMinDepth(setting.Fixity, _minDepth.Value);
        if (_minThickness.HasValue)
          setting.Fixity = Fixity.SetMinThickness(setting.Fixity, _minThickness.Value);
        if (_maxDepth.HasValue)
          setting.Fixity = Fixity.SetMaxDepth(setting.Fixity, _maxDepth.Value);
        if (_maxThickness.HasValue)
          setting.Fixity = Fixity.SetMaxThickness(setting.Fixity, _maxThickness.Value);

        foreach (var (flag, bit) in fixityBits)
        {
          if (flag.HasValue)
            setting.Fixity = Fixity.SetBit(setting.Fixity, bit, flag.Value);
        }
      }

      // The parent is marked changed even when nothing was written.
      MarkParentAsChanged();
    }
    #endregion
  }
}
