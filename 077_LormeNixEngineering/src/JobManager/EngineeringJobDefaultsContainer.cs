/*
 * Gathers the many per-job settings blocks, most of them in roof and floor pairs, into one object
 * and serves them through the explicit IJobDefaultsContainer properties. The constructor reads
 * each block's EntityData from the settings container, builds the building code settings through
 * BuildingCodeSettingsMapUtil with fixed loading overrides, applies the IBC20022 chord end fixity
 * rule and then clears Unique flags. After that, UpdateJobSettings swaps in the matching block
 * each time one display's properties are edited, and the getters return whatever is stored at that
 * moment. The static FixityModel.ExcludeFixAllPitchBreaks flag is also set here, so its value is
 * shared beyond this object.
 */
using LormeNix.Defaults;
using DispProps = LormeNix.Engineering.DisplayProperties;
using ModeledTruss = LormeNix.ModeledTruss;
using Truss = LormeNix.Truss;
using JobManSettings = LormeNix.JobManSettings;
using ConnDesign = LormeNix.ConnectionDesign.Objects;
using LormeNix.Engineering.BuildingCode.Display;
using BuildingCode = LormeNix.Engineering.BuildingCode;
using LormeNix.Settings;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Geometry.Utilities;

namespace LormeNix.Engineering.JobManager
{
	/// <summary>
	/// This class is specific to the Engineering version of the JobMan
	/// It maps all of the individual settings blocks into a singular structure
	/// that the job manager can deal with
	/// </summary>
	internal class EngineeringJobDefaultsContainer : JobManSettings.IJobDefaultsContainer
	{
		/// <summary>
		/// Each settings block is held as last supplied by the constructor or by UpdateJobSettings;
		/// the getters further down do nothing but return these fields.
		/// </summary>
		private Basics _basicsDetailFloor;
		private Basics _basicsDetailRoof;
		private Basics _basicsShapeFloor;
		private Basics _basicsShapeRoof;
		private BearingOptions _bearingOptionsFloor;
		private BearingOptions _bearingOptionsRoof;
		private BracingOptions _bracingOptionsFloor;
		private BracingOptions _bracingOptionsRoof;
		/// <summary>
		/// Built by BuildingCodeSettingsMapUtil rather than read from EntityData; it is replaced on
		/// a building code change and edited in place on a design preference change.
		/// </summary>
		private IBCBuildingCodeSettings _buildingCode;
		private FastenerSettings _fastenerOptionsFloor;
		private FastenerSettings _fastenerOptionsRoof;
		/// <summary>
		/// Under IBC20022 its chord end fixity is moved from pin to fix when loaded and when the
		/// building code changes.
		/// </summary>
		private FixityModel _fixityModel;
		private JobManSettings.FloorDefinitions _floorDefs;
		private PlatingOptions _floorPlatingSettings;
		private GeneralPreferences _generalPreferencesFloor;
		private GeneralPreferences _generalPreferencesRoof;
		private GeneralSettings _generalSettings;
		private GussetRepairOptions _gussetRepairOptionsFloor;
		private GussetRepairOptions _gussetRepairOptionsRoof;
		private RepairOptions _repairOptionsFloor;
		private RepairOptions _repairOptionsRoof;
		private HeelOptions _heelOptions;
		private LormeNix.Information.MasterVariantSettings _mVSettings;
		private LormeNix.Information.NotesList _notes;
		private PlatingOptions _roofPlatingSettings;
		private SpecialQuantities _specialQuantities;
		private StructuralAssemblyInfo _structuralAssemblyInfo;
		/// <summary>
		/// Only JobDescription and JobNumber are ever written into this field, copied from the
		/// display's basic job information.
		/// </summary>
		private DispProps.BasicJobInformation _basicJobInformation;
		private Truss.DropTopSettings _dropTopChordSettings;
		private TurboWeb _turboWebSettings;
		private ProfessionalOptions _professionalOptionsRoof;
		private ProfessionalOptions _professionalOptionsFloor;
		/// <summary>
		/// Holds null when the display's option object is not a ConnectionOptions; the connection
		/// getters at the end of the class then return default options.
		/// </summary>
		private ConnDesign.ConnectionOptions _trussToTrussConnectionOptions;
		private ConnDesign.ConnectionOptions _trussToWallConnectionOptions;
		private LevelMaterialSetting _materialOptions;

		/// <summary>
		/// The settings container must hold every display type read below. Order matters in two
		/// places: _buildingCode has to exist before the fixity rule reads its DesignCode, and
		/// ClearUniqueFlags runs last because it touches fields set throughout the constructor. The
		/// facility argument is used only for the material options.
		/// </summary>
		public EngineeringJobDefaultsContainer(ISettingsContainer<ICommonJobSettings> jobsSettingsContainer, IOrganization facility)
		{
			// Loads
			_basicsDetailFloor = jobsSettingsContainer.GetSettings<DispProps.DisplayBasicsDetailFloor>().EntityData;
			_basicsDetailRoof = jobsSettingsContainer.GetSettings<DispProps.DisplayBasicsDetailRoof>().EntityData;
			_basicsShapeFloor = jobsSettingsContainer.GetSettings<DispProps.DisplayBasicsShapeFloor>().EntityData;
			_basicsShapeRoof = jobsSettingsContainer.GetSettings<DispProps.DisplayBasicsShapeRoof>().EntityData;
			_bearingOptionsFloor = jobsSettingsContainer.GetSettings<DispProps.DisplayBearingOptionsFloor>().EntityData;
			_bearingOptionsRoof = jobsSettingsContainer.GetSettings<DispProps.DisplayBearingOptionsRoof>().EntityData;
			_bracingOptionsFloor = jobsSettingsContainer.GetSettings<DispProps.DisplayBracingOptionsFloor>().EntityData;
			_bracingOptionsRoof = jobsSettingsContainer.GetSettings<DispProps.DisplayBracingOptionsRoof>().EntityData;
			_professionalOptionsRoof = jobsSettingsContainer.GetSettings<DispProps.DisplayProfessionalOptionsRoof>().EntityData;
			_professionalOptionsFloor = jobsSettingsContainer.GetSettings<DispProps.DisplayProfessionalOptionsFloor>().EntityData;

			// The building code display exposes its data through GetBaseProperties. The result has
			// to be a BuildingCodeJobSettings, because the `as` cast gives null otherwise and the
			// member access on the next statement then throws a NullReferenceException.
			var tempRadioButtonSettings = ((jobsSettingsContainer.GetSettings<DisplayBuildingCodeJobSettings>().GetBaseProperties())) as BuildingCode.BuildingCodeJobSettings;
			var designPrefSettings = jobsSettingsContainer.GetSettings<BuildingCode.DisplayDesignPreferenceSettings>();
			// At construction the dead load projection flag and the load distribution method come
			// from the design preference display. A later building code change reuses the values
			// already stored in _buildingCode instead.
			_buildingCode = BuildingCodeSettingsMapUtil.MapBuildingCode(tempRadioButtonSettings.BuildingCode as BuildingCode.BuildingCodeProperties,
				designPrefSettings.ProjectDeadLoad,
				ConvertEnum(designPrefSettings.TrussLoadingDesignMethod));

			// These loading overrides are applied after mapping, so they replace whatever the
			// mapper produced. Drag loads are removed, and every seismic duration-of-load factor
			// is set to 1.33. They are applied at construction and again whenever a building code
			// change rebuilds the object through the mapper.
			_buildingCode.LoadingOptions.RemoveDragLoads = true;
			_buildingCode.LoadingOptions.SeismicDOL.WoodDry = 1.33;
			_buildingCode.LoadingOptions.SeismicDOL.WoodWet = 1.33;
			_buildingCode.LoadingOptions.SeismicDOL.Plate = 1.33;
			_buildingCode.LoadingOptions.SeismicDOL.Nail = 1.33;

			_fastenerOptionsFloor = jobsSettingsContainer.GetSettings<DispProps.DisplayFastenerSettingsFloor>().EntityData;
			_fastenerOptionsRoof = jobsSettingsContainer.GetSettings<DispProps.DisplayFastenerSettingsRoof>().EntityData;

			_fixityModel = jobsSettingsContainer.GetSettings<DispProps.DisplayFixityModel>().EntityData;
			// ExcludeFixAllPitchBreaks is static, so the value set here applies to every
			// FixityModel until another container is built or a building code update sets it
			// again. It is true only for IBC20022.
			FixityModel.ExcludeFixAllPitchBreaks = _buildingCode.DesignCode == DesignCode.IBC20022;
			// This rule is the same as the one in UpdateJobSettings. Under IBC20022 a pinned chord
			// end fixity is replaced with CEF_FIX_ALL_PITCH_BREAKS.
			if (_buildingCode.DesignCode == DesignCode.IBC20022 && _fixityModel.CefChordEndFixityForMatrix == ChordEndFixities.CEF_PIN_ALL_PITCH_BREAKS)
			{
				_fixityModel.CefChordEndFixityForMatrix = ChordEndFixities.CEF_FIX_ALL_PITCH_BREAKS;
			}

			_floorDefs = jobsSettingsContainer.GetSettings<DispProps.DisplayFloorDefaults>().EntityData;

			// The display object is kept, not just its EntityData, because the consider-list step
			// takes the organization from the display's facility accessor rather than from the
			// facility argument.
			var floorPlatingSettingsDisplay = jobsSettingsContainer.GetSettings<DispProps.DisplayPlatingOptionsFloor>();
			_floorPlatingSettings = floorPlatingSettingsDisplay.EntityData;
			// Changes the floor plating options in place before ClearUniqueFlags runs. The plating
			// branches of UpdateJobSettings store the new EntityData without this step.
			LormeNix.Utilities.Trusses.TrussUtils.SetPlateOptionSerializedConsiderListToFloor(_floorPlatingSettings, floorPlatingSettingsDisplay.FacilityAccessor.Organization);

			_generalPreferencesFloor = jobsSettingsContainer.GetSettings<DispProps.DisplayGeneralPreferencesFloor>().EntityData;
			_generalPreferencesRoof = jobsSettingsContainer.GetSettings<DispProps.DisplayGeneralPreferencesRoof>().EntityData;

			_generalSettings = jobsSettingsContainer.GetSettings<DispProps.DisplayGeneralSettings>().EntityData;

			_gussetRepairOptionsFloor = jobsSettingsContainer.GetSettings<DispProps.DisplayGussetRepairOptionsFloor>().EntityData;
			_gussetRepairOptionsRoof = jobsSettingsContainer.GetSettings<DispProps.DisplayGussetRepairOptionsRoof>().EntityData;

			_repairOptionsFloor = jobsSettingsContainer.GetSettings<DispProps.DisplayRepairOptionsFloor>().EntityData;
			_repairOptionsRoof = jobsSettingsContainer.GetSettings<DispProps.DisplayRepairOptionsRoof>().EntityData;

			_heelOptions = jobsSettingsContainer.GetSettings<DispProps.DisplayHeelOptions>().EntityData;

			_mVSettings = jobsSettingsContainer.GetSettings<DispProps.DisplayMasterVariantSettings>().EntityData;

			_notes = jobsSettingsContainer.GetSettings<DispProps.DisplayStandardNotes>().EntityData;

			var roofPlatingSettingsDisplay = jobsSettingsContainer.GetSettings<DispProps.DisplayPlatingOptionsRoof>();
			_roofPlatingSettings = roofPlatingSettingsDisplay.EntityData;
			LormeNix.Utilities.Trusses.TrussUtils.SetPlateOptionSerializedConsiderListToRoof(_roofPlatingSettings, roofPlatingSettingsDisplay.FacilityAccessor.Organization);

			_specialQuantities = jobsSettingsContainer.GetSettings<DispProps.DisplaySpecialQuantities>().EntityData;

			_structuralAssemblyInfo = jobsSettingsContainer.GetSettings<DispProps.DisplayStructuralAssemblyInfo>().EntityData;

			_turboWebSettings = jobsSettingsContainer.GetSettings<DispProps.DisplayTurbOWebDefaults>().EntityData;

			// Both connection option sets come from the same display type, which is fetched twice.
			// Either field is left null when the display returns a different implementation of the
			// option interface.
			_trussToTrussConnectionOptions = jobsSettingsContainer.GetSettings<ConnDesign.DisplayConnectionDesignSettings>().ITrussToTrussConnectionOptions as ConnDesign.ConnectionOptions;
			_trussToWallConnectionOptions = jobsSettingsContainer.GetSettings<ConnDesign.DisplayConnectionDesignSettings>().ITrussToWallConnectionOptions as ConnDesign.ConnectionOptions;

			// Only the job description and job number are copied out of this display; nothing else
			// from it is kept.
			var basic = jobsSettingsContainer.GetSettings<ModeledTruss.DisplayBasicJobInformation>() as ModeledTruss.DisplayBasicJobInformation;
			_basicJobInformation.JobDescription = basic.JobDescription;
			_basicJobInformation.JobNumber = basic.JobNumber;

			// The container is queried by the display interface and the result is cast to the data
			// interface that DropTopSettings is built from; if the cast fails, null is passed to
			// the DropTopSettings constructor.
			var dropTopInfo = jobsSettingsContainer.GetSettings<ModeledTruss.RakingTopChordData.IDisplayRakingTopChordData>() as ModeledTruss.RakingTopChordData.IRakingTopChordData;
			_dropTopChordSettings = new Truss.DropTopSettings(dropTopInfo);

			// Material options do not come from the settings container. They are filled from the
			// facility's default scheme lumber defaults, and UpdateJobSettings never replaces
			// them.
			_materialOptions = new LevelMaterialSetting();
			_materialOptions.LoadDefaultSchemeLumberDefaults(facility);

			// Runs after every field it touches has been assigned, including the mapped building
			// code object.
			ClearUniqueFlags();
		}


		/// <summary>
		/// Called on construction
		/// We need to make sure that some of the Unique flags don't retain state
		/// </summary>
		private void ClearUniqueFlags()
		{
			// Only the blocks listed here are reset. The basics, professional options, floor
			// definitions, general settings, heel options and notes blocks are not touched, and
			// each field listed must be non-null for its assignment to succeed.
			_bearingOptionsFloor.Unique = false;
			_bearingOptionsRoof.Unique = false;
			_bracingOptionsFloor.Unique = false;
			_bracingOptionsRoof.Unique = false;
			_buildingCode.Unique = false;
			_fastenerOptionsFloor.Unique = false;
			_fastenerOptionsRoof.Unique = false;
			_fixityModel.Unique = false;
			_floorPlatingSettings.Unique = false;
			_generalPreferencesFloor.Unique = false;
			_generalPreferencesRoof.Unique = false;
			_gussetRepairOptionsFloor.Unique = false;
			_gussetRepairOptionsRoof.Unique = false;
			_repairOptionsRoof.Unique = false;
			_repairOptionsFloor.Unique = false;
			_mVSettings.Unique = false;
			_roofPlatingSettings.Unique = false;
			_specialQuantities.Unique = false;
			_turboWebSettings.Unique = false;
			_structuralAssemblyInfo.Unique = false;
		}

		/// <summary>
		/// Whenever a display in Engineering is displayed, the results need to flap back into this
		/// for display and settings to match up
		/// </summary>
		/// <param name="properties">Display Properties updated in each settings edit</param>
		public void UpdateJobSettings(LormeNix.DisplayProperties.IDisplayProperties properties)
		{
			// Loads
			if (properties is DispProps.DisplayBasicsDetailFloor)
			{
				// The if/else chain applies at most one branch, chosen by the runtime type of
				// properties, and a type not tested here changes nothing. Apart from the building
				// code branch, no branch clears Unique on the block it stores.
				_basicsDetailFloor = ((DispProps.DisplayBasicsDetailFloor)properties).EntityData;
			}
			else if (properties is DispProps.DisplayBasicsDetailRoof)
			{
				_basicsDetailRoof = ((DispProps.DisplayBasicsDetailRoof)properties).EntityData;
			}
			else if (properties is DispProps.DisplayBasicsShapeFloor)
			{
				_basicsShapeFloor = ((DispProps.DisplayBasicsShapeFloor)properties).EntityData;
			}
			else if (properties is DispProps.DisplayBasicsShapeRoof)
			{
				_basicsShapeRoof = ((DispProps.DisplayBasicsShapeRoof)properties).EntityData;
			}
			else if (properties is DispProps.DisplayBearingOptionsFloor)
			{
				_bearingOptionsFloor = ((DispProps.DisplayBearingOptionsFloor)properties).EntityData;
			}
			else if (properties is DispProps.DisplayBearingOptionsRoof)
			{
				_bearingOptionsRoof = ((DispProps.DisplayBearingOptionsRoof)properties).EntityData;
			}
			else if (properties is DispProps.DisplayBracingOptionsFloor)
			{
				_bracingOptionsFloor = ((DispProps.DisplayBracingOptionsFloor)properties).EntityData;
			}
			else if (properties is DispProps.DisplayBracingOptionsRoof)
			{
				_bracingOptionsRoof = ((DispProps.DisplayBracingOptionsRoof)properties).EntityData;
			}
			else if (properties is DisplayBuildingCodeJobSettings)
			{
				// A code change runs the mapper again to produce the settings object. Projected
				// and LoadDistributionDesignMethod are read from the current object as arguments,
				// so earlier design preference edits carry over. For example, a ProjectDeadLoad
				// value set through the design preference display survives a switch of building
				// code.
				var tempRadioButtonSettings = ((DisplayBuildingCodeJobSettings)properties).GetBaseProperties() as BuildingCode.BuildingCodeJobSettings;
				_buildingCode = BuildingCodeSettingsMapUtil.MapBuildingCode(tempRadioButtonSettings.BuildingCode as BuildingCode.BuildingCodeProperties,
					_buildingCode.LoadingOptions.Projected,
					_buildingCode.LoadingOptions.LoadDistributionDesignMethod);
				// The constructor's loading overrides are set again on whatever object the mapper
				// returned. Unique is cleared here because that object has not passed through
				// ClearUniqueFlags.
				_buildingCode.LoadingOptions.RemoveDragLoads = true;
				_buildingCode.LoadingOptions.SeismicDOL.WoodDry = 1.33;
				_buildingCode.LoadingOptions.SeismicDOL.WoodWet = 1.33;
				_buildingCode.LoadingOptions.SeismicDOL.Plate = 1.33;
				_buildingCode.LoadingOptions.SeismicDOL.Nail = 1.33;
				_buildingCode.Unique = false;

				// Sets the static flag again for the new code, so switching away from IBC20022
				// returns it to false.
				FixityModel.ExcludeFixAllPitchBreaks = _buildingCode.DesignCode == DesignCode.IBC20022;
				// A pinned chord end fixity is not kept under this design code. It is moved to
				// CEF_FIX_ALL_PITCH_BREAKS on the current fixity model.
				if (_buildingCode.DesignCode == DesignCode.IBC20022 && _fixityModel.CefChordEndFixityForMatrix == ChordEndFixities.CEF_PIN_ALL_PITCH_BREAKS)
				{
					_fixityModel.CefChordEndFixityForMatrix = ChordEndFixities.CEF_FIX_ALL_PITCH_BREAKS;
				}
			}
			else if (properties is BuildingCode.DisplayDesignPreferenceSettings)
			{
				// Design preference edits are written into the existing building code object, and
				// it is not mapped again. TrussLoadingDesignMethod goes through ConvertEnum, so
				// any value other than Chord, MemberSize or Matrix is stored as Truss.
				_buildingCode.LoadingOptions.Projected = ((BuildingCode.DisplayDesignPreferenceSettings)properties).ProjectDeadLoad;
				_buildingCode.LoadingOptions.LoadDistributionDesignMethod = ConvertEnum(((BuildingCode.DisplayDesignPreferenceSettings)properties).TrussLoadingDesignMethod);
			}
			else if (properties is DispProps.DisplayFastenerSettingsFloor)
			{
				_fastenerOptionsFloor = ((DispProps.DisplayFastenerSettingsFloor)properties).EntityData;
			}
			else if (properties is DispProps.DisplayFastenerSettingsRoof)
			{
				_fastenerOptionsRoof = ((DispProps.DisplayFastenerSettingsRoof)properties).EntityData;
			}
			else if (properties is DispProps.DisplayFixityModel)
			{
				// The new fixity model is stored as given. The IBC20022 pin-to-fix rule runs only
				// in the constructor and in the building code branch.
				_fixityModel = ((DispProps.DisplayFixityModel)properties).EntityData;
			}
			else if (properties is DispProps.DisplayFloorDefaults)
			{
				_floorDefs = ((DispProps.DisplayFloorDefaults)properties).EntityData;
			}
			else if (properties is DispProps.DisplayPlatingOptionsFloor)
			{
				_floorPlatingSettings = ((DispProps.DisplayPlatingOptionsFloor)properties).EntityData;
			}
			else if (properties is DispProps.DisplayPlatingOptionsRoof)
			{
				_roofPlatingSettings = ((DispProps.DisplayPlatingOptionsRoof)properties).EntityData;
			}
			else if (properties is DispProps.DisplayGeneralPreferencesFloor)
			{
				_generalPreferencesFloor = ((DispProps.DisplayGeneralPreferencesFloor)properties).EntityData;
			}
			else if (properties is DispProps.DisplayGeneralPreferencesRoof)
			{
				_generalPreferencesRoof = ((DispProps.DisplayGeneralPreferencesRoof)properties).EntityData;
			}
			else if (properties is DispProps.DisplayGeneralSettings)
			{
				_generalSettings = ((DispProps.DisplayGeneralSettings)properties).EntityData;
			}
			else if (properties is DispProps.DisplayGussetRepairOptionsFloor)
			{
				_gussetRepairOptionsFloor = ((DispProps.DisplayGussetRepairOptionsFloor)properties).EntityData;
			}
			else if (properties is DispProps.DisplayGussetRepairOptionsRoof)
			{
				_gussetRepairOptionsRoof = ((DispProps.DisplayGussetRepairOptionsRoof)properties).EntityData;
			}
			else if (properties is DispProps.DisplayRepairOptionsFloor)
			{
				_repairOptionsFloor = ((DispProps.DisplayRepairOptionsFloor)properties).EntityData;
			}
			else if (properties is DispProps.DisplayRepairOptionsRoof)
			{
				_repairOptionsRoof = ((DispProps.DisplayRepairOptionsRoof)properties).EntityData;
			}
			else if (properties is DispProps.DisplayHeelOptions)
			{
				_heelOptions = ((DispProps.DisplayHeelOptions)properties).EntityData;
			}
			else if (properties is DispProps.DisplayMasterVariantSettings)
			{
				_mVSettings = ((DispProps.DisplayMasterVariantSettings)properties).EntityData;
			}
			else if (properties is DispProps.DisplayStandardNotes)
			{
				_notes = ((DispProps.DisplayStandardNotes)properties).EntityData;
			}
			else if (properties is DispProps.DisplaySpecialQuantities)
			{
				_specialQuantities = ((DispProps.DisplaySpecialQuantities)properties).EntityData;
			}
			else if (properties is DispProps.DisplayStructuralAssemblyInfo)
			{
				_structuralAssemblyInfo = ((DispProps.DisplayStructuralAssemblyInfo)properties).EntityData;
			}
			else if (properties is DispProps.DisplayTurbOWebDefaults)
			{
				_turboWebSettings = ((DispProps.DisplayTurbOWebDefaults)properties).EntityData;
			}
			else if (properties is DispProps.DisplayProfessionalOptionsRoof)
			{
				_professionalOptionsRoof = ((DispProps.DisplayProfessionalOptionsRoof)properties).EntityData;
			}
			else if (properties is DispProps.DisplayProfessionalOptionsFloor)
			{
				_professionalOptionsFloor = ((DispProps.DisplayProfessionalOptionsFloor)properties).EntityData;
			}
			else if (properties is ConnDesign.DisplayConnectionDesignSettings)
			{
				// Both option sets are refreshed together from the one display. Either field
				// becomes null if its value is not a ConnectionOptions.
				_trussToTrussConnectionOptions = ((ConnDesign.DisplayConnectionDesignSettings)properties).ITrussToTrussConnectionOptions as ConnDesign.ConnectionOptions;
				_trussToWallConnectionOptions = ((ConnDesign.DisplayConnectionDesignSettings)properties).ITrussToWallConnectionOptions as ConnDesign.ConnectionOptions;
			}
			else if (properties is ModeledTruss.DisplayBasicJobInformation)
			{
				// As in the constructor, only the description and number are taken over.
				var basicInfo = (ModeledTruss.DisplayBasicJobInformation)properties;
				_basicJobInformation.JobDescription = basicInfo.JobDescription;
				_basicJobInformation.JobNumber = basicInfo.JobNumber;
			}
			else if (properties is ModeledTruss.RakingTopChordData.IRakingTopChordData)
			{
				// This branch tests the data interface directly, so the properties object itself
				// is handed to DropTopSettings. Each update replaces the stored settings with a
				// newly built DropTopSettings.
				_dropTopChordSettings = new Truss.DropTopSettings(properties as ModeledTruss.RakingTopChordData.IRakingTopChordData);
			}
		}

		/// <summary>
		/// Chord, MemberSize and Matrix map one-to-one. Any other value, including values added to
		/// the display enum later, falls back to Truss.
		/// </summary>
		private LoadDistributionDesignMethodsEnum ConvertEnum(BuildingCode.DisplayDesignPreferenceSettings.TrussDesignMethodEnum method)
		{
			switch (method)
			{
				case BuildingCode.DisplayDesignPreferenceSettings.TrussDesignMethodEnum.Chord:
					return LoadDistributionDesignMethodsEnum.Chord;
				case BuildingCode.DisplayDesignPreferenceSettings.TrussDesignMethodEnum.MemberSize:
					return LoadDistributionDesignMethodsEnum.MemberSize;
				case BuildingCode.DisplayDesignPreferenceSettings.TrussDesignMethodEnum.Matrix:
					return LoadDistributionDesignMethodsEnum.Matrix;
			}
			return LoadDistributionDesignMethodsEnum.Truss;
		}

		#region Properties

		/// <summary>
		/// Each explicit interface getter returns the field as stored at the time of the call. A
		/// caller holding an earlier result does not see blocks that UpdateJobSettings has replaced
		/// since, so the property has to be read again after an update.
		/// </summary>
		Basics JobManSettings.IJobDefaultsContainer.BasicsDetailFloor
		{
			get { return _basicsDetailFloor; }
		}

		Basics JobManSettings.IJobDefaultsContainer.BasicsDetailRoof
		{
			get { return _basicsDetailRoof; }
		}

		Basics JobManSettings.IJobDefaultsContainer.BasicsShapeFloor
		{
			get { return _basicsShapeFloor; }
		}

		Basics JobManSettings.IJobDefaultsContainer.BasicsShapeRoof
		{
			get { return _basicsShapeRoof; }
		}

		BearingOptions JobManSettings.IJobDefaultsContainer.BearingOptionsFloor
		{
			get { return _bearingOptionsFloor; }
		}

		BearingOptions JobManSettings.IJobDefaultsContainer.BearingOptionsRoof
		{
			get { return _bearingOptionsRoof; }
		}

		Truss.DropTopSettings JobManSettings.IJobDefaultsContainer.DropTopChordSettings
		{
			get { return _dropTopChordSettings; }
		}

		ProfessionalOptions JobManSettings.IJobDefaultsContainer.ProfessionalOptionsFloor
		{
			get { return _professionalOptionsFloor; }
		}

		ProfessionalOptions JobManSettings.IJobDefaultsContainer.ProfessionalOptionsRoof
		{
			get { return _professionalOptionsRoof; }
		}

		BracingOptions JobManSettings.IJobDefaultsContainer.BracingOptionsFloor
		{
			get { return _bracingOptionsFloor; }
		}

		BracingOptions JobManSettings.IJobDefaultsContainer.BracingOptionsRoof
		{
			get { return _bracingOptionsRoof; }
		}

		/// <summary>
		/// Returns the mapped building code object with the loading overrides applied. It is a
		/// different object after each building code update.
		/// </summary>
		IBCBuildingCodeSettings JobManSettings.IJobDefaultsContainer.BuildingCodeSettings
		{
			get { return _buildingCode; }
		}

		FastenerSettings JobManSettings.IJobDefaultsContainer.FastenerOptionsFloor
		{
			get { return _fastenerOptionsFloor; }
		}

		FastenerSettings JobManSettings.IJobDefaultsContainer.FastenerOptionsRoof
		{
			get { return _fastenerOptionsRoof; }
		}

		FixityModel JobManSettings.IJobDefaultsContainer.FixityModel
		{
			get { return _fixityModel; }
		}

		JobManSettings.FloorDefinitions JobManSettings.IJobDefaultsContainer.FloorDefs
		{
			get { return _floorDefs; }
		}

		PlatingOptions JobManSettings.IJobDefaultsContainer.FloorPlatingSettings
		{
			get { return _floorPlatingSettings; }
		}

		GeneralPreferences JobManSettings.IJobDefaultsContainer.GeneralPreferencesFloor
		{
			get { return _generalPreferencesFloor; }
		}

		GeneralPreferences JobManSettings.IJobDefaultsContainer.GeneralPreferencesRoof
		{
			get { return _generalPreferencesRoof; }
		}

		GeneralSettings JobManSettings.IJobDefaultsContainer.GeneralSettings
		{
			get { return _generalSettings; }
		}

		GussetRepairOptions JobManSettings.IJobDefaultsContainer.GussetRepairOptionsFloor
		{
			get { return _gussetRepairOptionsFloor; }
		}

		GussetRepairOptions JobManSettings.IJobDefaultsContainer.GussetRepairOptionsRoof
		{
			get { return _gussetRepairOptionsRoof; }
		}

		RepairOptions JobManSettings.IJobDefaultsContainer.RepairOptionsRoof
		{
			get { return _repairOptionsRoof; }
		}

		RepairOptions JobManSettings.IJobDefaultsContainer.RepairOptionsFloor
		{
			get { return _repairOptionsFloor; }
		}

		HeelOptions JobManSettings.IJobDefaultsContainer.HeelOptions
		{
			get { return _heelOptions; }
		}

		LormeNix.Information.MasterVariantSettings JobManSettings.IJobDefaultsContainer.MVSettings
		{
			get { return _mVSettings; }
		}

		LormeNix.Information.NotesList JobManSettings.IJobDefaultsContainer.Notes
		{
			get { return _notes; }
		}

		PlatingOptions JobManSettings.IJobDefaultsContainer.RoofPlatingSettings
		{
			get { return _roofPlatingSettings; }
		}

		SpecialQuantities JobManSettings.IJobDefaultsContainer.SpecialQuantities
		{
			get { return _specialQuantities; }
		}

		StructuralAssemblyInfo JobManSettings.IJobDefaultsContainer.StructuralAssemblyInfo
		{
			get { return _structuralAssemblyInfo; }
		}

		/// <summary>
		/// JobDescription and JobNumber are internal members, not part of the interface, and return
		/// the two values copied from DisplayBasicJobInformation.
		/// </summary>
		internal string JobDescription
		{
			get { return _basicJobInformation.JobDescription; }
		}

		internal string JobNumber
		{
			get { return _basicJobInformation.JobNumber; }
		}

		TurboWeb JobManSettings.IJobDefaultsContainer.TurboWebSettings
		{
			get { return _turboWebSettings; }
		}

		/// <summary>
		/// Forwards to the private property so that IsRoofFloorPosi can reuse the same test.
		/// </summary>
		bool JobManSettings.IJobDefaultsContainer.IsPosiOnRoof
		{
			get { return IsPosiOnRoof; }
		}

		private bool IsPosiOnRoof
		{
			get
			{
				// True only for a roof application with Detail input. For example, a roof
				// application with Shape input returns false.
				return _generalSettings.TrussApplicationType == TrussApplicationType.Roof &&
					_generalSettings.InputMethod == InputMethod.Detail;
			}
		}

		/// <summary>
		/// Returns the options loaded from the facility in the constructor; no update path replaces
		/// them.
		/// </summary>
		LevelMaterialSetting JobManSettings.IJobDefaultsContainer.MaterialOptions
		{
			get { return _materialOptions; }
		}


		bool JobManSettings.IJobDefaultsContainer.IsRoofFloorPosi
		{
			get
			{
				// if not posi on roof, no need to check floor settings,
				// so just return
				if (!IsPosiOnRoof)
				{
					return false;
				}

				// When the input method is Shape the shape roof basics are read, otherwise
				// the detail roof basics.
				Basics roofBasics = (_generalSettings.InputMethod == InputMethod.Shape) ?
					_basicsShapeRoof : _basicsDetailRoof;

				// Both slopes are cast to double for the tolerance test. Example: a top slope of 0
				// and a bottom slope of 0 give true, while a top slope of 4 fails the first test
				// and gives false.
				return Tolerance.IsNearZero((double)roofBasics.TopSlope)
					&& Tolerance.IsNearZero((double)roofBasics.BottomSlope);
			}
		}

		PlatingOptions[] JobManSettings.IJobDefaultsContainer.PlatingOptions
		{
			get { return new PlatingOptions[] { _roofPlatingSettings, _floorPlatingSettings, _roofPlatingSettings }; }
		}

		/// <summary>
		/// Builds a new ExternalConnectionOptions on every read by copying each listed field of the
		/// stored truss-to-truss options. Assigning to the returned object's properties does not
		/// change the stored options. When the stored options are null, the object keeps its
		/// constructor defaults.
		/// </summary>
		public ExternalConnectionOptions TrussToTrussConnectionOptions
		{
			get
			{
				var tempOptions = new ExternalConnectionOptions();

				if (_trussToTrussConnectionOptions != null)
				{
					tempOptions.AllowAntiSplitPlateUsage = _trussToTrussConnectionOptions.AllowAntiSplitPlateUsage;
					tempOptions.AllowNail = _trussToTrussConnectionOptions.AllowNail;
					tempOptions.AutoDesign = _trussToTrussConnectionOptions.AutoDesign;
					tempOptions.BlockReducedHeel = _trussToTrussConnectionOptions.BlockReducedHeel;
					tempOptions.ConsiderList = _trussToTrussConnectionOptions.ConsiderList;
					tempOptions.CreateMultiConnection = _trussToTrussConnectionOptions.CreateMultiConnection;
					tempOptions.DesignForGeometricalFitOnly = _trussToTrussConnectionOptions.DesignForGeometricalFitOnly;
					tempOptions.DesignOverStressed = _trussToTrussConnectionOptions.DesignOverStressed;
					tempOptions.HeldDownTrussAssumedJointGroup = _trussToTrussConnectionOptions.HeldDownTrussAssumedJointGroup;
					tempOptions.MaxNailForce = _trussToTrussConnectionOptions.MaxNailForce;
					tempOptions.MinimiseStrapLength = _trussToTrussConnectionOptions.MinimiseStrapLength;
					tempOptions.MinMultiConnectionLoad = _trussToTrussConnectionOptions.MinMultiConnectionLoad;
					tempOptions.UseHeldDownTrussActualJointGroup = _trussToTrussConnectionOptions.UseHeldDownTrussActualJointGroup;
					tempOptions.UseNonStockHangers = _trussToTrussConnectionOptions.UseNonStockHangers;
					tempOptions.CalculateConnectorZeroUplift = _trussToTrussConnectionOptions.CalculateConnectorZeroUplift;
					tempOptions.WallAssumedJointGroup = _trussToTrussConnectionOptions.WallAssumedJointGroup;
					tempOptions.WallAssumedTopPlateDepth = _trussToTrussConnectionOptions.WallAssumedTopPlateDepth;

					// The connection type is set only inside the null check, so a default object
					// keeps whatever ExternalConnectionType its constructor gives.
					tempOptions.ExternalConnectionType = ExternalConnectionType.TrussToTruss;
				}
				return tempOptions;
			}
		}

		/// <summary>
		/// Follows TrussToTrussConnectionOptions field for field, but reads the truss-to-wall
		/// options and tags the result TrussToWall. A field added to ConnectionOptions has to be
		/// copied in both getters to reach callers.
		/// </summary>
		public ExternalConnectionOptions TrussToWallConnectionOptions
		{
			get
			{
				var tempOptions = new ExternalConnectionOptions();

				if (_trussToWallConnectionOptions != null)
				{
					tempOptions.AllowAntiSplitPlateUsage = _trussToWallConnectionOptions.AllowAntiSplitPlateUsage;
					tempOptions.AllowNail = _trussToWallConnectionOptions.AllowNail;
					tempOptions.AutoDesign = _trussToWallConnectionOptions.AutoDesign;
					tempOptions.BlockReducedHeel = _trussToWallConnectionOptions.BlockReducedHeel;
					tempOptions.ConsiderList = _trussToWallConnectionOptions.ConsiderList;
					tempOptions.CreateMultiConnection = _trussToWallConnectionOptions.CreateMultiConnection;
					tempOptions.DesignForGeometricalFitOnly = _trussToWallConnectionOptions.DesignForGeometricalFitOnly;
					tempOptions.DesignOverStressed = _trussToWallConnectionOptions.DesignOverStressed;
					tempOptions.HeldDownTrussAssumedJointGroup = _trussToWallConnectionOptions.HeldDownTrussAssumedJointGroup;
					tempOptions.MaxNailForce = _trussToWallConnectionOptions.MaxNailForce;
					tempOptions.MinimiseStrapLength = _trussToWallConnectionOptions.MinimiseStrapLength;
					tempOptions.MinMultiConnectionLoad = _trussToWallConnectionOptions.MinMultiConnectionLoad;
					tempOptions.UseHeldDownTrussActualJointGroup = _trussToWallConnectionOptions.UseHeldDownTrussActualJointGroup;
					tempOptions.UseNonStockHangers = _trussToWallConnectionOptions.UseNonStockHangers;
					tempOptions.CalculateConnectorZeroUplift = _trussToWallConnectionOptions.CalculateConnectorZeroUplift;
					tempOptions.WallAssumedJointGroup = _trussToWallConnectionOptions.WallAssumedJointGroup;
					tempOptions.WallAssumedTopPlateDepth = _trussToWallConnectionOptions.WallAssumedTopPlateDepth;

					// As in the truss-to-truss getter, the type is set only when stored options
					// exist.
					tempOptions.ExternalConnectionType = ExternalConnectionType.TrussToWall;
				}
				return tempOptions;
			}
		}
		#endregion
	}
}
