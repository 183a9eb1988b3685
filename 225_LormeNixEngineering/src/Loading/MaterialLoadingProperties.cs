/*
 * Holds one material loading entry: a name, load, restraint spacing with its minimum and maximum,
 * stiffness, fixing method, restraint edge, spacing method, property type, wind permeability flag,
 * an ID, and default or user-defined flags. The float fields hold internal unit values, and
 * private string properties marked XmlElement format them into display units. Constructors either
 * reset everything through InitializeDefaultValues and then copy from another instance, or take
 * explicit values. The deserialization constructor turns entries stored under older names into the
 * current fields. Static helpers give the allowed fixing and spacing methods and the spacing
 * limits, and a nested builder sorts saved settings into named collections under one library.
 */
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.Loading.Display;
using LormeNix.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace LormeNix.Engineering.Loading
{
  [Serializable]
  [XmlRepresentable]
  public class MaterialLoadingProperties : PropertiesBase, ISerializable, ILibrarySettingsAccess, ISaveLibrarySettings, IMaterialLoadingProperties
  {
    /// <summary>
    /// True for user-created entries; DecoratedName adds the user-modified prefix only when this is
    /// set.
    /// </summary>
    private bool isUserDefined = false;
    private string name = string.Empty;
    private float load;
    private float restraintSpacing;
    private PropertyType propertyType;
    private float stiffness;
    private bool isDefault;
    private RestraintEdge restraintEdge;
    private FixingMethod fixingMethod;
    private SpacingMethod spacingMethod;
    private float minSpacing;
    private float maxSpacing;
    /// <summary>
    /// Each constructor that chains to this() replaces this empty value with a new guid in
    /// InitializeDefaultValues. Only the deserialization path can meet an empty guid here.
    /// </summary>
    private Guid guid = Guid.Empty;
    private bool windPermeability;

    /// <summary>
    /// The localized text is joined to the name with nothing in between, so any separator has to
    /// come from that text.
    /// </summary>
    public string DecorateName(string materialName)
    {
      string userModified = Strings.Text(BuildingCodeStrings.StringListMaterialLoadingUserModified);
      return userModified + materialName;
    }

    /// <summary>
    /// Default entries show their plain name, and user-defined entries get the localized prefix.
    /// </summary>
    public string DecoratedName
    {
      [XmlElement]
      get
      {
        if (this.isUserDefined)
          return DecorateName(this.name);
        else
          return name;
      }

    }

    public string Name
    {
      [XmlElement] get { return this.name; }
      set { this.name = value; }
    }

    public Guid ID
    {
      [XmlElement] get { return this.guid; }
    }

    public bool IsUserDefined
    {
      [XmlElement] get { return this.isUserDefined; }
    }

    /// <summary>
    /// Formats the internal load value in the "PressureExtra001" pressure display unit as a bare
    /// value. Code that needs the number reads LoadValue instead.
    /// </summary>
    private string Loading
    {
      [XmlElement]
      get
      {
        ExternalUnit<PressureMeasurementUnit> pressureUnit = ApplicationDisplaySettings.DisplayUnits.GetExternalUnit<PressureMeasurementUnit>("PressureExtra001");
        UnitFormatHint<PressureMeasurementUnit> hint = new UnitFormatHint<PressureMeasurementUnit>() { UnitDisplayFormat = DisplayFormat.Value };
        return UnitsAPI.ConvertToExternal(this.load, pressureUnit, hint);
      }
    }

    public float LoadValue
    {
      get { return this.load; }
      set { this.load = value; }
    }

    /// <summary>
    /// Formats restraintSpacing in the "Small" length display unit. MinimumSpacing and
    /// MaximumSpacing below follow the same pattern.
    /// </summary>
    private string Spacing
    {
      [XmlElement]
      get
      {
        ExternalUnit<LengthMeasurementUnit> lengthUnit = ApplicationDisplaySettings.DisplayUnits.GetExternalUnit<LengthMeasurementUnit>("Small");
        UnitFormatHint<LengthMeasurementUnit> hint = new UnitFormatHint<LengthMeasurementUnit>() { UnitDisplayFormat = DisplayFormat.Value };
        return UnitsAPI.ConvertToExternal(this.restraintSpacing, lengthUnit, hint);
      }
    }

    public float RestraintSpacing
    {
      get { return this.restraintSpacing; }
      set { this.restraintSpacing = value; }
    }

    /// <summary>
    /// Has no setter. It changes only through constructors, CopyProps, InitializeDefaultValues or
    /// deserialization.
    /// </summary>
    public PropertyType ML_PropertyType
    {
      [XmlElement]
      get { return this.propertyType; }
    }

    /// <summary>
    /// Formats stiffness in the "FlexuralRigidity" display unit as a bare value.
    /// </summary>
    private string FlexuralRigidity
    {
      [XmlElement]
      get
      {
        ExternalUnit<FlexuralRigidityMeasurementUnit> flexStiffnessUnit = ApplicationDisplaySettings.DisplayUnits.GetExternalUnit<FlexuralRigidityMeasurementUnit>("FlexuralRigidity");
        UnitFormatHint<FlexuralRigidityMeasurementUnit> hint = new UnitFormatHint<FlexuralRigidityMeasurementUnit>() { UnitDisplayFormat = DisplayFormat.Value };
        return UnitsAPI.ConvertToExternal(this.stiffness, flexStiffnessUnit, hint);
      }
    }

    public float Stiffness
    {
      get { return this.stiffness; }
      set { this.stiffness = value; }
    }

    /// <summary>
    /// ReadOnly and IsDefault read and write the same isDefault field. Since IsDefault has no
    /// setter, this setter is the public way to change that flag.
    /// </summary>
    public bool ReadOnly
    {
      get { return IsDefault; }
      set { this.isDefault = value; }
    }


    public bool IsDefault
    {
      get { return this.isDefault; }
    }

    public RestraintEdge ML_RestraintEdge
    {
      [XmlElement]
      get { return this.restraintEdge; }
      set { this.restraintEdge = value; }
    }

    public FixingMethod ML_FixingMethod
    {
      [XmlElement]
      get { return this.fixingMethod; }
      set { this.fixingMethod = value; }
    }

    public SpacingMethod ML_SpacingMethod
    {
      [XmlElement]
      get { return this.spacingMethod; }
      set { this.spacingMethod = value; }
    }

    private string MaximumSpacing
    {
      [XmlElement]
      get
      {
        ExternalUnit<LengthMeasurementUnit> lengthUnit = ApplicationDisplaySettings.DisplayUnits.GetExternalUnit<LengthMeasurementUnit>("Small");
        UnitFormatHint<LengthMeasurementUnit> hint = new UnitFormatHint<LengthMeasurementUnit>() { UnitDisplayFormat = DisplayFormat.Value };
        return UnitsAPI.ConvertToExternal(this.maxSpacing, lengthUnit, hint);
      }
    }

    public float MaxSpacing
    {
      get { return this.maxSpacing; }
      set { this.maxSpacing = value; }
    }

    private string MinimumSpacing
    {
      [XmlElement]
      get
      {
        ExternalUnit<LengthMeasurementUnit> lengthUnit = ApplicationDisplaySettings.DisplayUnits.GetExternalUnit<LengthMeasurementUnit>("Small");
        UnitFormatHint<LengthMeasurementUnit> hint = new UnitFormatHint<LengthMeasurementUnit>() { UnitDisplayFormat = DisplayFormat.Value };
        return UnitsAPI.ConvertToExternal(this.minSpacing, lengthUnit, hint);
      }
    }

    public float MinSpacing
    {
      get { return this.minSpacing; }
      set { this.minSpacing = value; }
    }

    public bool WindPermeability
    {
      get { return windPermeability; }
      set { windPermeability = value; }
    }

    #region IMaterialLoadingProperties Members

    /// <summary>
    /// The interface exposes raw internal floats. Its Loading returns the load number, unlike the
    /// private string Loading, which returns formatted text.
    /// </summary>
    float IMaterialLoadingProperties.Loading { get { return this.load; } }
    FixingMethod IMaterialLoadingProperties.FixingMethod { get { return this.fixingMethod; } }
    RestraintEdge IMaterialLoadingProperties.RestraintEdge { get { return this.restraintEdge; } }
    float IMaterialLoadingProperties.Stiffness { get { return this.stiffness; } }
    SpacingMethod IMaterialLoadingProperties.SpacingMethod { get { return this.spacingMethod; } }
    float IMaterialLoadingProperties.RestraintSpacing { get { return this.restraintSpacing; } }
    float IMaterialLoadingProperties.MinSpacing { get { return this.minSpacing; } }
    float IMaterialLoadingProperties.MaxSpacing { get { return this.maxSpacing; } }

    #endregion


    /// <summary>
    /// Gives every field its default, including a fresh guid.
    /// </summary>
    public MaterialLoadingProperties() : base()
    {
      InitializeDefaultValues();
    }

    /// <summary>
    /// this() assigns a new guid, which CopyProps then overwrites with the source's guid, so the
    /// copy shares the source's ID. A null source leaves the defaults and the new guid in place.
    /// </summary>
    public MaterialLoadingProperties(MaterialLoadingProperties props)
      : this()
    {
      CopyProps(props);
    }

    /// <summary>
    /// Produces a separate entry. The name is made unique against names, and the flags are set from
    /// userDefined: true gives isUserDefined true and isDefault false, and false gives the reverse.
    /// A new guid sets it apart from the source.
    /// </summary>
    public MaterialLoadingProperties(MaterialLoadingProperties props, bool userDefined, ArrayList names)
      : this()
    {
      CopyProps(props);
      this.name = DisplayPropertiesBase.CreateUniqueName(props.name, names);
      ReadOnly = !userDefined;
      isUserDefined = userDefined;
      isDefault = !userDefined;
      guid = Guid.NewGuid();
    }

    /// <summary>
    /// isUserDefined is always the inverse of _isDefault, and wind permeability starts off.
    /// </summary>
    public MaterialLoadingProperties(string _name, FixingMethod _fixingMethod, RestraintEdge _restraintEdge, float _loadValue,
      float _stiffness, SpacingMethod _spacingMethod, float _restraintSpacing, float _minSpacing,
      float _maxSpacing, bool _isDefault, PropertyType _propertyType) : this()
    {
      this.isDefault = _isDefault;
      this.name = _name;
      this.fixingMethod = _fixingMethod;
      this.restraintEdge = _restraintEdge;
      this.load = _loadValue;
      this.stiffness = _stiffness;
      this.spacingMethod = _spacingMethod;
      this.restraintSpacing = _restraintSpacing;
      this.minSpacing = _minSpacing;
      this.maxSpacing = _maxSpacing;
      this.propertyType = _propertyType;
      this.isUserDefined = !_isDefault;
      this.windPermeability = false;
    }

    /// <summary>
    /// Same as the constructor above, but the caller also supplies the wind permeability flag.
    /// </summary>
    public MaterialLoadingProperties(string _name, FixingMethod _fixingMethod, RestraintEdge _restraintEdge, float _loadValue,
      float _stiffness, SpacingMethod _spacingMethod, float _restraintSpacing, float _minSpacing,
      float _maxSpacing, bool _isDefault, PropertyType _propertyType, bool _windPermeability) : this()
    {
      this.isDefault = _isDefault;
      this.name = _name;
      this.fixingMethod = _fixingMethod;
      this.restraintEdge = _restraintEdge;
      this.load = _loadValue;
      this.stiffness = _stiffness;
      this.spacingMethod = _spacingMethod;
      this.restraintSpacing = _restraintSpacing;
      this.minSpacing = _minSpacing;
      this.maxSpacing = _maxSpacing;
      this.propertyType = _propertyType;
      this.isUserDefined = !_isDefault;
      this.windPermeability = _windPermeability;
    }

    /// <summary>
    /// Does not chain to this(). The field initializers leave an empty name, an empty guid and
    /// isUserDefined false until SetFields fills in the stored fields. The migration blocks below
    /// then run in order, and later blocks can overwrite earlier ones.
    /// </summary>
    private MaterialLoadingProperties(SerializationInfo info, StreamingContext context)
    {
      SerializationHelper.SetFields(this, info, context);

      // Runs before the readOnly migration, so it sees isDefault as SetFields left it.
      FixupInvalidName();

      // Applies only to data that has readOnly and no isDefault entry. Its value is moved into
      // isDefault.
      if (SerializationHelper.ContainsName(info, "readOnly") && !SerializationHelper.ContainsName(info, "isDefault"))
      {
        // ReadOnly changed to IsDefault
        bool tmpReadOnly = (bool)info.GetValue("readOnly", typeof(bool));
        this.isDefault = tmpReadOnly;
      }

      // When an older loadValue entry exists, load is rebuilt from it and the three spacings
      // already set by SetFields are scaled. Under the England configuration, loadValue 2000 gives
      // load 2.0 and a spacing of 0.6 becomes 600. Under other configurations, 144 gives 1.0 and a
      // spacing of 2 becomes 24.
      if (SerializationHelper.ContainsName(info, "loadValue"))
      {
        bool isUK = ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.England);
        float massForceConversion = isUK ? 0.001f : 1.0f / 144.0f;
        float inchesToMM = isUK ? 1000 : 12;
        this.load = massForceConversion * info.GetSingle("loadValue");
        this.restraintSpacing *= inchesToMM;
        this.minSpacing *= inchesToMM;
        this.maxSpacing *= inchesToMM;
      }

      // Maps the stored integer: 0 gives PanelPoints, 1 gives MidPanels, and any other value gives
      // AtBearings.
      if (SerializationHelper.ContainsName(info, "restraintLocation"))
      {
        int restraintLocation = (int)info.GetValue("restraintLocation", typeof(int));

        if (restraintLocation == 0)
        {
          // spacing by panel points
          this.spacingMethod = SpacingMethod.PanelPoints;
        }
        else if (restraintLocation == 1)
        {
          // spacing by mid panels
          this.spacingMethod = SpacingMethod.MidPanels;
        }
        else
        {
          this.spacingMethod = SpacingMethod.AtBearings;
        }
      }

      // Both 0 and 1 give Direct, and any other value gives SuspendedOrOverbattens.
      if (SerializationHelper.ContainsName(info, "restraintMethod"))
      {
        int restraintMethod = (int)info.GetValue("restraintMethod", typeof(int));

        if (restraintMethod == 0)
        {
          this.fixingMethod = FixingMethod.Direct;
        }
        else if (restraintMethod == 1)
        {
          this.fixingMethod = FixingMethod.Direct;
        }
        else
        {
          this.fixingMethod = FixingMethod.SuspendedOrOverbattens;
        }
      }

      // Runs after the restraintLocation block, so a stored 0 here replaces the spacing method set
      // there. Other values leave spacingMethod unchanged.
      if (SerializationHelper.ContainsName(info, "restraintMethodType"))
      {
        int restraintType = (int)info.GetValue("restraintMethodType", typeof(int));
        if (restraintType == 0)
        {
          // by spacing
          this.spacingMethod = SpacingMethod.Spacing;
        }
      }

      // A stored 0 gives Clad, and any other value gives UnClad.
      if (SerializationHelper.ContainsName(info, "battenEdge"))
      {
        if ((int)info.GetValue("battenEdge", typeof(int)) == 0)
        {
          this.restraintEdge = RestraintEdge.Clad;
        }
        else
        {
          this.restraintEdge = RestraintEdge.UnClad;
        }
      }

      // A non-empty stored guid is kept, so an entry's ID stays the same across saves and loads.
      if (guid == Guid.Empty)
      {
        // a guid has not yet been set (changed a loading set to user defined) so give it a new one.
        guid = Guid.NewGuid();
      }
    }

    /// <summary>
    /// Pairs with the private deserialization constructor. The ContainsName checks there look for
    /// entries named after this class's fields, such as isDefault.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // this will serialize all public and private fields
      SerializationHelper.GetFieldData(this, info, context);
    }

    /// <summary>
    /// Only default entries are changed, and every occurrence of "Concreate" in the name becomes
    /// "Concrete".
    /// </summary>
    private void FixupInvalidName()
    {
      if (this.isDefault)
      {
        if (this.name.Contains("Concreate"))
        {
          this.name = name.Replace("Concreate", "Concrete");
        }
      }
    }

    /// <summary>
    /// Does not reset isUserDefined or isModified. Each call issues a new guid, so calling it again
    /// changes the entry's ID.
    /// </summary>
    public override void InitializeDefaultValues()
    {
      this.name = string.Empty;
      this.load = 0.0f;
      this.restraintSpacing = 0.0f;
      this.minSpacing = 0.0f;
      this.maxSpacing = 0.0f;
      this.isDefault = false;
      this.propertyType = PropertyType.RoofLoading;
      this.fixingMethod = FixingMethod.None;
      this.restraintEdge = RestraintEdge.None;
      this.stiffness = 0.0f;
      this.spacingMethod = SpacingMethod.None;
      this.guid = Guid.NewGuid();
      this.windPermeability = false;
    }

    /// <summary>
    /// Any argument that is not a DisplayMaterialLoadingProperties is ignored. Otherwise every
    /// field of the wrapped properties, including guid and flags, is copied in.
    /// </summary>
    public override void Update(IDisplayPropertiesBase idp)
    {
      if (!(idp is DisplayMaterialLoadingProperties displayProperties))
      {
        return;
      }

      this.CopyProps(displayProperties.MaterialLoadingProps);
    }

    /// <summary>
    /// Limits are listed in millimetres and then converted to internal units. Ceiling with Battens
    /// gives 300 and 900 mm. Combinations not listed give 0 for both, including FloorLoading, and
    /// Roof or Soffit with SuspendedOrOverbattens or None.
    /// </summary>
    internal static void MinAndMax(FixingMethod f, PropertyType p, out float lo, out float hi)
    {
      lo = 0.0f;
      hi = 0.0f;
      switch (p)
      {
        case PropertyType.RoofLoading:
        case PropertyType.SoffitLoading:
          switch (f)
          {
            case FixingMethod.Battens:
              lo = 300.0f;
              hi = 1200.0f;
              break;
            case FixingMethod.Direct:
              lo = 150.0f;
              hi = 450.0f;
              break;
          }

          break;
        case PropertyType.CeilingLoading:
        case PropertyType.AtticCeilingLoading:
        case PropertyType.AtticWallLoading:
        case PropertyType.WallLoading:
        case PropertyType.GableLoading:
          switch (f)
          {
            case FixingMethod.Battens:
              lo = 300.0f;
              hi = 900.0f;
              break;
            case FixingMethod.Direct:
            case FixingMethod.SuspendedOrOverbattens:
              lo = 450.0f;
              hi = 2400.0f;
              break;
            case FixingMethod.None:
              lo = 450.0f;
              hi = 1800.0f;
              break;
          }

          break;
      }

      lo = UnitsAPI.ConvertToInternal(lo, LengthMeasurementUnit.Millimeter);
      hi = UnitsAPI.ConvertToInternal(hi, LengthMeasurementUnit.Millimeter);
    }

    /// <summary>
    /// Copies all fourteen stored fields, guid included. It does not copy isModified. A null source
    /// or the same instance does nothing.
    /// </summary>
    private void CopyProps(MaterialLoadingProperties props)
    {
      if (props == null) return;
      if (this == props) return;

      this.restraintEdge = props.restraintEdge;
      this.maxSpacing = props.maxSpacing;
      this.minSpacing = props.minSpacing;
      this.name = props.name;
      this.load = props.load;
      this.isDefault = props.isDefault;
      this.isUserDefined = props.isUserDefined;
      this.propertyType = props.propertyType;
      this.fixingMethod = props.fixingMethod;
      this.restraintSpacing = props.restraintSpacing;
      this.stiffness = props.stiffness;
      this.spacingMethod = props.spacingMethod;
      this.guid = props.guid;
      this.windPermeability = props.windPermeability;
    }

    /// <summary>
    /// Returns a new list on each call, in the order shown, with values boxed as Enum. Every
    /// declared PropertyType has a case, so only a value outside the enum gets an empty list.
    /// </summary>
    public static List<Enum> GetAllowedFixingMethodOptions(PropertyType propertyType)
    {
      List<Enum> allowedFixingMethods = new List<Enum>();

      switch (propertyType)
      {
        case PropertyType.SoffitLoading:
          allowedFixingMethods.Add(FixingMethod.Battens);
          allowedFixingMethods.Add(FixingMethod.Direct);
          allowedFixingMethods.Add(FixingMethod.None);
          break;
        case PropertyType.RoofLoading:
          allowedFixingMethods.Add(FixingMethod.Battens);
          allowedFixingMethods.Add(FixingMethod.Direct);
          break;
        case PropertyType.FloorLoading:
          allowedFixingMethods.Add(FixingMethod.Direct);
          break;
        case PropertyType.CeilingLoading:
        case PropertyType.AtticCeilingLoading:
          allowedFixingMethods.Add(FixingMethod.Battens);
          allowedFixingMethods.Add(FixingMethod.Direct);
          allowedFixingMethods.Add(FixingMethod.SuspendedOrOverbattens);
          allowedFixingMethods.Add(FixingMethod.None);
          break;
        case PropertyType.AtticWallLoading:
        case PropertyType.WallLoading:
        case PropertyType.GableLoading:
          allowedFixingMethods.Add(FixingMethod.Battens);
          allowedFixingMethods.Add(FixingMethod.Direct);
          allowedFixingMethods.Add(FixingMethod.SuspendedOrOverbattens);
          allowedFixingMethods.Add(FixingMethod.None);
          break;
      }

      return allowedFixingMethods;
    }

    /// <summary>
    /// Continuous is offered only for Direct, and AtBearings is never offered.
    /// SuspendedOrSubpurlins, like any unlisted value, gets an empty list.
    /// </summary>
    public static List<Enum> GetAllowedSpacingMethodOptions(FixingMethod fixingMethod)
    {
      List<Enum> allowedSpacingMethods = new List<Enum>();

      switch (fixingMethod)
      {
        case FixingMethod.Direct:
          allowedSpacingMethods.Add(SpacingMethod.Spacing);
          allowedSpacingMethods.Add(SpacingMethod.Continuous);
          allowedSpacingMethods.Add(SpacingMethod.None);
          break;
        case FixingMethod.Battens:
          allowedSpacingMethods.Add(SpacingMethod.Spacing);
          allowedSpacingMethods.Add(SpacingMethod.None);
          break;
        case FixingMethod.SuspendedOrOverbattens:
          allowedSpacingMethods.Add(SpacingMethod.MidPanels);
          allowedSpacingMethods.Add(SpacingMethod.PanelPoints);
          allowedSpacingMethods.Add(SpacingMethod.Spacing);
          break;
        case FixingMethod.None:
          allowedSpacingMethods.Add(SpacingMethod.MidPanels);
          allowedSpacingMethods.Add(SpacingMethod.PanelPoints);
          allowedSpacingMethods.Add(SpacingMethod.Spacing);
          allowedSpacingMethods.Add(SpacingMethod.None);
          break;
      }

      return allowedSpacingMethods;
    }

    /// <summary>
    /// Kept only as a compile-time error for old references. The deserialization code reads
    /// battenEdge as an int, where 0 means Clad.
    /// </summary>
    [Obsolete("Please use RestraintEdge instead", true)]
    public enum BattenEdge
    {
      [LocDisplayName(BuildingCodeStrings.MaterialLoadingRestraintMethodClad)]
      Clad,

      [LocDisplayName(BuildingCodeStrings.MaterialLoadingRestraintMethodUnclad)]
      UnClad
    }

    /// <summary>
    /// The obsolete members keep their places in the list, so None stays 5 and
    /// SuspendedOrOverbattens stays 6. Removing them would renumber those members and every member
    /// after them.
    /// </summary>
    public enum FixingMethod
    {
      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_FixingMethod_Battens)]
      Battens,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_FixingMethod_Direct)]
      Direct,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_FixingMethod_Suspended)]
      [Obsolete("Use SuspendedOrOverbattens instead", true)]
      Suspended,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_FixingMethod_ClippedBattens)]
      [Obsolete("Use SuspendedOrOverbattens instead", true)]
      ClippedBattens,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_FixingMethod_Continuous)]
      [Obsolete("Use Direct instead", true)]
      Continuous,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_FixingMethod_None)]
      None,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_FixingMethod_SuspendedOrOverbattens)]
      SuspendedOrOverbattens,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_FixingMethod_SuspendedOrSubpurlins)]
      SuspendedOrSubpurlins
    }

    public enum PropertyType
    {
      RoofLoading,
      CeilingLoading,
      SoffitLoading,
      FloorLoading,
      AtticCeilingLoading,
      AtticWallLoading,
      WallLoading,
      GableLoading
    }

    public enum RestraintEdge
    {
      [LocDisplayName(BuildingCodeStrings.MaterialLoadingRestraintMethodNone)]
      None,

      [LocDisplayName(BuildingCodeStrings.MaterialLoadingRestraintMethodClad)]
      Clad,

      [LocDisplayName(BuildingCodeStrings.MaterialLoadingRestraintMethodUnclad)]
      UnClad
    }

    /// <summary>
    /// Its member order matches the integer mapping in the deserialization constructor: 0, 1, and
    /// anything else.
    /// </summary>
    [Obsolete("Please use SpacingMethod instead", true)]
    public enum RestraintLocation
    {
      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_RestraintLocation_PanelPoints)]
      PanelPoints,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_RestraintLocation_MidPanels)]
      MidPanels,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_RestraintLocation_AtBearings)]
      AtBearings
    }

    /// <summary>
    /// Stored values of this type are read as integers: 0 and 1 map to Direct, and other values map
    /// to SuspendedOrOverbattens.
    /// </summary>
    [Obsolete("Please use FixingMethod instead", true)]
    public enum RestraintMethod
    {
      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_RestraintMethod_DirectWall)]
      DirectWall,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_RestraintMethod_DirectCeiling)]
      DirectCeiling,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_RestraintMethod_Overbatten)]
      Min_35x70_F5_Overbatten
    }

    /// <summary>
    /// The deserialization constructor acts only on the stored value 0, which is Spacing here.
    /// </summary>
    [Obsolete("Please use SpacingMethod instead", true)]
    public enum RestraintMethodType
    {
      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_RestraintMethodType_Spacing)]
      Spacing,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_RestraintMethodType_Other)]
      Other
    }

    public enum SpacingMethod
    {
      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_SpacingMethod_None)]
      None,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_SpacingMethod_Spacing)]
      Spacing,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_SpacingMethod_Continuous)]
      Continuous,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_SpacingMethod_MidPanel)]
      MidPanels,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_SpacingMethod_PanelPoint)]
      PanelPoints,

      [LocDisplayName(BuildingCodeStrings.LoadingMaterialProps_Enum_SpacingMethod_Bearings)]
      AtBearings
    }

    #region ILibrarySettingsAccess Members

    /// <summary>
    /// Returns a new display collection each time. It is not tied to this instance's values.
    /// </summary>
    public DisplayPropertiesBase GetDisplaySetting()
    {
      return new DisplayMaterialLoadingPropsCollection();
    }

    #endregion

    #region ISaveLibrarySettings Members

    /// <summary>
    /// The flag behind this is not copied by CopyProps and not reset by InitializeDefaultValues.
    /// </summary>
    public bool IsModified
    {
      get
      {
        return isModified;
      }
      set
      {
        isModified = value;
      }
    }

    bool isModified;

    /// <summary>
    /// Another name for Name: it reads and writes the same field.
    /// </summary>
    public string SettingName
    {
      get
      {
        return Name;
      }
      set
      {
        Name = value;
      }
    }

    #endregion

    #region ILibraryContainerBuilder Members

    /// <summary>
    /// Each call returns a new builder holding its own new library.
    /// </summary>
    public ILibrarySettingsPropertyBuilder GetContainerBuilder()
    {
      return new BattenMaterialsLoadingLibraryBuilder();
    }
    /// <summary>
    /// The builder indexes the collections already in a new library by name, recursing into nested
    /// libraries. AddSetting then places each setting into the collection named by its container
    /// descriptor and creates that collection the first time the name appears.
    /// </summary>
    private class BattenMaterialsLoadingLibraryBuilder : ILibrarySettingsPropertyBuilder
    {
      private BattenMaterialsLoadingLibrary battenMaterialsLibrary;
      /// <summary>
      /// Keyed by collection Name. Dictionary.Add throws if indexing meets two collections with the
      /// same name.
      /// </summary>
      private Dictionary<string, MaterialLoadingPropsCollection> materialCollections = new Dictionary<string, MaterialLoadingPropsCollection>();

      internal BattenMaterialsLoadingLibraryBuilder()
      {
        battenMaterialsLibrary = new BattenMaterialsLoadingLibrary();
        AddPropertiesBaseToDictionary(battenMaterialsLibrary);
      }

      public void AddSetting(ISaveLibrarySettings setting, LibraryContainerDescriptor containerDescriptor)
      {
        // Only these five exact names are shortened, for example "Roof Material/Loading" becomes
        // "Roof". The descriptor passed in is changed in place.
        if (OldDefaultMaterialCollectionNames.Contains(containerDescriptor.Displayname))
        {
          containerDescriptor.Displayname = containerDescriptor.Displayname.Replace(" Material/Loading", "");
        }

        MaterialLoadingPropsCollection materialCollection = null;
        if (!materialCollections.TryGetValue(containerDescriptor.Displayname, out materialCollection))
        {
          materialCollection = new MaterialLoadingPropsCollection();
          materialCollection.Name = containerDescriptor.Displayname;
          materialCollections.Add(materialCollection.Name, materialCollection);
          battenMaterialsLibrary.Add(materialCollection);
        }
        materialCollection.Add(setting as PropertiesBase);
      }

      /// <summary>
      /// Builds a new list on each access.
      /// </summary>
      private List<string> OldDefaultMaterialCollectionNames
      {
        get
        {
          return new List<string>
          {
            "Attic Wall Material/Loading",
            "Ceiling Material/Loading",
            "Floor Material/Loading",
            "Roof Material/Loading",
            "Soffit Material/Loading"
          };
        }
      }

      /// <summary>
      /// Adds the floor materials only when FindCopy returns null for the localized floor materials
      /// name. This keeps repeated calls from adding them twice.
      /// </summary>
      public PropertiesBase GetTopLevelProperties()
      {
        if (battenMaterialsLibrary.FindCopy(Strings.Text(BuildingCodeStrings.MaterialLoadingFloorMaterials)) == null)
        {
          battenMaterialsLibrary.AddFloorMaterials();
        }
        return battenMaterialsLibrary;
      }

      public string Name
      {
        get
        {
          return Strings.Text(BuildingCodeStrings.Loads);
        }
      }

      public Type DisplayPropertyType
      {
        get { return typeof(DisplayBattenMaterialsLoadingLibrary); }
      }

      /// <summary>
      /// Nested libraries are searched recursively. Entries that are neither a library nor a
      /// collection are skipped.
      /// </summary>
      private void AddPropertiesBaseToDictionary(PropertiesBase propertiesBaseLibrary)
      {
        foreach (PropertiesBase pb in propertiesBaseLibrary)
        {
          if (pb is BattenMaterialsLoadingLibrary)
          {
            AddPropertiesBaseToDictionary(pb);
          }
          else if (pb is MaterialLoadingPropsCollection)
          {
            materialCollections.Add((pb as MaterialLoadingPropsCollection).Name, pb as MaterialLoadingPropsCollection);
          }
        }
      }

    }

    #endregion
  }
}
