/*
 * Presents a list of member lumber setting handles as one editable item, where each value shows
 * what all the handles share or null where they differ. The constructor reads every handle once
 * through the SetBool, SetFloat, SetOption and SetOrientation helpers to build those summaries.
 * Each setter then stores the new value, raises a change notification, and copies a non-null value
 * back onto every handle. The handles are written as a group, so the item and the handle list are
 * kept in step only through these setters; a null value updates the item and leaves each handle as
 * it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.EntityTypes;
using LormeNix.Materials.Common.Truss;
using static LormeNix.Materials.Common.Truss.Fixity;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.TrussMaterial
{
  /// <summary>
  /// Settings for the Member Lumber property
  /// </summary>
  public class MemberLumberSettingItem : HandleBase
  {
    /// <summary>
    /// Handles (transaction wrappers) for the member lumber settings
    /// </summary>
    List<MemberLumberSettingHandle> _memberLumberSettings;

    /// <summary>
    /// Stored as given and only exposed through the read-only property below.
    /// </summary>
    readonly EntityTypeMemberOption _entityTypeMemberOption;

    /// <summary>
    /// The entity type member option.
    /// </summary>
    public EntityTypeMemberOption EntityTypeMemberOption => _entityTypeMemberOption;

    /// <summary>
    /// ID for the Consider List
    /// </summary>
    Guid _idConsiderList;
    /// <summary>
    /// Starts as Guid.Empty and is not read from the handles, so it only holds a value once
    /// something assigns one.
    /// </summary>
    internal Guid ConsiderListID
    {
      get => _idConsiderList;
      set
      {
        if (value == _idConsiderList)
        {
          return;
        }

        _idConsiderList = value;
        OnPropertyChanged(nameof(ConsiderListID));
        // Guid.Empty is stored and announced but never pushed, so clearing the ID leaves each
        // handle's own ConsiderListID unchanged.
        if (_idConsiderList != Guid.Empty)
        {
          _memberLumberSettings.ForEach(s => s.ConsiderListID = _idConsiderList);
        }
      }
    }

    /// <summary>
    /// ID of the Application Category
    /// </summary>
    Guid _idApplicationCategory;
    /// <summary>
    /// Set to Guid.Empty in the constructor and has no setter, so within this class it stays empty.
    /// </summary>
    internal Guid ApplicationCategoryID => _idApplicationCategory;

    /// <summary>
    /// Null when the handles disagree: one flat handle and one edgewise handle give null here.
    /// </summary>
    bool? _isFlat;
    /// <summary>
    /// Is true when all members are flatwise
    /// </summary>
    public bool? IsFlatOrientation
    {
      get => _isFlat;
      set
      {
        if (value == _isFlat)
        {
          return;
        }

        _isFlat = value;
        OnPropertyChanged(nameof(IsFlatOrientation));

        // A null value is how the mixed state is kept; the handles keep their own orientations.
        if(_isFlat.HasValue)
        {
          // true maps to Flat and false to Edge; this writes each handle's Orientation, not a
          // Fixity bit.
          OrientationOptionsEnum orientation = _isFlat.Value ? OrientationOptionsEnum.Flat : OrientationOptionsEnum.Edge;
          _memberLumberSettings.ForEach(s => s.Orientation = orientation);
        }

      }
    }

    /// <summary>
    /// ID for the default lumber.
    /// </summary>
    Guid _idDefaultMaterial;
    /// <summary>
    /// As with ConsiderListID, the value starts empty and an empty Guid is never copied to the
    /// handles.
    /// </summary>
    internal Guid DefaultMaterialID
    {
      get => _idDefaultMaterial;
      set
      {
        if (value == _idDefaultMaterial)
        {
          return;
        }

        _idDefaultMaterial = value;
        OnPropertyChanged(nameof(DefaultMaterialID));
        if(_idDefaultMaterial != Guid.Empty)
        {
          _memberLumberSettings.ForEach(s => s.DefaultMaterialID = _idDefaultMaterial);
        }
      }
    }
    
    /// <summary>
    /// Null when the handles hold different minimum depths; 0 when there are no handles.
    /// </summary>
    float? _minDepth;
    /// <summary>
    /// The minimum depth allowed if MinDepth is set.
    /// </summary>
    public float? MinDepth
    {
      get => _minDepth;
      set
      {
        if (value == _minDepth)
        {
          return;
        }

        _minDepth = value;
        OnPropertyChanged(nameof(MinDepth));

        // Fixity.SetMinDepth is given each handle's current Fixity and its result replaces it, so
        // the other parts of that handle's Fixity come from its existing value.
        if (_minDepth.HasValue)
        {
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetMinDepth(s.Fixity, _minDepth.Value));
        }
      }
    }

    float? _minThickness;
    /// <summary>
    /// The minimum thickness allowed if MinThickness is set.
    /// </summary>
    public float? MinThickness
    {
      get => _minThickness;
      set
      {
        if (value == _minThickness)
        {
          return;
        }

        _minThickness = value;
        OnPropertyChanged(nameof(MinThickness));

        if (_minThickness.HasValue)
        {
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetMinThickness(s.Fixity, _minThickness.Value));
        }
      }
    }

    /// <summary>
    /// Same pattern as MinDepth: only a non-null value is pushed, through Fixity.SetMaxDepth.
    /// </summary>
    float? _maxDepth;
    /// <summary>
    /// The maximum allowed depth if MaxDepth is set.
    /// </summary>
    public float? MaxDepth
    {
      get => _maxDepth;
      set
      {
        if (value == _maxDepth)
        {
          return;
        }

        _maxDepth = value;
        OnPropertyChanged(nameof(MaxDepth));

        if (_maxDepth.HasValue)
        {
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetMaxDepth(s.Fixity, _maxDepth.Value));
        }
      }
    }

    /// <summary>
    /// A null value leaves each handle's maximum thickness alone.
    /// </summary>
    float? _maxThickness;
    /// <summary>
    /// The maximum thickness allowed if MaxThickness is set.
    /// </summary>
    public float? MaxThickness
    {
      get => _maxThickness;
      set
      {
        if (value == _maxThickness)
        {
          return;
        }

        _maxThickness = value;
        OnPropertyChanged(nameof(MaxThickness));

        if (_maxThickness.HasValue)
        {
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetMaxThickness(s.Fixity, _maxThickness.Value));
        }
      }
    }

    /// <summary>
    /// Null when the handles use different thickness options; None when there are no handles.
    /// </summary>
    ThickDepthOptionsEnum? _thicknessOption;
    /// <summary>
    /// The option for thickness.
    /// </summary>
    public ThickDepthOptionsEnum? ThicknessOption
    {
      get => _thicknessOption;
      set
      {
        if (value == _thicknessOption)
        {
          return;
        }

        _thicknessOption = value;
        OnPropertyChanged(nameof(ThicknessOption));

        // The option reaches the handles only through these two flag setters. For example, Fix
        // sets IsFixThickness true and IsMaxThickness false, and any other value sets both false;
        // IsMinThickness is not touched here.
        if (_thicknessOption.HasValue)
        {
          IsFixThickness = _thicknessOption.Value == ThickDepthOptionsEnum.Fix;
          IsMaxThickness = _thicknessOption.Value == ThickDepthOptionsEnum.Max;
        }
      }
    }

    /// <summary>
    /// Null when the handles use different depth options; None when there are no handles.
    /// </summary>
    ThickDepthOptionsEnum? _depthOption;
    /// <summary>
    /// The depth option
    /// </summary>
    public ThickDepthOptionsEnum? DepthOption
    {
      get => _depthOption;
      set
      {
        if (value == _depthOption)
        {
          return;
        }

        _depthOption = value;
        OnPropertyChanged(nameof(DepthOption));

        if (_depthOption.HasValue)
        {
          // Fix gives IsFixDepth true and IsMaxDepth false; Max gives the reverse. IsMinDepth is
          // left as it was.
          IsFixDepth = _depthOption.Value == ThickDepthOptionsEnum.Fix;
          IsMaxDepth = _depthOption.Value == ThickDepthOptionsEnum.Max;
        }
      }
    }

    /// <summary>
    /// Each nullable flag below follows one pattern: true or false when every handle agrees, null
    /// when they differ, and false when the list is empty.
    /// </summary>
    bool? _isFixSpecies;
    /// <summary>
    /// True if the species is fixed (locked).
    /// </summary>
    public bool? IsFixSpecies
    {
      get => _isFixSpecies;
      set
      {
        if (value == _isFixSpecies)
        {
          return;
        }

        _isFixSpecies = value;
        OnPropertyChanged(nameof(IsFixSpecies));

        if (_isFixSpecies.HasValue)
        {
          // Fixity.SetBit writes only the FixSpecies bit, using each handle's existing Fixity as
          // the starting value.
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetBit(s.Fixity, FixityTypes.FixSpecies, _isFixSpecies.Value));
        }
      }
    }

    bool? _isFixGrade;
    /// <summary>
    /// True if the grade is fixed (locked).
    /// </summary>
    public bool? IsFixGrade
    {
      get => _isFixGrade;
      set
      {
        if (value == _isFixGrade)
        {
          return;
        }

        _isFixGrade = value;
        OnPropertyChanged(nameof(IsFixGrade));
        if (_isFixGrade.HasValue)
        {
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetBit(s.Fixity, FixityTypes.FixGrade, _isFixGrade.Value));
        }
      }
    }

    bool? _isFixDepth;
    /// <summary>
    /// True if the depth is fixed (locked).
    /// </summary>
    public bool? IsFixDepth
    {
      get => _isFixDepth;
      set
      {
        if (value == _isFixDepth)
        {
          return;
        }

        _isFixDepth = value;
        OnPropertyChanged(nameof(IsFixDepth));
        if (_isFixDepth.HasValue)
        {
          // Can also run from DepthOption, which sets this flag whenever it holds a value.
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetBit(s.Fixity, FixityTypes.FixDepth, _isFixDepth.Value));
        }
      }
    }

    bool? _isMaxDepth;
    /// <summary>
    /// True if max depth is used.
    /// </summary>
    public bool? IsMaxDepth
    {
      get => _isMaxDepth;
      set
      {
        if (value == _isMaxDepth)
        {
          return;
        }

        _isMaxDepth = value;
        OnPropertyChanged(nameof(IsMaxDepth));

        if (_isMaxDepth.HasValue)
        {
          // Can also run from DepthOption; the bit pushed is MaxDepth.
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetBit(s.Fixity, FixityTypes.MaxDepth, _isMaxDepth.Value));
        }
      }
    }

    bool? _isMinDepth;
    /// <summary>
    /// True if min depth is used.
    /// </summary>
    public bool? IsMinDepth
    {
      get => _isMinDepth;
      set
      {
        if (value == _isMinDepth)
        {
          return;
        }

        _isMinDepth = value;
        OnPropertyChanged(nameof(IsMinDepth));
        if (_isMinDepth.HasValue)
        {
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetBit(s.Fixity, FixityTypes.MinDepth, _isMinDepth.Value));
        }
      }
    }

    /// <summary>
    /// The thickness flags are read from IsFixThickness, IsMaxThickness and IsMinThickness but are
    /// written through the FixWidth, MaxWidth and MinWidth bits.
    /// </summary>
    bool? _isFixThickness;
    /// <summary>
    /// True if a fixed thickness is set.
    /// </summary>
    public bool? IsFixThickness
    {
      get => _isFixThickness;
      set
      {
        if (value == _isFixThickness)
        {
          return;
        }

        _isFixThickness = value;
        OnPropertyChanged(nameof(IsFixThickness));
        if (_isFixThickness.HasValue)
        {
          // Can also run from ThicknessOption; the bit pushed is FixWidth.
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetBit(s.Fixity, FixityTypes.FixWidth, _isFixThickness.Value));
        }
      }
    }

    /// <summary>
    /// True if a maximum thickness is set.
    /// </summary>
    bool? _isMaxThickness;
    /// <summary>
    /// Can also run from ThicknessOption; writes the MaxWidth bit on each handle.
    /// </summary>
    public bool? IsMaxThickness
    {
      get => _isMaxThickness;
      set
      {
        if (value == _isMaxThickness)
        {
          return;
        }

        _isMaxThickness = value;
        OnPropertyChanged(nameof(IsMaxThickness));
        if (_isMaxThickness.HasValue)
        {
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetBit(s.Fixity, FixityTypes.MaxWidth, _isMaxThickness.Value));
        }
      }
    }

    bool? _isMinThickness;
    /// <summary>
    /// True if minimum thickness is set.
    /// </summary>
    public bool? IsMinThickness
    {
      get => _isMinThickness;
      set
      {
        if (value == _isMinThickness)
        {
          return;
        }

        _isMinThickness = value;
        OnPropertyChanged(nameof(IsMinThickness));
        if (_isMinThickness.HasValue)
        {
          // Writes the MinWidth bit; no option setter in this class changes this flag.
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetBit(s.Fixity, FixityTypes.MinWidth, _isMinThickness.Value));
        }
      }
    }

    /// <summary>
    /// Null when some handles fix their size and others do not.
    /// </summary>
    bool? _isFixSize;
    /// <summary>
    /// True if the material size is fixed.
    /// </summary>
    public bool? IsFixSize
    {
      get => _isFixSize;
      set
      {
        if (value == _isFixSize)
        {
          return;
        }

        _isFixSize = value;
        OnPropertyChanged(nameof(IsFixSize));
        if (_isFixSize.HasValue)
        {
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetBit(s.Fixity, FixityTypes.FixSize, _isFixSize.Value));
        }
      }
    }

    bool? _isFixCondition;
    /// <summary>
    /// True if material Condition is fixed.
    /// </summary>
    public bool? IsFixCondition
    {
      get => _isFixCondition;
      set
      {
        if (value == _isFixCondition)
        {
          return;
        }

        _isFixCondition = value;
        OnPropertyChanged(nameof(IsFixCondition));

        if (_isFixCondition.HasValue)
        {
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetBit(s.Fixity, FixityTypes.FixCondition, _isFixCondition.Value));
        }
      }
    }

    bool? _isFixTreatment;
    /// <summary>
    /// True if the treatment is fixed.
    /// </summary>
    public bool? IsFixTreatment
    {
      get => _isFixTreatment;
      set
      {
        if (value == _isFixTreatment)
        {
          return;
        }

        _isFixTreatment = value;
        OnPropertyChanged(nameof(IsFixTreatment));

        if (_isFixTreatment.HasValue)
        {
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetBit(s.Fixity, FixityTypes.FixTreatment, _isFixTreatment.Value));
        }
      }
    }

    /// <summary>
    /// This flag and IsFixEdgewise are separate bits; neither setter changes the other one or
    /// OrientationOption.
    /// </summary>
    bool? _isFixFlatwise;
    /// <summary>
    /// True if orientation is limited to flatwise.
    /// </summary>
    public bool? IsFixFlatwise
    {
      get => _isFixFlatwise;
      set
      {
        if (value == _isFixFlatwise)
        {
          return;
        }

        _isFixFlatwise = value;
        OnPropertyChanged(nameof(IsFixFlatwise));

        if (_isFixFlatwise.HasValue)
        {
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetBit(s.Fixity, FixityTypes.FixFlatwise, _isFixFlatwise.Value));
        }
      }
    }

    bool? _isFixEdgewise;
    /// <summary>
    /// True if the orientation is limited to edgewise.
    /// </summary>
    public bool? IsFixEdgewise
    {
      get => _isFixEdgewise;
      set
      {
        if (value == _isFixEdgewise)
        {
          return;
        }

        _isFixEdgewise = value;
        OnPropertyChanged(nameof(IsFixEdgewise));

        if (_isFixEdgewise.HasValue)
        {
          _memberLumberSettings.ForEach(s => s.Fixity = LormeNix.Materials.Common.Truss.Fixity.SetBit(s.Fixity, FixityTypes.FixEdgewise, _isFixEdgewise.Value));
        }
      }
    }

    /// <summary>
    /// Set only in the constructor; the setters in this class never recompute it.
    /// </summary>
    OrientationOptionsEnum? _orientationOption;
    /// <summary>
    /// The orientation option.
    /// </summary>
    public OrientationOptionsEnum? OrientationOption => _orientationOption;

    /// <summary>
    /// Constructor.
    /// </summary>
    public MemberLumberSettingItem(EntityTypeMemberOption entityTypeMemberOption, List<MemberLumberSettingHandle> settings)
    {
      // The list reference is stored, not copied, and every setter later writes through it. A null
      // list makes the LINQ Any calls below throw ArgumentNullException.
      _memberLumberSettings = settings;
      _entityTypeMemberOption = entityTypeMemberOption;
      _idConsiderList = Guid.Empty;
      _idApplicationCategory = Guid.Empty;
      _idDefaultMaterial = Guid.Empty;

      // Assigning the fields directly, not the properties, means no change notifications are
      // raised and nothing is written back to the handles while the summary is built.
      _isFlat = SetBool(settings.Any(s => s.IsFlatOrientation), settings.Any(s => !s.IsFlatOrientation));
      // Select is deferred, so SetFloat reads each handle's Fixity again on every pass it makes
      // over the sequence.
      _minDepth = SetFloat(settings.Select(s => s.Fixity.MinDepth));
      _minThickness = SetFloat(settings.Select(s => s.Fixity.MinThickness));
      _maxDepth = SetFloat(settings.Select(s => s.Fixity.MaxDepth));
      _maxThickness = SetFloat(settings.Select(s => s.Fixity.MaxThickness));

      // ThicknessOption and DepthOption are read from Fixity as they are, not rebuilt from the Fix
      // and Max flags read below.
      _thicknessOption = SetOption(settings.Select(s => s.Fixity.ThicknessOption));
      _depthOption = SetOption(settings.Select(s => s.Fixity.DepthOption));

      _isFixSpecies = SetBool(settings.Any(s => s.Fixity.IsFixSpecies), settings.Any(s => !s.Fixity.IsFixSpecies));
      _isFixGrade = SetBool(settings.Any(s => s.Fixity.IsFixGrade), settings.Any(s => !s.Fixity.IsFixGrade));
      _isFixDepth = SetBool(settings.Any(s => s.Fixity.IsFixDepth), settings.Any(s => !s.Fixity.IsFixDepth));
      _isMaxDepth = SetBool(settings.Any(s => s.Fixity.IsMaxDepth), settings.Any(s => !s.Fixity.IsMaxDepth));
      
      _isMinDepth = SetBool(settings.Any(s => s.Fixity.IsMinDepth), settings.Any(s => !s.Fixity.IsMinDepth));
      _isFixThickness = SetBool(settings.Any(s => s.Fixity.IsFixThickness), settings.Any(s => !s.Fixity.IsFixThickness));
      _isMaxThickness = SetBool(settings.Any(s => s.Fixity.IsMaxThickness), settings.Any(s => !s.Fixity.IsMaxThickness));
      _isMinThickness = SetBool(settings.Any(s => s.Fixity.IsMinThickness), settings.Any(s => !s.Fixity.IsMinThickness));

      _isFixSize = SetBool(settings.Any(s => s.Fixity.IsFixSize), settings.Any(s => !s.Fixity.IsFixSize));
      
      _isFixCondition = SetBool(settings.Any(s => s.Fixity.IsFixCondition), settings.Any(s => !s.Fixity.IsFixCondition));
      _isFixTreatment = SetBool(settings.Any(s => s.Fixity.IsFixTreatment), settings.Any(s => !s.Fixity.IsFixTreatment));

      _isFixFlatwise = SetBool(settings.Any(s => s.Fixity.IsFixFlatwise), settings.Any(s => !s.Fixity.IsFixFlatwise));
      _isFixEdgewise = SetBool(settings.Any(s => s.Fixity.IsFixEdgewise), settings.Any(s => !s.Fixity.IsFixEdgewise));

      _orientationOption = SetOrientation(settings.Select(s => s.Fixity.OrientationOption));
    }

    /// <summary>
    /// Folds two Any results into one nullable flag. For example, handles [true, false] give
    /// hasTrue and hasFalse both true, so null; [true, true] gives true; an empty list gives both
    /// false, so false.
    /// </summary>
    bool? SetBool(bool hasTrue, bool hasFalse)
    {
      if(hasTrue & hasFalse)
      {
        return null;
      }

      return hasTrue;
    }

    /// <summary>
    /// Returns the value every handle shares, null if any differ, or 0 for no values. For example,
    /// [2.5, 2.5] gives 2.5, [2.5, 3.5] gives null.
    /// </summary>
    float? SetFloat(IEnumerable<float> values)
    {
      if(!values.Any())
      {
        return 0.0f;
      }

      var vTest = values.First();
      // Exact float equality is used, so values that differ by any amount give null.
      if(values.All(v => v == vTest))
      {
        return vTest;
      }

      return null;
    }

    /// <summary>
    /// Same rule as SetFloat, but an empty sequence gives ThickDepthOptionsEnum.None in place of 0.
    /// </summary>
    ThickDepthOptionsEnum? SetOption(IEnumerable<ThickDepthOptionsEnum> values)
    {
      if (!values.Any())
      {
        return ThickDepthOptionsEnum.None;
      }

      var vTest = values.First();
      if (values.All(v => v == vTest))
      {
        return vTest;
      }

      return null;
    }

    /// <summary>
    /// Same rule again, with OrientationOptionsEnum.None for an empty sequence and null when the
    /// handles' orientation options differ.
    /// </summary>
    OrientationOptionsEnum? SetOrientation(IEnumerable<OrientationOptionsEnum> values)
    {
      if (!values.Any())
      {
        return OrientationOptionsEnum.None;
      }

      var vTest = values.First();
      if (values.All(v => v == vTest))
      {
        return vTest;
      }

      return null;
    }
  }
}
