using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Settings;

namespace LormeNix.Defaults
{
  /// <summary>
  /// This object saves the persisted properties of the current set of preferences for the General Settings Screen.
  /// </summary>
  [Serializable]
  public class GeneralPreferences : AlmedexGeneralPreferences, ISettingsPluginProperties
  {
    #region *** ISettingsPluginProperties ***

    public bool Unique
    {
      get { return unique; }
      set { unique = value; }
    }

    #endregion *** ISettingsPluginProperties ***

    private AnalysisType designMethodSelected; // The preferred analysis method for this set of preferences.
    private AnalogMethod analogMethod; // The preferred analog method for this set of preferences.
    private bool autoDoublePosi; // If the '(+) On Top Chord' specialized analog method should be used.
    private bool useModBendCapacityFactor; // Used a modified duration factor for adjusting the bending capacity in a member.
    private LateralRestraint restraintFlatTC; // The user defined lateral web restraints in the flat portion of a top chord.
    private LateralRestraint restraintTC; // The user defined lateral web restraints in the non-flat portion of a top chord.
    private LateralRestraint restraintBC; // The user defined lateral web restraints in the bottom chord.
    private LateralRestraint trussSheathing; // The lateral restraint properties based on the sheathing used on the truss.
    private bool cycleHeelSolutionBeforeChordSizes; // If the heel solution should be cycled for each web group before any chord sizes are lowered.
    private bool designForVibration; // Using TPI Method 5.3 for floor trusses.
    private int forintekTrussOverRide; // Used to set analysis to use a version of the Forintek mods lower than the SPR Code Truss Design Mods. 0 - Code Mods, 1 - QuickFix, 2 - Latest Mods.
    private bool ignoreFlatRoofPart9Factor; // Used to determine if member loads are increased by a factor supplied by the building code.
    private bool _excludeOverhangMoment; // Used to determine if the overhang moment on the top chord of a rafter is considered in the design.
    private bool checkHangerFastenerInterference; // If the program should check for fastener interference for the jobsite build of the trusses
    private PersistedPropertiesFlags _settingFlags;
    private string _settingName;
    private float _maxTopChordCSI; //Stores the max total CSI for the top chord panel joint alert
    private float _maxBottomChordCSI;//Stores the max total CSI for the bottom chord panel joint alert
    private float _maxWebCSI;//Stores the max total CSI for the web panel joint alert

    public bool ExcludeOverhangMoment
    {
      set { _excludeOverhangMoment = value; }
      get { return _excludeOverhangMoment; }
    }

    /// <summary>
    /// tracks user environment state thru (Model) serialization
    /// </summary>
    public PersistedPropertiesFlags SettingFlags
    {
      get { return _settingFlags; }
      set { _settingFlags = value; }
    }

    /// <summary>
    /// unique identifier for this setting
    /// </summary>
    public string SettingName
    {
      get { return _settingName; }
      set { _settingName = value; }
    }

    #region ** serialization interface members **

    private bool unique; // Customer desires: individual user settings
    private sbyte version; // version changes if new members/fields are added to this class
    private const sbyte currentVersion = 1;

    #endregion ** serialization interface members **

    #region ** accessors **

    /// <summary>
    /// If the program should check for fastener interference.
    /// </summary>
    public bool CheckHangerFastenerInterference
    {
      get { return checkHangerFastenerInterference; }
      set { checkHangerFastenerInterference = value; }
    }

    /// <summary>
    /// Preferred analysis method for this user.
    /// </summary>
    public AnalysisType DesignMethodSelected
    {
      get { return designMethodSelected; }
      set { designMethodSelected = value; }
    }

    /// <summary>
    /// Preferred analog method for this user.
    /// </summary>
    public AnalogMethod AnalogMethod
    {
      get { return analogMethod; }
      set { analogMethod = value; }
    }

    /// <summary>
    /// True only for the True, Multi3_60, Multi4_45 and Multi5_36 analog methods, so the default
    /// SinglePoint gives false.
    /// </summary>
    public bool UsingMultiPointAnalog
    {
      get
      {
        bool retVal = false;
        switch (AnalogMethod)
        {
          case AnalogMethod.True:
            retVal = true;
            break;

          case AnalogMethod.Multi3_60:
            retVal = true;
            break;

          case AnalogMethod.Multi4_45:
            retVal = true;
            break;

          case AnalogMethod.Multi5_36:
            retVal = true;
            break;
        }
        return retVal;
      }
    }

    /// <summary>
    /// True only for HankinsonAndSegment, Segment and Bound2; an analog method can be neither
    /// multi-point nor advanced.
    /// </summary>
    public bool UsingAdvancedAnalog
    {
      get
      {
        bool retVal = false;
        switch (AnalogMethod)
        {
          case AnalogMethod.HankinsonAndSegment:
            retVal = true;
            break;

          case AnalogMethod.Segment:
            retVal = true;
            break;

          case AnalogMethod.Bound2:
            retVal = true;
            break;
        }
        return retVal;
      }
    }

    /// <summary>
    /// If the '(+) On Top Chord' special analog method should be used.
    /// </summary>
    public bool AutoDoublePosi
    {
      get { return autoDoublePosi; }
      set { autoDoublePosi = value; }
    }

    /// <summary>
    /// Used to indicate when modified capacity factor should be used.
    /// </summary>
    public bool UseModBendCapacityFactor
    {
      get { return useModBendCapacityFactor; }
      set { useModBendCapacityFactor = value; }
    }

    /// <summary>
    /// The user defined lateral web restraints in the flat portion of a top chord.
    /// </summary>
    public LateralRestraint RestraintFlatTC
    {
      get { return restraintFlatTC; }
      set { restraintFlatTC = value; }
    }

    /// <summary>
    /// The user defined lateral web restraints in the non-flat portion of a top chord.
    /// </summary>
    public LateralRestraint RestraintTC
    {
      get { return restraintTC; }
      set { restraintTC = value; }
    }

    /// <summary>
    /// The user defined lateral web restrianst in the bottom chord.
    /// </summary>
    public LateralRestraint RestraintBC
    {
      get { return restraintBC; }
      set { restraintBC = value; }
    }

    public LateralRestraint TrussSheathing
    {
      get { return trussSheathing; }
      set { trussSheathing = value; }
    }

    /// <summary>
    /// If the heel should be cycled before lowering the chord one step.
    /// </summary>
    public bool CycleHeelSolutionBeforeChordSizes
    {
      get { return cycleHeelSolutionBeforeChordSizes; }
      set { cycleHeelSolutionBeforeChordSizes = value; }
    }

    public bool DesignForVibration
    {
      get { return designForVibration; }
      set { designForVibration = value; }
    }

    public int ForintekTrussOverRide
    {
      get { return forintekTrussOverRide; }
      set { forintekTrussOverRide = value; }
    }

    public bool IgnoreFlatRoofPart9Factor
    {
      get { return ignoreFlatRoofPart9Factor; }
      set { ignoreFlatRoofPart9Factor = value; }
    }

    private bool createTrussesAutomatically = true;

    /// <summary>
    /// The user defined flag used to determine if trusses are automatically analyzed or not once the parameters are changed.
    /// </summary>
    public bool CreateTrussesAutomatically
    {
      get
      {
        return createTrussesAutomatically;
      }
      set
      {
        createTrussesAutomatically = value;
      }
    }

    private bool enableAdvancedHeelEditing = true;

    public bool EnableAdvancedHeelEditing
    {
      get { return enableAdvancedHeelEditing; }
      set { enableAdvancedHeelEditing = value; }
    }

    public float MaxTopChordCSI
    {
      get { return _maxTopChordCSI; }
      set { _maxTopChordCSI = value; }
    }

    public float MaxBottomChordCSI
    {
      get { return _maxBottomChordCSI; }
      set { _maxBottomChordCSI = value; }
    }

    public float MaxWebCSI
    {
      get { return _maxWebCSI; }
      set { _maxWebCSI = value; }
    }

    #endregion ** accessors **

    // Constructs a set of default preferences.
    public GeneralPreferences()
    {
      Initialize();

      // Set after Initialize so a freshly built set always carries the current version.
      version = currentVersion;
    }

    public override void Initialize()
    {
      // Base defaults are set first so that the values below, including ContinuityCode, override
      // whatever the base Initialize assigns.
      base.Initialize();

      DesignMethodSelected = AnalysisType.Truss;
      AnalogMethod = AnalogMethod.SinglePoint;
      AutoDoublePosi = false;
      UseModBendCapacityFactor = false;
      RestraintFlatTC = new LateralRestraint();
      RestraintTC = new LateralRestraint();
      RestraintBC = new LateralRestraint();
      TrussSheathing = new LateralRestraint();

      CycleHeelSolutionBeforeChordSizes = false;
      DesignForVibration = false;
      ForintekTrussOverRide = 0;
      IgnoreFlatRoofPart9Factor = false;
      CheckHangerFastenerInterference = false;
      SettingFlags = PersistedPropertiesFlags.None;
      SettingName = String.Empty;
      CreateTrussesAutomatically = true;
      EnableAdvancedHeelEditing = true;
      // The default depends on the active application configuration when the object is
      // initialized, so two sets built under different configurations differ here.
      ExcludeOverhangMoment = ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NorthAmerica);
      ContinuityCode = 3;
      this.Unique = false;

      // A limit of 1.0 means a member is flagged only once its total CSI goes past full capacity.
      MaxTopChordCSI = 1.0f;
      MaxBottomChordCSI = 1.0f;
      MaxWebCSI = 1.0f;
    }

    /// <summary>
    /// Constructs a set of default preferences from serialized information.
    /// </summary>
    /// <param name="info">The containor that stores the current state of the serialized
    /// object.</param>
    /// <param name="context">The source and destination of the serialization.</param>
    public GeneralPreferences( SerializationInfo info, StreamingContext context )
      : base( info, context )
    {
      // After the base constructor has restored the fields, a stored version other than
      // currentVersion marks the set Unique and stamps it with currentVersion, so the next save
      // writes the current version.
      if ( version == currentVersion )
      {
      }
      else
      {
        Unique = true;
        version = currentVersion;
      }
    }

    public override object Clone()
    {
      // The base clone copies field references, so each LateralRestraint is cloned again here to
      // keep the copy from sharing restraint objects with this set; a null restraint stays null.
      GeneralPreferences retVal = (GeneralPreferences)base.Clone();

      // clone those items initialized in base.
      retVal.CreateTrussesAutomatically = this.CreateTrussesAutomatically;
      retVal.EnableAdvancedHeelEditing = this.EnableAdvancedHeelEditing;
      retVal.ExcludeOverhangMoment = this.ExcludeOverhangMoment;
      retVal.RestraintFlatTC = this.RestraintFlatTC == null ? null : (LateralRestraint)this.RestraintFlatTC.Clone();
      retVal.RestraintTC = this.RestraintTC == null ? null : (LateralRestraint)this.RestraintTC.Clone();
      retVal.RestraintBC = this.RestraintBC == null ? null : (LateralRestraint)this.RestraintBC.Clone();
      retVal.TrussSheathing = this.TrussSheathing == null ? null : (LateralRestraint)this.TrussSheathing.Clone();

      return retVal;
    }

    public override void Copy(AlmedexGeneralPreferences from)
    {
      // A null source or a copy onto itself leaves this set unchanged.
      if (from == null || (Object.ReferenceEquals(this, from)))
      {
        return;
      }

      // Base fields are copied even when the source is only a AlmedexGeneralPreferences; the fields
      // below are copied only when it is a GeneralPreferences.
      base.Copy(from);

      GeneralPreferences gp = from as GeneralPreferences;
      if (gp != null)
      {
        DesignMethodSelected = gp.DesignMethodSelected;
        AnalogMethod = gp.AnalogMethod;
        AutoDoublePosi = gp.AutoDoublePosi;
        UseModBendCapacityFactor = gp.UseModBendCapacityFactor;
        CycleHeelSolutionBeforeChordSizes = gp.CycleHeelSolutionBeforeChordSizes;
        DesignForVibration = gp.DesignForVibration;
        ForintekTrussOverRide = gp.ForintekTrussOverRide;
        IgnoreFlatRoofPart9Factor = gp.IgnoreFlatRoofPart9Factor;
        CheckHangerFastenerInterference = gp.CheckHangerFastenerInterference;
        CreateTrussesAutomatically = gp.CreateTrussesAutomatically;
        EnableAdvancedHeelEditing = gp.EnableAdvancedHeelEditing;
        ExcludeOverhangMoment = gp.ExcludeOverhangMoment;
        SettingFlags = gp.SettingFlags;
        SettingName = gp.SettingName;
        Unique = gp.Unique;

        MaxTopChordCSI = gp.MaxTopChordCSI;
        MaxBottomChordCSI = gp.MaxBottomChordCSI;
        MaxWebCSI = gp.MaxWebCSI;

        // code under old analog types is heavy dependent on non-null lateral restraint members        
        RestraintFlatTC = gp.RestraintFlatTC == null ? null : (this.RestraintFlatTC ?? new LateralRestraint());

        if (RestraintFlatTC != null)
        {
          RestraintFlatTC.Copy(gp.RestraintFlatTC);
        }

        RestraintTC = gp.RestraintTC == null ? null : (this.RestraintTC ?? new LateralRestraint());

        if (RestraintTC != null)
        {
          RestraintTC.Copy(gp.RestraintTC);
        }

        RestraintBC = gp.RestraintBC == null ? null : (this.RestraintBC ?? new LateralRestraint());

        if (RestraintBC != null)
        {
          RestraintBC.Copy(gp.RestraintBC);
        }

        TrussSheathing = gp.TrussSheathing == null ? null : (this.TrussSheathing ?? new LateralRestraint());
        if (TrussSheathing != null)
        {
          TrussSheathing.Copy(gp.TrussSheathing);
        }
      }
    }

    /// <summary>
    /// Saves and serializes the member variables of this class.
    /// </summary>
    /// <param name="info">The object that holds the serialized object
    /// data.</param>
    /// <param name="context">The contextual information about the source or
    /// destination.</param>
    [System.Security.Permissions.SecurityPermission( System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true )]
    protected override void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      // Fields are written by the shared helper, so a new field is saved without any change here.
      SerializationHelper.GetFieldData( this, info, context );
    }
  }
}
