/*
 * Editable handle for a user-defined T-shaped material, holding flange depth, web thickness,
 * manufactured width and depth, grade, treatment, mass per length and maximum length alongside the
 * base material fields. A handle is built with defaults from a key, from a provider's stored
 * UDMTShape, as a copy of another handle, or from explicit values, and each constructor then
 * registers the same getter and setter pairs in PropertyInformation. Property setters raise change
 * notifications only when the value differs. When the handle is new or altered, CommitShape writes
 * the current values through the category provider or the existing provider within a transaction;
 * RollbackShape restores stored or default values, and GetModel returns the stored model or builds
 * one from the current fields.
 */
namespace LormeNix.Materials.ModelAccess
{
  using System;
  using System.Collections.Generic;
  using Common;
  using Common.Sync;
  using Interface;
  using Model;

  public class UDMTShapeHandle :
    UserDefinedMaterialHandle<IUDMTShapeProvider>,
    IUserDefinedTShape
  {
    public static MaterialType Type
    {
      get
      {
        return MaterialType.TShapeUDM;
      }
    }

    public override MaterialType MaterialType
    {
      get
      {
        return Type;
      }
    }

    /// <summary>
    /// Design values and design usage are reported as absent for every T-shape handle.
    /// </summary>
    public override bool HasDesignValues
    {
      get
      {
        return false;
      }
    }
    public override bool HasDesignUsage
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Each setter below returns early on an equal value, so assigning the current value raises no
    /// property-changed event. Float properties compare with ==, so only an exactly equal value is
    /// skipped.
    /// </summary>
    public string Condition
    {
      get
      {
        return _condition;
      }
      set
      {
        if (value == _condition)
        {
          return;
        }
        _condition = value;
        OnPropertyChanged("Condition");
      }
    }

    public float FlangeDepth
    {
      get
      {
        return _flangeDepth;
      }
      set
      {
        if (value == _flangeDepth)
        {
          return;
        }
        _flangeDepth = value;
        OnPropertyChanged("FlangeDepth");
      }
    }

    public string Grade
    {
      get
      {
        return _grade;
      }
      set
      {
        if (value == _grade)
        {
          return;
        }
        _grade = value;
        OnPropertyChanged("Grade");
      }
    }

    public float ManufactureDepth
    {
      get
      {
        return _manufactureDepth;
      }
      set
      {
        if (value == _manufactureDepth)
        {
          return;
        }
        _manufactureDepth = value;
        OnPropertyChanged("ManufactureDepth");
      }
    }

    public float ManufactureWidth
    {
      get
      {
        return _manufactureWidth;
      }
      set
      {
        if (value == _manufactureWidth)
        {
          return;
        }
        _manufactureWidth = value;
        OnPropertyChanged("ManufactureWidth");
      }
    }

    public string Size
    {
      get
      {
        return _size;
      }
      set
      {
        if (value == _size)
        {
          return;
        }
        _size = value;
        OnPropertyChanged("Size");
      }
    }

    public string Treatment
    {
      get
      {
        return _treatment;
      }
      set
      {
        if (value == _treatment)
        {
          return;
        }
        _treatment = value;
        OnPropertyChanged("Treatment");
      }
    }

    public float WebThickness
    {
      get
      {
        return _webThickness;
      }
      set
      {
        if (value == _webThickness)
        {
          return;
        }
        _webThickness = value;
        OnPropertyChanged("WebThickness");
      }
    }

    public float MassPerLength
    {
      get
      {
        return _massPerLength;
      }
      set
      {
        if (value == _massPerLength)
        {
          return;
        }
        _massPerLength = value;
        OnPropertyChanged("MassPerLength");
      }
    }

    public float MaxLength
    {
      get
      {
        return _maxLength;
      }
      set
      {
        if (value == _maxLength)
        {
          return;
        }
        _maxLength = value;
        OnPropertyChanged("MaxLength");
      }
    }

    #region IHasDepth Members

    /// <summary>
    /// These explicit interface members map generic depth, width and nominal sizes onto the
    /// manufactured dimensions; no separate nominal values are stored.
    /// </summary>
    float IHasDepth.Depth
    {
      get
      {
        return _manufactureDepth;
      }
    }

    #endregion

    #region IHasWidth Members

    float IHasWidth.Width
    {
      get
      {
        return _manufactureWidth;
      }
    }

    #endregion

    #region IHasNominals Members

    float IHasNominals.NominalDepth
    {
      get
      {
        return _manufactureDepth;
      }
    }

    float IHasNominals.NominalWidth
    {
      get
      {
        return _manufactureWidth;
      }
    }

    #endregion

    /// <summary>
    /// New handle with zero and empty defaults; the base constructor receives the key and this
    /// material type.
    /// </summary>
    public UDMTShapeHandle(MaterialKey key)
      : base(key, Type)
    {
      _flangeDepth = 0;
      _grade = string.Empty;
      _manufactureDepth = 0;
      _manufactureWidth = 0;
      _treatment = string.Empty;
      _webThickness = 0;
      _massPerLength = 0;
      _maxLength = 0;
      DefinePropertyInfo();
    }

    /// <summary>
    /// Loads field values straight from the provider's stored UDMTShape, bypassing the setters, so
    /// no change notifications fire during construction.
    /// </summary>
    internal UDMTShapeHandle(IUDMTShapeProvider materialProvider)
      : base(materialProvider)
    {
      UDMTShape udmtShape = materialProvider.UDMTShape;
      _flangeDepth = udmtShape.FlangeDepth;
      _grade = udmtShape.Grade;
      _manufactureDepth = udmtShape.ManufactureDepth;
      _manufactureWidth = udmtShape.ManufactureWidth;
      _treatment = udmtShape.Treatment;
      _webThickness = udmtShape.WebThickness;
      _massPerLength = udmtShape.MassPerLength;
      _maxLength = udmtShape.MaxLength;
      DefinePropertyInfo();
    }

    /// <summary>
    /// Deep copy constructor.
    /// </summary>
    public UDMTShapeHandle(UDMTShapeHandle material)
      : base(material)
    {
      // Copies the fields directly, so the copy starts with the same values without raising
      // notifications; the base copy constructor handles the shared material fields.
      _flangeDepth = material._flangeDepth;
      _grade = material._grade;
      _manufactureDepth = material._manufactureDepth;
      _manufactureWidth = material._manufactureWidth;
      _treatment = material._treatment;
      _webThickness = material._webThickness;
      _massPerLength = material._massPerLength;
      _maxLength = material.MaxLength;
      DefinePropertyInfo();
    }

    /// <summary>
    /// Deep copy constructor assigning a new name.
    /// </summary>
    public UDMTShapeHandle(string name, UDMTShapeHandle material)
      : base(name, material)
    {
      // Same field copy as the plain copy constructor; only the base call differs, taking the new
      // name.
      _flangeDepth = material._flangeDepth;
      _grade = material._grade;
      _manufactureDepth = material._manufactureDepth;
      _manufactureWidth = material._manufactureWidth;
      _treatment = material._treatment;
      _webThickness = material._webThickness;
      _massPerLength = material._massPerLength;
      _maxLength = material.MaxLength;
      DefinePropertyInfo();
    }

    public UDMTShapeHandle(MaterialKey key, string name, string description, ApplicationGroup appCatGroup, bool isObsolete, IEnumerable<PropertyValueHandle> properties,
      float flangeDepth, string grade, float manufactureDepth, float manufactureWidth, string treatment, float webThickness, float massPerLength, float maxLength)
      : base(key, name, description, appCatGroup, isObsolete, properties)
    {
      // Values are stored as given; grade and treatment are not defaulted to empty here, so a null
      // stays null.
      _flangeDepth = flangeDepth;
      _grade = grade;
      _manufactureDepth = manufactureDepth;
      _manufactureWidth = manufactureWidth;
      _treatment = treatment;
      _webThickness = webThickness;
      _massPerLength = massPerLength;
      _maxLength = maxLength;
      DefinePropertyInfo();
    }

    /// <summary>
    /// Reverts all modified properties to their original loaded values.
    /// </summary>
    protected override void RollbackShape()
    {
      // A handle with a provider returns to the provider's stored model; one without a provider
      // has nothing stored and goes back to defaults.
      if (Provider != null)
      {
        Set(Provider.UDMTShape);
      }
      else
      {
        Initialize();
      }
    }

    /// <summary>
    /// Inserts or updates the shape when it is new or altered and registers the commit callback.
    /// </summary>
    protected override IUserDefinedMaterialProvider CommitShape(Transaction transaction, IUserDefinedMaterialCategoryProvider parentProviderBase, DataSyncInfo syncInfo)
    {
      IUDMTShapeProvider materialProvider;
      // Nothing is written when the handle is unchanged and already stored: the existing provider
      // is returned and no callback is added.
      if (Altered || Provider == null)
      {
        // parentProviderBase must be a T-shape category provider; any other type makes this cast
        // throw.
        IUDMTShapeCategoryProvider categoryProvider = (IUDMTShapeCategoryProvider)parentProviderBase;

        // The model is built from the current property values, so every unsaved edit is included,
        // and OriginalName supplies the name.
        UDMTShape material = new UDMTShape(
          Key,
          OriginalName,
          Description,
          ApplicationGroup,
          IsObsolete,
          FlangeDepth,
          Grade,
          ManufactureDepth,
          ManufactureWidth,
          Treatment,
          WebThickness,
          MassPerLength,
          MaxLength);

        // A handle with no provider is inserted under the category, and one with a provider is
        // updated. Either call returns the provider that is passed on and returned.
        materialProvider =
          Provider == null
            ? categoryProvider.InsertTShape(transaction.Provider, material)
            : Provider.Update(transaction.Provider, material);

        syncInfo.SetHasChanges();

        // Registers OnCommitComplete with the transaction, passing the provider returned above;
        // Provider itself is not changed in this method.
        transaction.AddCallback<IUDMTShapeProvider>(OnCommitComplete, materialProvider);
      }
      else
      {
        materialProvider = Provider;
      }

      return materialProvider;
    }

    public UDMTShape GetModel()
    {
      // With a provider this returns the stored model, not the handle's unsaved edits; without one
      // it builds a model from the current property values.
      return Provider != null ?
        (UDMTShape)((IMaterialProvider)Provider).Material :
        new UDMTShape(
          Key,
          OriginalName,
          Description,
          ApplicationGroup,
          IsObsolete,
          FlangeDepth,
          Grade,
          ManufactureDepth,
          ManufactureWidth,
          Treatment,
          WebThickness,
          MassPerLength,
          MaxLength);
    }

    public override UserDefinedMaterialHandle Copy()
    {
      return new UDMTShapeHandle(this);
    }

    public override UserDefinedMaterialHandle Copy(string name)
    {
      return new UDMTShapeHandle(name, this);
    }

    #region Impl

    /// <summary>
    /// InitializeMaterial resets the base fields first. The shape values are then reset through the
    /// property setters, so each one that changes raises its notification.
    /// </summary>
    private void Initialize()
    {
      InitializeMaterial();
      FlangeDepth = 0;
      Grade = string.Empty;
      ManufactureDepth = 0;
      ManufactureWidth = 0;
      Treatment = string.Empty;
      WebThickness = 0;
      MassPerLength = 0;
      MaxLength = 0;
    }

    /// <summary>
    /// Applies a stored model through the setters, base fields first via SetMaterial, so listeners
    /// see each value that changes.
    /// </summary>
    public void Set(UDMTShape material)
    {
      SetMaterial(material);
      FlangeDepth = material.FlangeDepth;
      Grade = material.Grade;
      ManufactureDepth = material.ManufactureDepth;
      ManufactureWidth = material.ManufactureWidth;
      Treatment = material.Treatment;
      WebThickness = material.WebThickness;
      MassPerLength = material.MassPerLength;
      MaxLength = material.MaxLength;
    }

    protected override void SetShape(UserDefinedMaterialHandle userMaterial)
    {
      // userMaterial must be a UDMTShapeHandle or this cast throws; values go through the setters,
      // so changes notify.
      UDMTShapeHandle snapMaterial = (UDMTShapeHandle)userMaterial;
      FlangeDepth = snapMaterial._flangeDepth;
      Grade = snapMaterial._grade;
      ManufactureDepth = snapMaterial._manufactureDepth;
      ManufactureWidth = snapMaterial._manufactureWidth;
      Treatment = snapMaterial._treatment;
      WebThickness = snapMaterial._webThickness;
      MassPerLength = snapMaterial.MassPerLength;
      MaxLength = snapMaterial.MaxLength;
    }

    /// <summary>
    /// Registers one accessor pair per editable property, keyed by its property type ID; the actual
    /// width and depth entries read and write ManufactureWidth and ManufactureDepth. Each
    /// constructor calls this once on the handle it has just built.
    /// </summary>
    private void DefinePropertyInfo()
    {
      PropertyInformation.Add(ActualWidthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
        PredefinedPropertyType.ActualWidthSmall,
        () => ManufactureWidth,
        v => { ManufactureWidth = v; }));
      PropertyInformation.Add(ActualDepthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
        PredefinedPropertyType.ActualDepthSmall,
        () => ManufactureDepth,
        v => { ManufactureDepth = v; }));
      PropertyInformation.Add(FlangeDepthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
        PredefinedPropertyType.FlangeDepthSmall,
        () => FlangeDepth,
        v => { FlangeDepth = v; }));
      PropertyInformation.Add(WebThicknessPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
        PredefinedPropertyType.WebThickness,
        () => WebThickness,
        v => { WebThickness = v; }));
      PropertyInformation.Add(GradePropertyType.Id, new PropertyInfo<string, PropertyPresentation.StringPresentation, PropertySetter.StringSetter>(
        PredefinedPropertyType.Grade,
        () => Grade,
        v => { Grade = v; }));
      // Treatment uses its own presentation and setter types rather than the plain string ones
      // used for Grade.
      PropertyInformation.Add(TreatmentPropertyType.Id, new PropertyInfo<string, PropertyPresentation.TreatmentPresentation, PropertySetter.TreatmentSetter>(
        PredefinedPropertyType.Treatment,
        () => Treatment,
        v => { Treatment = v; }));
      PropertyInformation.Add(MassPerLengthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
        PredefinedPropertyType.MassPerLength,
        () => MassPerLength,
        v => { MassPerLength = v; }));
      PropertyInformation.Add(MaxLengthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
        PredefinedPropertyType.MaxLength,
        () => MaxLength,
        v => { MaxLength = v; }));
    }

    /// <summary>
    /// dataHandle is not used; the consider-list item wraps this handle directly.
    /// </summary>
    public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
    {
      return new ConsiderMaterialItem(considerListId, this);
    }

    /// <summary>
    /// Consider-list view that reads each value from Material on every access, casting it back to
    /// this handle type; width and depth come from the manufactured dimensions.
    /// </summary>
    private class ConsiderMaterialItem : ConsiderMaterialHandle<UDMTShapeHandle>
    {
      public override float? ActualWidth
      {
        get
        {
          return ((UDMTShapeHandle)Material).ManufactureWidth;
        }
      }

      public override float? ActualDepth
      {
        get
        {
          return ((UDMTShapeHandle)Material).ManufactureDepth;
        }
      }

      public override string Grade
      {
        get
        {
          return ((UDMTShapeHandle)Material).Grade;
        }
      }

      public override string Condition
      {
        get
        {
          return ((UDMTShapeHandle)Material).Condition;
        }
      }

      public override string Treatment
      {
        get
        {
          return ((UDMTShapeHandle)Material).Treatment;
        }
      }

      public override float? MaxLength
      {
        get
        {
          return ((UDMTShapeHandle)Material).MaxLength;
        }
      }

      public ConsiderMaterialItem(Guid considerListId, UDMTShapeHandle materialHandle)
        : base(considerListId, materialHandle)
      {
      }
    }

    #endregion

    /// <summary>
    /// Condition and Size are backed here but set only through their properties; none of the
    /// constructors, Set, SetShape or Initialize assign them.
    /// </summary>
    private string _condition;
    private float _flangeDepth;
    private string _grade;
    private float _manufactureDepth;
    private float _manufactureWidth;
    private string _size;
    private string _treatment;
    private float _webThickness;
    private float _massPerLength;
    private float _maxLength;
  }
}
