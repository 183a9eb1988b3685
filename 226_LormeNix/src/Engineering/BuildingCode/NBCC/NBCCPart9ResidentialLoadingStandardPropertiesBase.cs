/*
 * Holds the settings shared by the residential loading standard editions: snow options, the wind
 * consideration choice, dead and live load defaults, and roof deflection limits fixed to the
 * Residential importance category. An instance is built in one of three ways: from scratch and
 * then filled by InitializeDefaultValues, by copying other NBCC properties, or by deserialization,
 * which also repairs a wind option that older data may hold. Edition subclasses call the base
 * InitializeDefaultValues first and then adjust the wind design method, so the values set here are
 * their starting point. Roof deflection parameters come from two static nine-row tables, which are
 * read three rows per set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
	[Serializable()]
	public abstract class NBCCPart9ResidentialLoadingStandardPropertiesBase : LoadingStandardPropertiesNBCC, ISerializable
	{
		/// <summary>
		/// Stored as the byte fileVersion. InvalidWindOption is 0 and Current is 1, so the
		/// deserialization check treats only data marked 0 as the older format.
		/// </summary>
		private enum Version : byte
		{
			InvalidWindOption,
			Current
		}

		#region Fields
		// NOTE: You need to evaluate if changes are needed for fileVersion when changing the class 
		//       which would mean that you need to adapt the deserialization constructor. 
		//       In the deserialization constructor the information for some properties will 
		//       be cleared since the properties are not available in previous version of the class.

		// NOTE: It is NOT required to follow a versioning scheme. A change in the allowed wind 
		//       options might be required due to a change in the properties for the source 
		//       loading standard. However, as in this case, a standard listing of the 
		//       invalid options before updating or as in this case not needed may not require 
		//       any change to the fileVersion.
		private byte fileVersion;  // NEVER change the type for fileVersion field once they they are used!!!

		/// <summary>
		/// Backs ConsiderUnbalancedSnow; it defaults to false and is copied by both copy
		/// constructors.
		/// </summary>
		private bool considerUnbalancedSnow;
		/// <summary>
		/// Backs ConsiderWindLoading and IsUserWindLoadingEnabled; deserialization may change
		/// UserDefined to OnlyPart4.
		/// </summary>
		private WindConsiderationOptions considerWindLoading;
		/// <summary>
		/// Backs SlopeReduction; the conversion constructor reads it from src.SlopeReduction.
		/// </summary>
		private bool snowSlopeReduction;
		#endregion

		#region Constructors
		public NBCCPart9ResidentialLoadingStandardPropertiesBase()
		{
			// New instances are always marked Current; only deserialized data can carry an older
			// version.
			this.fileVersion = (byte)Version.Current;
		}

		/// <summary>
		/// Used by the edition Copy methods. Fields are read directly from src, and fileVersion is
		/// reset to Current no matter what src held.
		/// </summary>
		protected NBCCPart9ResidentialLoadingStandardPropertiesBase(NBCCPart9ResidentialLoadingStandardPropertiesBase src)
			: base(src)
		{
			this.considerUnbalancedSnow = src.considerUnbalancedSnow;
			this.considerWindLoading = src.considerWindLoading;
			this.fileVersion = (byte)Version.Current;
			this.snowSlopeReduction = src.snowSlopeReduction;
			// The wind maximum dead loads are capped by this object's roof chord dead loads as
			// read here. For example, a source value of 5 psf against a reading of 7 psf keeps 5
			// psf, and against 4 psf gives 4 psf.
			this.WindMaxBotDead = Math.Min(src.WindMaxBotDead, this.RoofBottomChordDeadLoad);
			this.WindMaxTopDead = Math.Min(src.WindMaxTopDead, this.RoofTopChordDeadLoad);
			this.PiggyBackTCDead = src.PiggyBackTCDead;
		}

		/// <summary>
		/// Converts any NBCC properties. Snow and wind options always come from the public
		/// properties of src, but the dead load limits depend on the type of src.
		/// </summary>
		protected NBCCPart9ResidentialLoadingStandardPropertiesBase(LoadingStandardPropertiesNBCC src)
			: base(src)
		{
			this.considerUnbalancedSnow = src.ConsiderUnbalancedSnow;
			this.snowSlopeReduction = src.SlopeReduction;
			this.considerWindLoading = src.ConsiderWindLoading;
			this.fileVersion = (byte)Version.Current;

			// Only a residential source has meaningful residential wind and piggyback limits, so
			// they are copied, with the same capping as in the copy constructor.
			if (src is NBCCPart9ResidentialLoadingStandardPropertiesBase)
			{
				this.WindMaxBotDead = Math.Min(src.WindMaxBotDead, this.RoofBottomChordDeadLoad);
				this.WindMaxTopDead = Math.Min(src.WindMaxTopDead, this.RoofTopChordDeadLoad);
				this.PiggyBackTCDead = src.PiggyBackTCDead;
			}
			else
			{
				// For any other source, these are the same 5, 3 and 3 psf defaults that
				// InitializeDefaultValues uses.
				this.WindMaxBotDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(
					5.0, PressureMeasurementUnit.PoundsPerSquareFeet);
				this.WindMaxTopDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(
					3.0, PressureMeasurementUnit.PoundsPerSquareFeet);
				this.PiggyBackTCDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(
					3.0, PressureMeasurementUnit.PoundsPerSquareFeet);
			}
		}

		/// <summary>
		/// Runs after the parent defaults so these residential values replace any set there;
		/// subclasses call this before mapping their wind method.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			base.InitializeDefaultValues();

			// The 40 psf floor live load default is above the 30 psf minimum reported by
			// AllowedMinFloorTopChordLiveLoad.
			this.FloorTopChordLiveLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(
				40.0f, PressureMeasurementUnit.PoundsPerSquareFeet);
			// These go through the virtual properties, so in the 2020 class they land in its own
			// fields and are then overwritten by its specific defaults.
			RoofBottomChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(
				7.0, PressureMeasurementUnit.PoundsPerSquareFeet);
			RoofTopChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(
				3.0, PressureMeasurementUnit.PoundsPerSquareFeet);
			this.considerUnbalancedSnow = false;
			this.considerOfficeMovingLoad = false;
			this.snowSlopeReduction = false;
			// OnlyPart4 is the default and is also the value that deserialization uses to replace
			// an older UserDefined choice.
			this.considerWindLoading = WindConsiderationOptions.OnlyPart4;
			// Equal to AllowedMinGroundSnowLoadFactor, so the default sits at the lowest allowed
			// value.
			this.GroundSnowLoadFactor = 0.55f;
			this.WindMaxBotDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(
					5.0, PressureMeasurementUnit.PoundsPerSquareFeet);
			this.WindMaxTopDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(
				3.0, PressureMeasurementUnit.PoundsPerSquareFeet);
			this.PiggyBackTCDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(
				3.0, PressureMeasurementUnit.PoundsPerSquareFeet);
		}

		#endregion

		#region Serializable constructor
		/// <summary>
		/// The parent restores the stored state first, so the checks below see the deserialized
		/// values.
		/// </summary>
		protected NBCCPart9ResidentialLoadingStandardPropertiesBase(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Both conditions are needed: UserDefined saved under the Current version is kept, and
			// older data with any other option is kept too.
			if (this.fileVersion <= (byte)Version.InvalidWindOption &&
				this.considerWindLoading == WindConsiderationOptions.UserDefined)
			{
				// In the earlier version we are changing the considerWindLoading from UserDefined to OnlyPart4
				this.considerWindLoading = WindConsiderationOptions.OnlyPart4;

				// Software must rebuild job since an invalid considerWindLoading option was selected
				this.JobNeedsCleanup = true;
			}

			// Marking the object as Current keeps the repair from running again.
			this.fileVersion = (byte)Version.Current;  // Once deserialized, it becomes the current version and will stay that way if automerged
		}
		#endregion

		#region Properties
		public override int[][] AllowedMinRoofDeflectionSetValues
		{
			// Returns the shared static table itself rather than a copy, so changing its contents
			// would also change what InitializeRoofDeflection reads.
			get { return NBCCPart9ResidentialLoadingStandardPropertiesBase.RoofDeflectionSetValues; }
		}

		/// <summary>
		/// Residential is the only entry, matching the fixed ImportanceLevel.
		/// </summary>
		public override NBCCImportanceCategory[] AllowableImportanceLevels
		{
			get
			{
				return new NBCCImportanceCategory[]
				{
					NBCCImportanceCategory.Residential
				};
			}
		}

		/// <summary>
		/// Always reports Residential; the setter ignores any value it is given.
		/// </summary>
		public override NBCCImportanceCategory ImportanceLevel
		{
			get { return NBCCImportanceCategory.Residential; }
			set { }
		}

		public override bool ConsiderUnbalancedSnow
		{
			get { return this.considerUnbalancedSnow; }
			set { this.considerUnbalancedSnow = value; }
		}

		public override WindConsiderationOptions ConsiderWindLoading
		{
			get { return this.considerWindLoading; }
			set { this.considerWindLoading = value; }
		}

		public override bool IsUserWindLoadingEnabled
		{
			// True only when the wind option is UserDefined; after an older UserDefined is
			// repaired on deserialization this becomes false.
			get { return this.considerWindLoading == WindConsiderationOptions.UserDefined; }
		}

		public override string LoadingStandardName
		{
			get { return LormeNix.Infrastructure.Resources.Strings.Strings.Text(BuildingCodeStrings.NBCCResidential_Name); }
		}
		#endregion

		#region Methods
		protected override void InitializeRoofDeflection()
		{
			// Builds three parameter sets for each of the Drywall, NoDrywall and Cathedral ceiling
			// types, and then fills them from the nine rows of the table.
			this._roofDeflectionParameters = new Dictionary<CeilingType, DeflectionParameter[]>();
			this._roofDeflectionParameters[CeilingType.Drywall] = new DeflectionParameter[] { new DeflectionParameter(), new DeflectionParameter(), new DeflectionParameter() };
			this._roofDeflectionParameters[CeilingType.NoDrywall] = new DeflectionParameter[] { new DeflectionParameter(), new DeflectionParameter(), new DeflectionParameter() };
			this._roofDeflectionParameters[CeilingType.Cathedral] = new DeflectionParameter[] { new DeflectionParameter(), new DeflectionParameter(), new DeflectionParameter() };

			// card moves through all nine rows in order. Set 0 takes rows 0 to 2, set 1 rows 3 to
			// 5 and set 2 rows 6 to 8, so Drywall gets rows 0, 3 and 6, NoDrywall 1, 4 and 7, and
			// Cathedral 2, 5 and 8. The table must keep at least nine rows.
			int card = 0;

			// Array of deflection limits to update in the set loop
			for (int set = 0; set < 3; set++)
			{
				this.InitialParameterSets(this._roofDeflectionParameters[CeilingType.Drywall][set], NBCCPart9ResidentialLoadingStandardPropertiesBase.RoofDeflectionSetValues[card++], this.DeflectionAbsoluteDefaults);
				this.InitialParameterSets(this._roofDeflectionParameters[CeilingType.NoDrywall][set], NBCCPart9ResidentialLoadingStandardPropertiesBase.RoofDeflectionSetValues[card++], this.DeflectionAbsoluteDefaults);
				this.InitialParameterSets(this._roofDeflectionParameters[CeilingType.Cathedral][set], NBCCPart9ResidentialLoadingStandardPropertiesBase.RoofDeflectionSetValues[card++], this.DeflectionAbsoluteDefaults);
			}

			this._roofAltDeflectionParameters = new Dictionary<CeilingType, DeflectionParameter[]>();
			this._roofAltDeflectionParameters[CeilingType.Drywall] = new DeflectionParameter[] { new DeflectionParameter(), new DeflectionParameter(), new DeflectionParameter() };
			this._roofAltDeflectionParameters[CeilingType.NoDrywall] = new DeflectionParameter[] { new DeflectionParameter(), new DeflectionParameter(), new DeflectionParameter() };
			this._roofAltDeflectionParameters[CeilingType.Cathedral] = new DeflectionParameter[] { new DeflectionParameter(), new DeflectionParameter(), new DeflectionParameter() };

			// Reset to 0 so the alternate table is walked in the same row order.
			card = 0;

			// Array of deflection limits to update in the set loop
			for (int set = 0; set < 3; set++)
			{
				this.InitialParameterSets(this._roofAltDeflectionParameters[CeilingType.Drywall][set], NBCCPart9ResidentialLoadingStandardPropertiesBase.RoofAltDeflectionSetValues[card++], this.DeflectionAbsoluteDefaults);
				this.InitialParameterSets(this._roofAltDeflectionParameters[CeilingType.NoDrywall][set], NBCCPart9ResidentialLoadingStandardPropertiesBase.RoofAltDeflectionSetValues[card++], this.DeflectionAbsoluteDefaults);
				this.InitialParameterSets(this._roofAltDeflectionParameters[CeilingType.Cathedral][set], NBCCPart9ResidentialLoadingStandardPropertiesBase.RoofAltDeflectionSetValues[card++], this.DeflectionAbsoluteDefaults);
			}
		}
		#endregion

		/// <summary>
		/// Controls snow slope reduction; InitializeDefaultValues sets it to false.
		/// </summary>
		public override bool SlopeReduction
		{
			get
			{
				return this.snowSlopeReduction;
			}
			set
			{
				this.snowSlopeReduction = value;
			}
		}

		/// <summary>
		/// The lowest ground snow load factor allowed; it matches the 0.55 default.
		/// </summary>
		public override float AllowedMinGroundSnowLoadFactor
		{
			get
			{
				return 0.55f;
			}
		}

		/// <summary>
		/// 30 psf converted to internal units on each read; the default of 40 psf lies above it.
		/// </summary>
		public override float AllowedMinFloorTopChordLiveLoad
		{
			get
			{
				return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(
					30.0f, PressureMeasurementUnit.PoundsPerSquareFeet);
			}
		}

		/// <summary>
		/// Only forwards to the parent storage; the 2020 edition overrides it again with its own
		/// field.
		/// </summary>
		public override double RoofTopChordDeadLoad
		{
			get
			{
				return base.RoofTopChordDeadLoad;
			}

			set
			{
				base.RoofTopChordDeadLoad = value;
			}
		}

		/// <summary>
		/// Forwards to the parent like RoofTopChordDeadLoad; the 2020 edition stores its value
		/// separately.
		/// </summary>
		public override double RoofBottomChordDeadLoad
		{
			get
			{
				return base.RoofBottomChordDeadLoad;
			}

			set
			{
				base.RoofBottomChordDeadLoad = value;
			}
		}

		/// <summary>
		/// Adds nothing of its own; the 2020 edition overrides it to set its dead load and moving
		/// load defaults.
		/// </summary>
		public override void InitializeLoadingStandardSpecificDefaults()
		{
			base.InitializeLoadingStandardSpecificDefaults();
		}

		/// <summary>
		/// Nine rows read in ceiling order Drywall, NoDrywall, Cathedral for set 0, then set 1,
		/// then set 2; each row goes to InitialParameterSets.
		/// </summary>
		private static int[][] RoofDeflectionSetValues = new int[][]
		{
				//			llTC,		TLL,	llTCsloped,		tclllive,		tlllive,	tlllive,	TLL,		tlllive,	tlllive
				new int[] {	360,		180,	240,			120 ,			120,		120,		360,		120,		120 },
				new int[] {	240,		180,	240,			120 ,			120,		120,		240 ,	 	120,		120 },
				new int[] { 180,		180,	240 ,			120,			120,		120,		180,		120,		120 },
				new int[] { 360,		180,	240,			120,			120,		120,		360,		120,		120 },
				new int[] {	240,		180,	240,			120,			120,		120,		240,		120,		120 },	
				new int[] {	180,		180,	240,			120,			120,		120,		180,		120,		120 },
				new int[] {	360,		180,	240,			120,			120,		120,		360,		120,		120 },
				new int[] {	240,		180,	240,			120,			120,		120,		240,		120,		120 },
				new int[] {	180,		180,	240,			120,			120,		120,		180,		120,		120 },
		};

		/// <summary>
		/// The alternate roof deflection table, read in the same row order as
		/// RoofDeflectionSetValues; it must also keep at least nine rows.
		/// </summary>
		private static int[][] RoofAltDeflectionSetValues = new int[][]
	{
		//			llTC,		TLL,	llTCsloped,		tclllive,		tlllive,	tlllive,	TLL,		tlllive,	tlllive
		new int[] {	360,		180,	360,			120 ,			120,		120,		360,		120,		120 },
		new int[] {	240,		180,	360,			120 ,			120,		120,		360 ,	 	120,		120 },
		new int[] { 240,		180,	360 ,			120,			120,		120,		240,		120,		120 },
		new int[] { 180,		180,	360,			120,			120,		120,		360,		120,		120 },
		new int[] {	180,		180,	360,			120,			120,		120,		360,		120,		120 },	
		new int[] {	180,		180,	360,			120,			120,		120,		240,		120,		120 },
		new int[] {	360,		180,	360,			120,			120,		120,		360,		120,		120 },
		new int[] {	240,		180,	360,			120,			120,		120,		360,		120,		120 },
		new int[] {	240,		180,	360,			120,			120,		120,		240,		120,		120 },
	};

	}
}
