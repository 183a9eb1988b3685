/*
 * Base for North American building code settings. The floor load properties store nothing here:
 * each reads or writes the matching member of the inherited LoadingStandardProperties, cast to
 * LoadingStandardPropertiesNA. The other settings are plain fields, which the copy constructor
 * carries over with new copies of the EOR, bearing plate and loading option objects. The
 * deserialize helpers move loading-option values from a SerializationInfo into the loading
 * standard properties. The two factory methods build deflection property objects whose defaults
 * come from this code as IBuildingCode and whose bounds come from the abstract InputRanges.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Engineering.BuildingCode.EOR;

namespace LormeNix.Engineering.BuildingCode;

[Serializable]
public abstract partial class BuildingCodePropertiesNA : BuildingCodeProperties, IBuildingCode, ISerializable, ISettingsPluginProperties, IPersistedProperties, ICloneable, ISolidDeflectionProvider
{
	/// <summary>
	/// Names one bound to look up in InputRanges. The nested display class uses it in InputLimit.
	/// </summary>
	private enum Limit
	{
		LLAbsMin = 0,
		LLAbsMax = 1,
		LLRatioMin = 2,
		LLRatioMax = 3,
		TLAbsMin = 4,
		TLAbsMax = 5,
		TLRatioMin = 6,
		TLRatioMax = 7,
		ADAbsMin = 8,
		ADAbsMax = 9,
		LLCantileverRatioMin = 10,
		LLCantileverRatioMax = 11,
		TLCantileverRatioMin = 12,
		TLCantileverRatioMax = 13
	}

	private string settingName;

	private PersistedPropertiesFlags settingsFlags;

	private int ceilingTypeFloor;

	private int ceilingTypeRoof;

	private OccupancyCategory occupancyCategory;

	/// <summary>
	/// Read only through LoadingOptions, whose getter runs a cleanup hook first.
	/// </summary>
	private EngineeringCountryLoadingOptions _loadingOptions;

	private bool _useWaneFactor;

	/// <summary>
	/// Starts true, while the other boolean settings here start false.
	/// </summary>
	private bool useLongSpanDesign = true;

	private AnalyticalDesignMethodEndChoice _analyticalDesignMethodEnd;

	private bool roofChangeLoadFactorForCompanionLiveLoad;

	private bool applySheathingLoad;

	private bool considerUnbalancedFloorLiveLoad;

	/// <summary>
	/// Can stay null, and the copy constructor handles that case.
	/// </summary>
	protected BearingPlateStressProperties bearingPlateStress;

	/// <summary>
	/// Each floor load property forwards to LoadingStandardProperties. The cast throws
	/// InvalidCastException if that object is not a LoadingStandardPropertiesNA, and the getter
	/// narrows the stored value to float.
	/// </summary>
	public override float FloorLiveLoad
	{
		get
		{
			return (float)((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).FloorTopChordLiveLoad;
		}
		set
		{
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).FloorTopChordLiveLoad = value;
		}
	}

	public override float FloorTopChordDeadLoad
	{
		get
		{
			return (float)((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).FloorTopChordDeadLoad;
		}
		set
		{
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).FloorTopChordDeadLoad = value;
		}
	}

	public override float FloorBottomChordDeadLoad
	{
		get
		{
			return (float)((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).FloorBottomChordDeadLoad;
		}
		set
		{
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).FloorBottomChordDeadLoad = value;
		}
	}

	public float FloorBottomChordLiveLoad
	{
		get
		{
			return (float)((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).FloorBottomChordLiveLoad;
		}
		set
		{
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).FloorBottomChordLiveLoad = value;
		}
	}

	public override float FloorMassDeadLoad
	{
		get
		{
			return (float)((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).FloorMassDeadLoad;
		}
		set
		{
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).FloorMassDeadLoad = value;
		}
	}

	/// <summary>
	/// Every read runs CleanUpLdfFactorsAfterDeserialize on the stored options, so an override of
	/// that hook runs many times and must give the same result when repeated. The setter stores the
	/// object as given, with no copy and no cleanup.
	/// </summary>
	public EngineeringCountryLoadingOptions LoadingOptions
	{
		get
		{
			CleanUpLdfFactorsAfterDeserialize(_loadingOptions);
			return _loadingOptions;
		}
		set
		{
			_loadingOptions = value;
		}
	}

	public int CeilingTypeFloor
	{
		get
		{
			return ceilingTypeFloor;
		}
		set
		{
			ceilingTypeFloor = value;
		}
	}

	public virtual int CeilingTypeRoof
	{
		get
		{
			return ceilingTypeRoof;
		}
		set
		{
			ceilingTypeRoof = value;
		}
	}

	public virtual OccupancyCategory OccupancyCategory
	{
		get
		{
			return occupancyCategory;
		}
		set
		{
			occupancyCategory = value;
		}
	}

	public bool UseWaneFactor
	{
		get
		{
			return _useWaneFactor;
		}
		set
		{
			_useWaneFactor = value;
		}
	}

	public AnalyticalDesignMethodEndChoice AnalyticalDesignMethodEnd
	{
		get
		{
			return _analyticalDesignMethodEnd;
		}
		set
		{
			_analyticalDesignMethodEnd = value;
		}
	}

	public bool RoofChangeLoadFactorForCompanionLiveLoad
	{
		get
		{
			return roofChangeLoadFactorForCompanionLiveLoad;
		}
		set
		{
			roofChangeLoadFactorForCompanionLiveLoad = value;
		}
	}

	public bool UseLongSpanDesign
	{
		get
		{
			return useLongSpanDesign;
		}
		set
		{
			useLongSpanDesign = value;
		}
	}

	public bool ApplySheathingLoad
	{
		get
		{
			return applySheathingLoad;
		}
		set
		{
			applySheathingLoad = value;
		}
	}

	public bool ConsiderUnbalancedFloorLiveLoad
	{
		get
		{
			return considerUnbalancedFloorLiveLoad;
		}
		set
		{
			considerUnbalancedFloorLiveLoad = value;
		}
	}

	/// <summary>
	/// Returns the stored object itself, which can be null.
	/// </summary>
	internal BearingPlateStressProperties BearingPlateStress => bearingPlateStress;

	public PersistedPropertiesFlags SettingFlags
	{
		get
		{
			return settingsFlags;
		}
		set
		{
			settingsFlags = value;
		}
	}

	public string SettingName
	{
		get
		{
			return settingName;
		}
		set
		{
			settingName = value;
		}
	}

	public abstract LormeNix.Defaults.BuildingCode BuildingCodeEng { get; }

	/// <summary>
	/// Supplies the min and max bounds that the deflection display properties attach to each value.
	/// </summary>
	public abstract BuildingCodeSettingRanges InputRanges { get; }

	public abstract DeflectionParameter[] FloorDeflectionParameters { get; set; }

	public abstract DeflectionParameter[] RoofDeflectionParameters { get; set; }

	public abstract DesignCode DesignCode { get; }

	public abstract LormeNix.EngineeringInterfaces.DesignStandard DesignStandard { get; }

	public abstract ITopChordReacLimit TopChordReacLimit { get; set; }

	/// <summary>
	/// Only this constructor creates a new loading options object.
	/// </summary>
	protected BuildingCodePropertiesNA()
	{
		_loadingOptions = new EngineeringCountryLoadingOptions();
	}

	/// <summary>
	/// Gives the EOR properties, the bearing plate stress and the loading options new objects
	/// rather than shared references.
	/// </summary>
	protected BuildingCodePropertiesNA(BuildingCodePropertiesNA source)
		: base(source)
	{
		ceilingTypeFloor = source.ceilingTypeFloor;
		ceilingTypeRoof = source.ceilingTypeRoof;
		occupancyCategory = source.occupancyCategory;
		roofChangeLoadFactorForCompanionLiveLoad = source.roofChangeLoadFactorForCompanionLiveLoad;
		useLongSpanDesign = source.useLongSpanDesign;
		applySheathingLoad = source.applySheathingLoad;
		considerUnbalancedFloorLiveLoad = source.considerUnbalancedFloorLiveLoad;
		considerSeismic = source.considerSeismic;
		eorProperties = new EORProperties(source.eorProperties);
		UseWaneFactor = source.UseWaneFactor;
		// A null bearing plate stress stays null in the copy.
		if (source.bearingPlateStress != null)
		{
			bearingPlateStress = new BearingPlateStressProperties(source.bearingPlateStress);
		}
		// Reading through the property runs the cleanup hook on the source before cloning. If the
		// source has no options, _loadingOptions stays null, because this constructor does not
		// chain to the parameterless one.
		if (source.LoadingOptions != null)
		{
			_loadingOptions = (EngineeringCountryLoadingOptions)source.LoadingOptions.Clone();
		}
	}

	public override void InitializeDefaultValues()
	{
		base.InitializeDefaultValues();
	}

	public override void CleanUpAfterJobLoad(out bool dataUpdated, out bool jobInvalidationRequired)
	{
		base.CleanUpAfterJobLoad(out dataUpdated, out jobInvalidationRequired);
	}

	/// <summary>
	/// Empty here. An override receives the previous settings object.
	/// </summary>
	public virtual void AdjustValuesFromCodeChange(BuildingCodePropertiesNA oldProperties)
	{
	}

	/// <summary>
	/// The key safeLoadsFollowBldgCode marks the whole office moving load group, and the twelve
	/// values are read only when it is present. SerializationInfo.GetValue throws
	/// SerializationException if any other key of the group is missing. A null info does nothing.
	/// </summary>
	protected virtual void DeserializeOfficeMovingLoads(SerializationInfo serializationInfoLoadingOptions)
	{
		if (serializationInfoLoadingOptions == null)
		{
			return;
		}
		if (SerializationHelper.ContainsName(serializationInfoLoadingOptions, "safeLoadsFollowBldgCode"))
		{
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).OfficeMovingLoadLCTemplateAttic = (string)serializationInfoLoadingOptions.GetValue("safeLCTemplateAttic", typeof(string));
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).OfficeMovingLoadLCTemplateFloor = (string)serializationInfoLoadingOptions.GetValue("safeLCTemplateFloor", typeof(string));
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).OfficeMovingLoadLength = (double)serializationInfoLoadingOptions.GetValue("safeLength", typeof(double));
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).OfficeMovingLoad = (double)serializationInfoLoadingOptions.GetValue("safeLoad", typeof(double));
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).ConsiderOfficeMovingLoad = (bool)serializationInfoLoadingOptions.GetValue("safeLoads", typeof(bool));
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).OfficeMovingLoadFollowsBuildingCode = (bool)serializationInfoLoadingOptions.GetValue("safeLoadsFollowBldgCode", typeof(bool));
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).IsOfficeMovingLoadMidPnl = (bool)serializationInfoLoadingOptions.GetValue("safeMidPnl", typeof(bool));
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).IsOfficeMovingLoadAtPanelPoints = (bool)serializationInfoLoadingOptions.GetValue("safeNode", typeof(bool));
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).ShouldPerformOfficeMovingLoadShearCheck = (bool)serializationInfoLoadingOptions.GetValue("safeShearCheck", typeof(bool));
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).OfficeMovingLoadShearCheckDist = (double)serializationInfoLoadingOptions.GetValue("safeShearCheckDist", typeof(double));
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).IsOfficeMovingLoadUniform = (bool)serializationInfoLoadingOptions.GetValue("safeUniform", typeof(bool));
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).OfficeMovingLoadWidth = (double)serializationInfoLoadingOptions.GetValue("safeWidth", typeof(double));
		}
	}

	/// <summary>
	/// Each of the first two keys is optional and is copied only when present. The office moving
	/// load group is handled last, by the overridable DeserializeOfficeMovingLoads. For example, an
	/// info that holds only windTrussDistFromRoofEnd sets WindTrussDistFromRoofEnd and leaves
	/// AllowGSLFactorLC1Edit unchanged.
	/// </summary>
	protected virtual void DeserializeLoadingOptionFields(SerializationInfo serializationInfoLoadingOptions)
	{
		if (serializationInfoLoadingOptions == null)
		{
			return;
		}
		if (SerializationHelper.ContainsName(serializationInfoLoadingOptions, "inputCbIsFinalCb"))
		{
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).AllowGSLFactorLC1Edit = (bool)serializationInfoLoadingOptions.GetValue("inputCbIsFinalCb", typeof(bool));
		}
		if (SerializationHelper.ContainsName(serializationInfoLoadingOptions, "windTrussDistFromRoofEnd"))
		{
			((LoadingStandardPropertiesNA)(object)base.LoadingStandardProperties).WindTrussDistFromRoofEnd = (double)serializationInfoLoadingOptions.GetValue("windTrussDistFromRoofEnd", typeof(double));
		}
		DeserializeOfficeMovingLoads(serializationInfoLoadingOptions);
	}

	/// <summary>
	/// No-op in this class. An override receives the current options each time LoadingOptions is
	/// read.
	/// </summary>
	protected virtual void CleanUpLdfFactorsAfterDeserialize(EngineeringCountryLoadingOptions loadingOptions)
	{
	}

	/// <summary>
	/// Returns the inherited Name.
	/// </summary>
	public override string ToString()
	{
		return Name;
	}

	/// <summary>
	/// Passes this object as the provider, so the display bounds come from this code's InputRanges.
	/// props must come from CreateSolidDeflectionProperties, because the display class casts it to
	/// the private concrete type.
	/// </summary>
	public ISolidDeflectionDisplayProperties CreateDisplaySolidDeflectionProperties(SolidForDeflection s, ISolidDeflectionProperties props)
	{
		return new DisplaySolidDeflectionProperties(s, props, this);
	}

	/// <summary>
	/// Starts the limits from this code's defaults for the given solid, with the user-altered flag
	/// cleared.
	/// </summary>
	public ISolidDeflectionProperties CreateSolidDeflectionProperties(SolidForDeflection s)
	{
		return new SolidDeflectionProperties(s, this);
	}
}
