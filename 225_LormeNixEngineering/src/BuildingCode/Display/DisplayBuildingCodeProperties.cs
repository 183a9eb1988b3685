/*
 * Wraps a BuildingCodeProperties model in a display object for a property grid. Each visible
 * property builds a bounded editor value (DecimalQuantity, Deflection, Percent or EnumPicker) from
 * the model's stored number and the limits in the abstract Ranges, and each setter writes the
 * edited value straight back into the model. Material loading groups are looked up lazily through
 * the library settings accessor, and the material properties seed an empty model slot from the
 * first entry of a group or from a built-in default. LibrarySettingsAccessor must be assigned
 * before any material group is first read. Changing the loading standard rebuilds the composite
 * child displays through ResetComposites.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.Loading;
using LormeNix.Engineering.Loading.Display;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Foundation.Units;
using LormeNix.Settings;

namespace LormeNix.Engineering.BuildingCode.Display
{
	/// <summary>
	/// Abstract base for building-code display objects; derived classes supply Ranges and override
	/// the virtual Browsable* flags, descriptions and ResetComposites to change which settings show
	/// and within what limits.
	/// </summary>
	[Serializable]
	public abstract class DisplayBuildingCodeProperties : CompositeDisplayProperties, ILibrarySettingsAccessorConsumer, IExposesBuildingCodeRanges
	{
		#region Constants
		/// <summary>
		/// Decimal places passed to every DecimalQuantity ratio editor in this class, so each ratio
		/// is shown and edited to three decimals.
		/// </summary>
		private static readonly int decimalPlaces = 3;
		/// <summary>
		/// Category sort value for the roof member deflection group. It is protected so derived
		/// classes can place their own entries in the same category. It sorts after floor joist
		/// (90), floor beam (100) and header (110).
		/// </summary>
		protected const ushort CategoryRoofMemberDeflection = 120;

		#endregion //Constants

		#region Fields

		//non persisted
		[NonSerialized] MaterialLoadingPropsCollection _roofLoadingMaterials;
		/// <summary>
		/// Like the roof cache, these group caches are marked NonSerialized, so they are null after
		/// deserialization and each getter fills its own on first read.
		/// </summary>
		[NonSerialized] MaterialLoadingPropsCollection _soffitLoadingMaterials;
		[NonSerialized] MaterialLoadingPropsCollection _atticCeilingLoadingMaterials;
		[NonSerialized] MaterialLoadingPropsCollection _atticFloorLoadingMaterials;
		[NonSerialized] MaterialLoadingPropsCollection _atticWallLoadingMaterials;
		[NonSerialized] MaterialLoadingPropsCollection _wallLoadingMaterials;
		[NonSerialized] MaterialLoadingPropsCollection _floorLoadingMaterials;
		[NonSerialized] MaterialLoadingPropsCollection _ceilingLoadingMaterials;
		[NonSerialized] MaterialLoadingPropsCollection _gableLoadingMaterials;
		/// <summary>
		/// Kept here and also pushed into the wrapped model by the LibrarySettingsAccessor setter,
		/// so both use the same accessor.
		/// </summary>
		ILibrarySettingsAccessor librarySettingsAccessor;
		#endregion //Fields

		#region Properties

		#region Non-Browsable

		/// <summary>
		/// Min and max bounds for every deflection ratio and limit editor below; each getter reads
		/// it again, so a derived class may return different ranges over time.
		/// </summary>
		[Browsable(false)]
		public abstract BuildingCodeSettingRanges Ranges { get; }
		#endregion //Non-Browsable

		/// <summary>
		/// The model that every getter reads and every setter writes; assigned once in the
		/// constructor and never replaced.
		/// </summary>
		private BuildingCodeProperties containedProperties;

		#region Public methods

		/// <summary>
		/// Stores the model, then builds the composite children from its loading standard
		/// properties.
		/// </summary>
		public DisplayBuildingCodeProperties(BuildingCodeProperties props)
		{
			containedProperties = props;
			// This is a virtual call made from the base constructor, so an override runs before
			// the derived constructor body and must not rely on fields that body sets.
			this.ResetComposites();

		}

		/// <summary>
		/// Rebuilds the composite child displays from the model's current loading standard
		/// properties; derived classes may override it to add more children.
		/// </summary>
		protected virtual void ResetComposites()
		{
			// Clearing first keeps repeated calls, such as the one from the DisplayLoadingStandard
			// setter, from stacking duplicate children.
			this.CompositeProperties.Clear();
			var loadingStdProps = containedProperties.LoadingStandardProperties;
			// With no loading standard properties on the model, the composite list is left empty
			// rather than holding a null entry.
			if (loadingStdProps != null)
				this.CompositeProperties.Add(loadingStdProps.CreateDisplayProperties());
		}

		#endregion

		#region Browsable
		/// <summary>
		/// Category label that the loading standard picker's sort hint attribute refers to by name;
		/// derived classes may rename the general category.
		/// </summary>
		[Browsable(false)]
		public virtual BuildingCodeStrings CategoryNameGeneral => BuildingCodeStrings.Category_General;

		[Browsable(false)]
		public bool TraceMode => ApplicationSettings.IsSystemTrace;

		/// <summary>
		/// Visibility flag referenced by every ratio and limit editor's DynamicBrowsable attribute;
		/// overriding it to false hides all of them at once.
		/// </summary>
		[Browsable(false)]
		public virtual bool BrowsableDeflectionSettings => true;

		/// <summary>
		/// Shows the allowable cantilever deflection editors (floor joist and floor beam) only when
		/// ApplicationSettings.IsMiveLor is false, unless a derived class overrides it.
		/// </summary>
		[Browsable(false)]
		public virtual bool BrowsableAllowableCantileverDeflection => !ApplicationSettings.IsMiveLor;

		/// <summary>
		/// Off by default, which hides the continuous span percentage editor until a derived class
		/// turns it on.
		/// </summary>
		[Browsable(false)]
		public virtual bool BrowsableContinuousSpanCVCCalculation => false;

		/// <summary>
		/// Off by default, which hides the maximum vibration limit editor until a derived class
		/// turns it on.
		/// </summary>
		[Browsable(false)]
		public virtual bool BrowsableMaximumVibrationLimit => false;
		/// <summary>
		/// Controls both the CVC calculation method picker and the vibration span option picker;
		/// false here, so both stay hidden in the base class.
		/// </summary>
		[Browsable(false)]
		public virtual bool IsCanadaBuildingCode => false;
		#region Category

		[Browsable(false)]
		public BuildingCodeStrings CategoryNameAtticLoading => BuildingCodeStrings.ALTroAtticLoadingCategory;
		#endregion

		#region Category Sorthint

		/// <summary>
		/// Sort value for the attic loading category; it is lower than the deflection categories
		/// (90 to 120), so attic loading sorts ahead of them.
		/// </summary>
		[Browsable(false)]
		public int SortHintAtticLoading => 30;
		#region LibrarySettingsAccessor

		/// <summary>
		/// Setting the accessor also assigns it to the wrapped model's LibraryAccessor, so the
		/// model and this wrapper look up library settings through the same object.
		/// </summary>
		[Browsable(false)]
		public ILibrarySettingsAccessor LibrarySettingsAccessor
		{
			get => librarySettingsAccessor;
			set
			{
				librarySettingsAccessor = value;
				containedProperties.LibraryAccessor = value;
			}
		}
		#endregion
		#region BattenMaterialsLoadingLibrary

		/// <summary>
		/// Asks the accessor for the library setting keyed by the display library type and casts
		/// with as. A null accessor, or a setting of another type, makes the first read of any
		/// loading group throw.
		/// </summary>
		[Browsable(false)]
		protected BattenMaterialsLoadingLibrary BattenMaterialsLoadingLibrary => LibrarySettingsAccessor.GetLibrarySetting(typeof(DisplayBattenMaterialsLoadingLibrary)) as BattenMaterialsLoadingLibrary;

		#endregion


		#region MaterialLoading Groups
		/// <summary>
		/// Example: on first read, FindCopy is called with the roof plane text; if it returns a
		/// collection, that is cached; if it returns null, a new collection named with the same
		/// text is cached instead. Later reads return the cached object without calling the
		/// library.
		/// </summary>
		[Browsable(false)]
		public MaterialLoadingPropsCollection RoofLoadingMaterials
		{
			get
			{
				// The inner assignment both stores the lookup result and tests it, so the fallback
				// collection is only created when the library returns nothing for that plane name.
				if (_roofLoadingMaterials == null)
					if ((_roofLoadingMaterials = BattenMaterialsLoadingLibrary.FindCopy(BuildingCodeStrings.ALTroRoofPlane.Text())) == null)
						_roofLoadingMaterials = new MaterialLoadingPropsCollection(BuildingCodeStrings.ALTroRoofPlane.Text());
				return _roofLoadingMaterials;
			}
		}
		[Browsable(false)]
		public MaterialLoadingPropsCollection SoffitLoadingMaterials
		{
			get
			{
				// Backs the roof overhang material; the lookup key is the roof overhang plane
				// text.
				if (_soffitLoadingMaterials == null)
					if ((_soffitLoadingMaterials = BattenMaterialsLoadingLibrary.FindCopy(BuildingCodeStrings.ALTroRoofOverhangPlane.Text())) == null)
						_soffitLoadingMaterials = new MaterialLoadingPropsCollection(BuildingCodeStrings.ALTroRoofOverhangPlane.Text());
				return _soffitLoadingMaterials;
			}
		}

		[Browsable(false)]
		public MaterialLoadingPropsCollection AtticCeilingLoadingMaterials
		{
			get
			{
				// Attic ceiling and the plain ceiling group look up the same ceiling plane text
				// but cache in separate fields, so each keeps its own returned collection.
				if (_atticCeilingLoadingMaterials == null)
					if ((_atticCeilingLoadingMaterials = BattenMaterialsLoadingLibrary.FindCopy(BuildingCodeStrings.ALTroCeilingPlane.Text())) == null)
						_atticCeilingLoadingMaterials = new MaterialLoadingPropsCollection(BuildingCodeStrings.ALTroCeilingPlane.Text());
				return _atticCeilingLoadingMaterials;
			}
		}

		[Browsable(false)]
		public MaterialLoadingPropsCollection AtticFloorLoadingMaterials
		{
			get
			{
				// Uses the same floor/ceiling plane key as FloorLoadingMaterials, with a separate
				// cache field.
				if (_atticFloorLoadingMaterials == null)
					if ((_atticFloorLoadingMaterials = BattenMaterialsLoadingLibrary.FindCopy(BuildingCodeStrings.ALTroFloorCeilingPlane.Text())) == null)
						_atticFloorLoadingMaterials = new MaterialLoadingPropsCollection(BuildingCodeStrings.ALTroFloorCeilingPlane.Text());
				return _atticFloorLoadingMaterials;
			}
		}

		[Browsable(false)]
		public MaterialLoadingPropsCollection AtticWallLoadingMaterials
		{
			get
			{
				// The lookup key for the attic wall group is the gable overhang plane text, not
				// the wall plane text used by WallLoadingMaterials.
				if (_atticWallLoadingMaterials == null)
					if ((_atticWallLoadingMaterials = BattenMaterialsLoadingLibrary.FindCopy(BuildingCodeStrings.ALTroGableOverhangPlane.Text())) == null)
						_atticWallLoadingMaterials = new MaterialLoadingPropsCollection(BuildingCodeStrings.ALTroGableOverhangPlane.Text());
				return _atticWallLoadingMaterials;
			}
		}

		[Browsable(false)]
		public MaterialLoadingPropsCollection WallLoadingMaterials
		{
			get
			{
				// Seeds WallMaterial; the same lazy lookup and fallback pattern as the roof group.
				if (_wallLoadingMaterials == null)
					if ((_wallLoadingMaterials = BattenMaterialsLoadingLibrary.FindCopy(BuildingCodeStrings.ALTroWallPlane.Text())) == null)
						_wallLoadingMaterials = new MaterialLoadingPropsCollection(BuildingCodeStrings.ALTroWallPlane.Text());
				return _wallLoadingMaterials;
			}
		}

		[Browsable(false)]
		public MaterialLoadingPropsCollection FloorLoadingMaterials
		{
			get
			{
				// Shares its lookup key with AtticFloorLoadingMaterials but keeps its own cached
				// collection.
				if (_floorLoadingMaterials == null)
					if ((_floorLoadingMaterials = BattenMaterialsLoadingLibrary.FindCopy(BuildingCodeStrings.ALTroFloorCeilingPlane.Text())) == null)
						_floorLoadingMaterials = new MaterialLoadingPropsCollection(BuildingCodeStrings.ALTroFloorCeilingPlane.Text());
				return _floorLoadingMaterials;
			}
		}

		[Browsable(false)]
		public MaterialLoadingPropsCollection CeilingLoadingMaterials
		{
			get
			{
				// Seeds both CeilingPlaneMaterial and FloorCeilingPlaneMaterial.
				if (_ceilingLoadingMaterials == null)
					if ((_ceilingLoadingMaterials = BattenMaterialsLoadingLibrary.FindCopy(BuildingCodeStrings.ALTroCeilingPlane.Text())) == null)
						_ceilingLoadingMaterials = new MaterialLoadingPropsCollection(BuildingCodeStrings.ALTroCeilingPlane.Text());
				return _ceilingLoadingMaterials;
			}
		}

		[Browsable(false)]
		public MaterialLoadingPropsCollection GableLoadingMaterials
		{
			get
			{
				// Backs GablePlaneMaterial, keyed by the gable plane text.
				if (_gableLoadingMaterials == null)
					if ((_gableLoadingMaterials = BattenMaterialsLoadingLibrary.FindCopy(BuildingCodeStrings.ALTroGablePlane.Text())) == null)
						_gableLoadingMaterials = new MaterialLoadingPropsCollection(BuildingCodeStrings.ALTroGablePlane.Text());
				return _gableLoadingMaterials;
			}
		}

		#endregion // MaterialLoading Groups

		#region MaterialLoadingProperties
		/// <summary>
		/// Reading this property can change the model: when the model's slot is empty, the getter
		/// fills it and returns what it stored. Each material property below follows the same
		/// pattern with its own group and PropertyType.
		/// </summary>
		[Browsable(false)]
		public MaterialLoadingProperties AtticWallMaterial
		{
			get
			{
				// The seeding runs only while the model slot is null; once a value is stored,
				// later reads return it unchanged even if the library changes.
				if (ContainedProperties.AtticWallMaterial == null)
				{
					// A non-empty group supplies its first entry. If that entry is not a
					// MaterialLoadingProperties, the as cast stores null, and the next read tries
					// seeding again.
					if (AtticWallLoadingMaterials.Count > 0)
						ContainedProperties.AtticWallMaterial
							= AtticWallLoadingMaterials[0] as MaterialLoadingProperties;
					else
						ContainedProperties.AtticWallMaterial
							= BuildingCodeProperties.CreateDirectMaterial(
									"Default", UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(28, PressureMeasurementUnit.PoundsPerSquareFeet),
									0.0F, false, MaterialLoadingProperties.PropertyType.AtticWallLoading);
				}
				return ContainedProperties.AtticWallMaterial;
			}
			// Writes through to the model without checks; assigning null makes the next read seed
			// the slot again.
			set => ContainedProperties.AtticWallMaterial = value;
		}

		/// <summary>
		/// Seeds from WallLoadingMaterials, falling back to the same Default material tagged
		/// WallLoading.
		/// </summary>
		[Browsable(false)]
		public MaterialLoadingProperties WallMaterial
		{
			get
			{
				if (ContainedProperties.WallMaterial == null)
				{
					if (WallLoadingMaterials.Count > 0)
						ContainedProperties.WallMaterial
							= WallLoadingMaterials[0] as MaterialLoadingProperties;
					else
						ContainedProperties.WallMaterial
							= BuildingCodeProperties.CreateDirectMaterial(
									"Default", UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(28, PressureMeasurementUnit.PoundsPerSquareFeet),
									0.0F, false, MaterialLoadingProperties.PropertyType.WallLoading);
				}
				return ContainedProperties.WallMaterial;
			}
			set => ContainedProperties.WallMaterial = value;
		}

		/// <summary>
		/// Seeds from AtticFloorLoadingMaterials; the fallback material is tagged FloorLoading, the
		/// same tag FloorLoadingMaterials' key points at.
		/// </summary>
		[Browsable(false)]
		public MaterialLoadingProperties AtticFloorMaterial
		{
			get
			{
				if (ContainedProperties.AtticFloorMaterial == null)
				{
					if (AtticFloorLoadingMaterials.Count > 0)
						ContainedProperties.AtticFloorMaterial
							= AtticFloorLoadingMaterials[0] as MaterialLoadingProperties;
					else
						ContainedProperties.AtticFloorMaterial
							= BuildingCodeProperties.CreateDirectMaterial(
									"Default", UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(28, PressureMeasurementUnit.PoundsPerSquareFeet),
									0.0F, false, MaterialLoadingProperties.PropertyType.FloorLoading);
				}
				return ContainedProperties.AtticFloorMaterial;
			}
			set => ContainedProperties.AtticFloorMaterial = value;
		}

		/// <summary>
		/// Seeds from AtticCeilingLoadingMaterials; the fallback is tagged AtticCeilingLoading.
		/// </summary>
		[Browsable(false)]
		public MaterialLoadingProperties AtticCeilingMaterial
		{
			get
			{
				if (ContainedProperties.AtticCeilingMaterial == null)
				{
					if (AtticCeilingLoadingMaterials.Count > 0)
						ContainedProperties.AtticCeilingMaterial
							= AtticCeilingLoadingMaterials[0] as MaterialLoadingProperties;
					else
						ContainedProperties.AtticCeilingMaterial
							= BuildingCodeProperties.CreateDirectMaterial(
									"Default", UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(28, PressureMeasurementUnit.PoundsPerSquareFeet),
									0.0F, false, MaterialLoadingProperties.PropertyType.AtticCeilingLoading);
				}
				return ContainedProperties.AtticCeilingMaterial;
			}
			set => ContainedProperties.AtticCeilingMaterial = value;
		}

		/// <summary>
		/// Seeds from RoofLoadingMaterials; the fallback is tagged RoofLoading.
		/// </summary>
		[Browsable(false)]
		public MaterialLoadingProperties RoofPlaneMaterial
		{
			get
			{
				if (ContainedProperties.RoofPlaneMaterial == null)
				{
					if (RoofLoadingMaterials.Count > 0)
						ContainedProperties.RoofPlaneMaterial
							= RoofLoadingMaterials[0] as MaterialLoadingProperties;
					else
						ContainedProperties.RoofPlaneMaterial
							= BuildingCodeProperties.CreateDirectMaterial(
									"Default", UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(28, PressureMeasurementUnit.PoundsPerSquareFeet),
									0.0F, false, MaterialLoadingProperties.PropertyType.RoofLoading);
				}
				return ContainedProperties.RoofPlaneMaterial;
			}
			set => ContainedProperties.RoofPlaneMaterial = value;
		}

		/// <summary>
		/// The overhang slot is seeded from the soffit group, and its fallback is tagged
		/// SoffitLoading.
		/// </summary>
		[Browsable(false)]
		public MaterialLoadingProperties RoofOverhangMaterial
		{
			get
			{
				if (ContainedProperties.RoofOverhangMaterial == null)
				{
					if (SoffitLoadingMaterials.Count > 0)
						ContainedProperties.RoofOverhangMaterial
							= SoffitLoadingMaterials[0] as MaterialLoadingProperties;
					else
						ContainedProperties.RoofOverhangMaterial
							= BuildingCodeProperties.CreateDirectMaterial(
									"Default", UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(28, PressureMeasurementUnit.PoundsPerSquareFeet),
									0.0F, false, MaterialLoadingProperties.PropertyType.SoffitLoading);
				}
				return ContainedProperties.RoofOverhangMaterial;
			}
			set => ContainedProperties.RoofOverhangMaterial = value;
		}

		/// <summary>
		/// Seeds from CeilingLoadingMaterials; the fallback is tagged CeilingLoading.
		/// </summary>
		[Browsable(false)]
		public MaterialLoadingProperties CeilingPlaneMaterial
		{
			get
			{
				if (ContainedProperties.CeilingPlaneMaterial == null)
				{
					if (CeilingLoadingMaterials.Count > 0)
						ContainedProperties.CeilingPlaneMaterial
							= CeilingLoadingMaterials[0] as MaterialLoadingProperties;
					else
						ContainedProperties.CeilingPlaneMaterial
							= BuildingCodeProperties.CreateDirectMaterial(
									"Default", UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(28, PressureMeasurementUnit.PoundsPerSquareFeet),
									0.0F, false, MaterialLoadingProperties.PropertyType.CeilingLoading);
				}
				return ContainedProperties.CeilingPlaneMaterial;
			}
			set => ContainedProperties.CeilingPlaneMaterial = value;
		}

		/// <summary>
		/// Seeds from the same ceiling group and uses the same CeilingLoading fallback as
		/// CeilingPlaneMaterial, but stores into its own model slot, so the two values can diverge
		/// after either is set.
		/// </summary>
		[Browsable(false)]
		public MaterialLoadingProperties FloorCeilingPlaneMaterial
		{
			get
			{
				if (ContainedProperties.FloorCeilingPlaneMaterial == null)
				{
					if (CeilingLoadingMaterials.Count > 0)
						ContainedProperties.FloorCeilingPlaneMaterial
							= CeilingLoadingMaterials[0] as MaterialLoadingProperties;
					else
						ContainedProperties.FloorCeilingPlaneMaterial
							= BuildingCodeProperties.CreateDirectMaterial(
									"Default", UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(28, PressureMeasurementUnit.PoundsPerSquareFeet),
									0.0F, false, MaterialLoadingProperties.PropertyType.CeilingLoading);
				}
				return ContainedProperties.FloorCeilingPlaneMaterial;
			}
			set => ContainedProperties.FloorCeilingPlaneMaterial = value;
		}

		/// <summary>
		/// Seeds from GableLoadingMaterials; the fallback is tagged GableLoading.
		/// </summary>
		[Browsable(false)]
		public MaterialLoadingProperties GablePlaneMaterial
		{
			get
			{
				if (ContainedProperties.GablePlaneMaterial == null)
				{
					if (GableLoadingMaterials.Count > 0)
						ContainedProperties.GablePlaneMaterial
							= GableLoadingMaterials[0] as MaterialLoadingProperties;
					else
						ContainedProperties.GablePlaneMaterial
							= BuildingCodeProperties.CreateDirectMaterial(
									"Default", UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(28, PressureMeasurementUnit.PoundsPerSquareFeet),
									0.0F, false, MaterialLoadingProperties.PropertyType.GableLoading);
				}
				return ContainedProperties.GablePlaneMaterial;
			}
			set => ContainedProperties.GablePlaneMaterial = value;
		}

		#endregion // MaterialLoadingProperties
		#endregion
		#endregion


		#region Sensors
		/// <summary>
		/// Returns the collection's category name list as given; derived classes can override it to
		/// narrow which floor live load categories are offered.
		/// </summary>
		[Browsable(false)]
		protected virtual List<string> GetAllowedFloorLiveLoadCategoryStrings(LoadingCategoryPropsCollection floorLiveLoadCategories)
		{
			return floorLiveLoadCategories.LoadCategoryNameList;
		}
		#endregion //Sensors

		#region Gets
		/// <summary>
		/// Description text looked up by name by the DynamicDescription attributes on the ratio
		/// editors; overriding it changes the description for all of them.
		/// </summary>
		[Browsable(false)]
		public virtual string DeflectionRatioDescription => BuildingCodeStrings.ALTroDeflectionRatioDescription.Text();

		/// <summary>
		/// Shared description for every cantilever ratio editor; it is virtual so derived codes can
		/// reword it.
		/// </summary>
		[Browsable(false)]
		public virtual string CantileverDeflectionRatioDescription => BuildingCodeStrings.ALTroCantileverDeflectionRatioDescription.Text();

		/// <summary>
		/// Description used by the two allowable cantilever deflection editors.
		/// </summary>
		[Browsable(false)]
		public virtual string AllowableCantileverDeflectionDescription => BuildingCodeStrings.ALTroAllowableCantileverDeflectionDescription.Text();
		#endregion //Gets
		#endregion //Properties

		#region IHasBaseProperites Members
		/// <summary>
		/// Exposes the wrapped model itself, so callers reach the same object this display edits
		/// rather than a separate copy made here.
		/// </summary>
		[Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            return this.ContainedProperties;
        }
		#endregion //IHasBaseProperites Members
		/// <summary>
		/// Protected access to the wrapped model for derived classes; all member access in this
		/// class goes through it except the CVC picker, which reads the field directly.
		/// </summary>
		[Browsable(false)]
		protected BuildingCodeProperties ContainedProperties
		{
			get
			{
				return this.containedProperties;
			}
		}

		/// <summary>
		/// The grid name and the type name both come from the model's Name, so they always match.
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				return this.ContainedProperties.Name;
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return this.ContainedProperties.Name;
			}
		}

		#region UI Visible
		/// <summary>
		/// The configuration mask is All with three configuration flags cleared, so the picker is
		/// hidden only in those three configurations. RefreshProperties.All asks the grid to reload
		/// every property after a change, which fits the rebuilt composites.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[DynamicCategorySortHint(nameof(CategoryNameGeneral), 1)]
		[LocDisplayName(BuildingCodeStrings.Property_Loading_Standard)]
		[LocDescription(BuildingCodeStrings.Description_Loading_Standard)]
		[DynamicBrowsableConfig(Settings.Configuration.All & ~(Settings.Configuration.ShearWallStandalone | Settings.Configuration.ShearWallImport | Settings.Configuration.HeaderStandalone))]
		[SortHint(2)]
		[ImportBlacklist(ImportFormat.HiDef)]
		public EnumPicker DisplayLoadingStandard
		{
			get
			{
				// Copies the allowed standards into an Enum array because EnumPicker takes Enum
				// values; CopyTo boxes each enum element during the copy.
				LoadingStandardType[] types = ContainedProperties.AllowedLoadingStandardTypes;
				Enum[] allowedValues = new Enum[types.Length];
				types.CopyTo(allowedValues, 0);
				return new EnumPicker((Enum)ContainedProperties.LoadingStandardType, allowedValues);
			}
			set
			{
				// Stores the picked value by casting CurrentData back to LoadingStandardType; a
				// picker holding another enum type would throw here.
				ContainedProperties.LoadingStandardType = (LoadingStandardType)value.CurrentData;
				// Rebuilds the composite children after the type is stored, so they come from
				// whatever LoadingStandardProperties the model now reports.
				ResetComposites();
			}

		}

		#region Deflection
		/// <summary>
		/// Gets or sets the deflection ratio for the Floor Joist...
		/// </summary>
		[SortHint(1)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Joist_Deflection, 90)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsLiveCategory)]
		[DynamicDescription(nameof(DeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity FJLiveDeflectionRatio
		{
			// Builds a new bounded editor on every read, from the stored ratio and the current
			// Ranges bounds, shown to three decimals; the setter keeps only value.Value.
			get
			{
				return new DecimalQuantity(ContainedProperties.FJLiveDeflectionRatio,
								   Ranges.FJLiveLoadMin,
								   Ranges.FJLiveLoadMax, decimalPlaces);
			}
			set
			{
				ContainedProperties.FJLiveDeflectionRatio = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection limit for the Floor Joist...
		/// </summary>
		[SortHint(2)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsLiveLimt)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Joist_Deflection, 90)]
		[LocDescription(BuildingCodeStrings.ALTroDeflectionLimitDescription)]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public Deflection FJLiveDeflectionLimit
		{
			get
			{
				// Deflection editor bounded by the separate limit range, not the ratio range.
				return new Deflection(ContainedProperties.FJLiveDeflectionLimit,
									Ranges.FJLiveLoadLimitMin,
									Ranges.FJLiveLoadLimitMax);
			}
			set
			{
				ContainedProperties.FJLiveDeflectionLimit = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection ratio for the Floor Joist...
		/// </summary>
		[SortHint(3)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Joist_Deflection, 90)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsLiveCantilever)]
		[DynamicDescription(nameof(CantileverDeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity FJLiveCantileverDeflectionRatio
		{
			get
			{
				// The cantilever bounds are half the span bounds. For example, if Ranges gave 360
				// and 960, the editor would accept 180 to 480.
				return new DecimalQuantity(ContainedProperties.FJLiveCantileverDeflectionRatio,
								   Ranges.FJLiveLoadMin/2,
								   Ranges.FJLiveLoadMax/2, decimalPlaces);
			}
			set
			{
				ContainedProperties.FJLiveCantileverDeflectionRatio = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection ratio for the Floor Joist...
		/// </summary>
		[SortHint(4)]
		[LocDisplayName(BuildingCodeStrings.ALLimitsTotalCategory)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Joist_Deflection, 90)]
		[DynamicDescription(nameof(DeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity FJTotalDeflectionRatio
		{
			get
			{
				return new DecimalQuantity(ContainedProperties.FJTotalDeflectionRatio,
								   Ranges.FJTotalLoadMin,
								   Ranges.FJTotalLoadMax, decimalPlaces);
			}
			set
			{
				ContainedProperties.FJTotalDeflectionRatio = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection limit for the Floor Joist...
		/// </summary>
		[SortHint(5)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsTotalLimit)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Joist_Deflection, 90)]
		[LocDescription(BuildingCodeStrings.ALTroDeflectionLimitDescription)]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public Deflection FJTotalDeflectionLimit
		{
			get
			{
				return new Deflection(ContainedProperties.FJTotalDeflectionLimit,
									Ranges.FJTotalLoadLimitMin,
									Ranges.FJTotalLoadLimitMax);
			}
			set
			{
				ContainedProperties.FJTotalDeflectionLimit = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection ratio for the Floor Joist...
		/// </summary>
		[SortHint(6)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Joist_Deflection, 90)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsTotalCantilever)]
		[DynamicDescription(nameof(CantileverDeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity FJTotalCantileverDeflectionRatio
		{
			get
			{
				// Halves the total load bounds in the same way as the live cantilever ratio above.
				return new DecimalQuantity(ContainedProperties.FJTotalCantileverDeflectionRatio,
								   Ranges.FJTotalLoadMin/2,
								   Ranges.FJTotalLoadMax/2, decimalPlaces);
			}
			set
			{
				ContainedProperties.FJTotalCantileverDeflectionRatio = value.Value;
			}
		}

		/// <summary>
		/// Visible under BrowsableAllowableCantileverDeflection rather than the general deflection
		/// flag, so it can be hidden while the other deflection editors stay.
		/// </summary>
		[SortHint(7)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Joist_Deflection, 90)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsLiveAllowable)]
		[DynamicDescription(nameof(AllowableCantileverDeflectionDescription))]
		[DynamicBrowsable(nameof(BrowsableAllowableCantileverDeflection))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public Deflection FJAllowableCantileverDeflection
		{
			get
			{
				// Uses its own allowable cantilever bounds from Ranges.
				return new Deflection(ContainedProperties.FJAllowableCantileverDeflection,
									Ranges.FJAllowableCantileverDeflectionMin,
									Ranges.FJAllowableCantileverDeflectionMax);
			}
			set
			{
				ContainedProperties.FJAllowableCantileverDeflection = value.Value;
			}
		}
		#endregion //Deflection



		/// <summary>
		/// Visible only when IsCanadaBuildingCode is true, and it then behaves differently by code
		/// year in both directions.
		/// </summary>
		[SortHint(8)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Joist_Deflection, 90)]
		[LocDisplayName(BuildingCodeStrings.Property_Definition_CVC_Calculation_Method)]
		[LocDescription(BuildingCodeStrings.Property_Definition_CVC_Calculation_Method_Desc)]
		[DynamicBrowsable(nameof(IsCanadaBuildingCode))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public EnumPicker DisplayCVCCalculationMethod
		{
			get
			{
				// For the four listed NBCC codes the picker is built from the stored method alone,
				// leaving its choices to EnumPicker.
				if (containedProperties.Code == BuildingCodeType.NBCC2015
					|| containedProperties.Code == BuildingCodeType.NBCC2010
					|| containedProperties.Code == BuildingCodeType.NBCC2005
					|| containedProperties.Code == BuildingCodeType.NBCC1995)
				{
					return new EnumPicker(ContainedProperties.FJCVCCalculationMethod);
				}
				else
				{
					// Any other code gets a picker limited to CSA086_19, showing that value
					// whatever the model holds.
					CVCCalculationMethod[] types = { CVCCalculationMethod.CSA086_19 };
					Enum[] allowedValues = new Enum[types.Length];
					types.CopyTo(allowedValues, 0);
					return new EnumPicker(CVCCalculationMethod.CSA086_19, allowedValues);
				}
			}
			set
			{
				// The setter checks the same four codes, so the stored value follows the choices
				// the getter offered.
				if (containedProperties.Code == BuildingCodeType.NBCC2015
					|| containedProperties.Code == BuildingCodeType.NBCC2010
					|| containedProperties.Code == BuildingCodeType.NBCC2005
					|| containedProperties.Code == BuildingCodeType.NBCC1995)
				{
					ContainedProperties.FJCVCCalculationMethod = (CVCCalculationMethod)value.CurrentData;
				}
				else
				{
					// For any other code the setter ignores the picked value and stores CSA086_19,
					// keeping the model in line with the single choice the getter offers.
					ContainedProperties.FJCVCCalculationMethod = CVCCalculationMethod.CSA086_19;
				}
			}
		}

		[SortHint(9)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Joist_Deflection, 90)]
		[LocDisplayName(BuildingCodeStrings.Property_Definition_Continuous_Span_CVC_Calculation)]
		[LocDescription(BuildingCodeStrings.Description_Definition_Continuous_Span_CVC_Calculation)]
		[DynamicBrowsable(nameof(BrowsableContinuousSpanCVCCalculation))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public Percent FJDefinitionContinuousSpanCVCCalculation
		{
			// Fixed bounds of 0 to 80 percent, not taken from Ranges; it is hidden unless
			// BrowsableContinuousSpanCVCCalculation is overridden.
			get
			{
				return new Percent(ContainedProperties.FJDefinitionContinuousSpanCVCCalculation,
								0,
								80);
			}
			set
			{
				ContainedProperties.FJDefinitionContinuousSpanCVCCalculation = value.Value;
			}
		}

		[SortHint(10)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Joist_Deflection, 90)]
		[LocDisplayName(BuildingCodeStrings.Property_Definition_MaximumVibrationLimit)]
		[LocDescription(BuildingCodeStrings.Description_Definition_MaximumVibrationLimit)]
		[DynamicBrowsable(nameof(BrowsableMaximumVibrationLimit))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public Percent DisplayMaximumVibrationLimit
		{
			get
			{
				// Fixed bounds of 50 to 100 percent; the setter stores value.Value with no further
				// check.
				return new Percent(ContainedProperties.FJMaximumVibrationLimit,
								50,
								100);
			}
			set
			{
				ContainedProperties.FJMaximumVibrationLimit = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the vibration span option for the Floor Joist...
		/// </summary>
		[SortHint(11)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Joist_Deflection, 90)]
		[LocDisplayName(BuildingCodeStrings.Property_Definition_VibrationSpanOptions)]
		[LocDescription(BuildingCodeStrings.Property_Definition_VibrationSpanOptionsDesc)]
		[DynamicBrowsable(nameof(IsCanadaBuildingCode))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public EnumPicker DisplayVibrationSpanOption
		{
			// Builds the picker from the stored option; the setter casts CurrentData back to
			// VibrationSpanOptions.
			get
			{
				return new EnumPicker(ContainedProperties.FJVibrationSpanOptions);
			}
			set
			{
				ContainedProperties.FJVibrationSpanOptions = (VibrationSpanOptions)value.CurrentData;
			}
		}


		#region Floor Joist Cantilever
		/// <summary>
		/// Gets or sets the deflection ratio for the Floor Joist...
		/// </summary>
		[SortHint(1)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsLiveCategory)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Beam_Deflection, 100)]
		[DynamicDescription(nameof(DeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity FBLiveDeflectionRatio
		{
			// Floor beam editors mirror the floor joist ones under a category sorted at 100.
			get
			{
				return new DecimalQuantity(ContainedProperties.FBLiveDeflectionRatio,
								   Ranges.FBLiveLoadMin,
								   Ranges.FBLiveLoadMax, decimalPlaces);
			}
			set
			{
				ContainedProperties.FBLiveDeflectionRatio = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection limit for the Floor Joist...
		/// </summary>
		[SortHint(2)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsLiveLimt)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Beam_Deflection, 100)]
		[LocDescription(BuildingCodeStrings.ALTroDeflectionLimitDescription)]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public Deflection FBLiveDeflectionLimit
		{
			get
			{
				return new Deflection(ContainedProperties.FBLiveDeflectionLimit,
									Ranges.FBLiveLoadLimitMin,
									Ranges.FBLiveLoadLimitMax);
			}
			set
			{
				ContainedProperties.FBLiveDeflectionLimit = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection ratio for the Floor Joist...
		/// </summary>
		[SortHint(3)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Beam_Deflection, 100)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsLiveCantilever)]
		[DynamicDescription(nameof(CantileverDeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity FBLiveCantileverDeflectionRatio
		{
			get
			{
				// Unlike the joist, header and roof cantilever ratios, the beam cantilever ratios
				// use their own Ranges bounds instead of halving the span bounds.
				return new DecimalQuantity(ContainedProperties.FBLiveCantileverDeflectionRatio,
								   Ranges.FBCantileverLiveLoadMin,
								   Ranges.FBCantileverLiveLoadMax, decimalPlaces);
			}
			set
			{
				ContainedProperties.FBLiveCantileverDeflectionRatio = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection ratio for the Floor Joist...
		/// </summary>
		[SortHint(4)]
		[LocDisplayName(BuildingCodeStrings.ALLimitsTotalCategory)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Beam_Deflection, 100)]
		[DynamicDescription(nameof(DeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity FBTotalDeflectionRatio
		{
			get
			{
				return new DecimalQuantity(ContainedProperties.FBTotalDeflectionRatio,
								   Ranges.FBTotalLoadMin,
								   Ranges.FBTotalLoadMax, decimalPlaces);
			}
			set
			{
				ContainedProperties.FBTotalDeflectionRatio = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection limit for the Floor Joist...
		/// </summary>
		[SortHint(5)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsTotalLimit)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Beam_Deflection, 100)]
		[LocDescription(BuildingCodeStrings.ALTroDeflectionLimitDescription)]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public Deflection FBTotalDeflectionLimit
		{
			get
			{
				return new Deflection(ContainedProperties.FBTotalDeflectionLimit,
									Ranges.FBTotalLoadLimitMin,
									Ranges.FBTotalLoadLimitMax);
			}
			set
			{
				ContainedProperties.FBTotalDeflectionLimit = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection ratio for the Floor Joist...
		/// </summary>
		[SortHint(6)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Beam_Deflection, 100)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsTotalCantilever)]
		[DynamicDescription(nameof(CantileverDeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity FBTotalCantileverDeflectionRatio
		{
			get
			{
				// Uses the dedicated beam cantilever total bounds, like the live cantilever ratio
				// above.
				return new DecimalQuantity(ContainedProperties.FBTotalCantileverDeflectionRatio,
								   Ranges.FBCantileverTotalLoadMin,
								   Ranges.FBCantileverTotalLoadMax, decimalPlaces);
			}
			set
			{
				ContainedProperties.FBTotalCantileverDeflectionRatio = value.Value;
			}
		}

		[SortHint(7)]
		[CategorySortHint(BuildingCodeStrings.Category_Floor_Beam_Deflection, 100)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsLiveAllowable)]
		[DynamicDescription(nameof(AllowableCantileverDeflectionDescription))]
		[DynamicBrowsable(nameof(BrowsableAllowableCantileverDeflection))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public Deflection FBAllowableCantileverDeflection
		{
			get
			{
				// Like the joist version, this is shown or hidden by
				// BrowsableAllowableCantileverDeflection.
				return new Deflection(ContainedProperties.FBAllowableCantileverDeflection,
									Ranges.FBAllowableCantileverDeflectionMin,
									Ranges.FBAllowableCantileverDeflectionMax);
			}
			set
			{
				ContainedProperties.FBAllowableCantileverDeflection = value.Value;
			}
		}
		#endregion //Floor Joist Cantilever


		#region Header
		/// <summary>
		/// Gets or sets the deflection ratio for the Header...
		/// </summary>
		[SortHint(1)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsLiveCategory)]
		[CategorySortHint(BuildingCodeStrings.Category_Header_Deflection, 110)]
		[DynamicDescription(nameof(DeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity HeaderLiveDeflectionRatio
		{
			// Header editors share the deflection flag and descriptions, under a category sorted
			// at 110.
			get
			{
				return new DecimalQuantity(ContainedProperties.HeaderLiveDeflectionRatio,
								   Ranges.HeaderLiveLoadMin,
								   Ranges.HeaderLiveLoadMax, decimalPlaces);
			}
			set
			{
				ContainedProperties.HeaderLiveDeflectionRatio = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection limit for the Header...
		/// </summary>
		[SortHint(2)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsLiveLimt)]
		[CategorySortHint(BuildingCodeStrings.Category_Header_Deflection, 110)]
		[LocDescription(BuildingCodeStrings.ALTroDeflectionLimitDescription)]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public Deflection HeaderLiveDeflectionLimit
		{
			get
			{
				return new Deflection(ContainedProperties.HeaderLiveDeflectionLimit,
									Ranges.HeaderLiveLoadLimitMin,
									Ranges.HeaderLiveLoadLimitMax);
			}
			set
			{
				ContainedProperties.HeaderLiveDeflectionLimit = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection ratio for the Header...
		/// </summary>
		[SortHint(3)]
		[CategorySortHint(BuildingCodeStrings.Category_Header_Deflection, 110)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsLiveCantilever)]
		[DynamicDescription(nameof(CantileverDeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity HeaderLiveCantileverDeflectionRatio
		{
			get
			{
				// Half the header live bounds, so a header live range of 240 to 720 would give a
				// cantilever range of 120 to 360.
				return new DecimalQuantity(ContainedProperties.HeaderLiveCantileverDeflectionRatio,
								   Ranges.HeaderLiveLoadMin/2,
								   Ranges.HeaderLiveLoadMax/2, decimalPlaces);
			}
			set
			{
				ContainedProperties.HeaderLiveCantileverDeflectionRatio = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection ratio for the Header...
		/// </summary>
		[SortHint(4)]
		[LocDisplayName(BuildingCodeStrings.ALLimitsTotalCategory)]
		[CategorySortHint(BuildingCodeStrings.Category_Header_Deflection, 110)]
		[DynamicDescription(nameof(DeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity HeaderTotalDeflectionRatio
		{
			get
			{
				return new DecimalQuantity(ContainedProperties.HeaderTotalDeflectionRatio,
								   Ranges.HeaderTotalLoadMin,
								   Ranges.HeaderTotalLoadMax, decimalPlaces);
			}
			set
			{
				ContainedProperties.HeaderTotalDeflectionRatio = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection limit for the Header...
		/// </summary>
		[SortHint(5)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsTotalLimit)]
		[CategorySortHint(BuildingCodeStrings.Category_Header_Deflection, 110)]
		[LocDescription(BuildingCodeStrings.ALTroDeflectionLimitDescription)]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public Deflection HeaderTotalDeflectionLimit
		{
			get
			{
				return new Deflection(ContainedProperties.HeaderTotalDeflectionLimit,
									Ranges.HeaderTotalLoadLimitMin,
									Ranges.HeaderTotalLoadLimitMax);
			}
			set
			{
				ContainedProperties.HeaderTotalDeflectionLimit = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection ratio for the Header...
		/// </summary>
		[SortHint(6)]
		[CategorySortHint(BuildingCodeStrings.Category_Header_Deflection, 110)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsTotalCantilever)]
		[DynamicDescription(nameof(CantileverDeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity HeaderTotalCantileverDeflectionRatio
		{
			get
			{
				// Half the header total bounds, the same halving rule as the live cantilever
				// ratio.
				return new DecimalQuantity(ContainedProperties.HeaderTotalCantileverDeflectionRatio,
								   Ranges.HeaderTotalLoadMin/2,
								   Ranges.HeaderTotalLoadMax/2, decimalPlaces);
			}
			set
			{
				ContainedProperties.HeaderTotalCantileverDeflectionRatio = value.Value;
			}
		}
		#endregion //Header

		#region Roof Member
		/// <summary>
		/// Gets or sets the deflection ratio for the Roof Member...
		/// </summary>
		[SortHint(1)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsLiveCategory)]
		[CategorySortHint(BuildingCodeStrings.Category_Roof_Member_Deflection, CategoryRoofMemberDeflection)]
		[DynamicDescription(nameof(DeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity RoofLiveDeflectionRatio
		{
			// Roof member editors use the protected CategoryRoofMemberDeflection sort value
			// instead of a literal.
			get
			{
				return new DecimalQuantity(ContainedProperties.RoofLiveDeflectionRatio,
								   Ranges.RoofLiveLoadMin,
								   Ranges.RoofLiveLoadMax, decimalPlaces);
			}
			set
			{
				ContainedProperties.RoofLiveDeflectionRatio = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection limit for the Roof Member...
		/// </summary>
		[SortHint(2)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsLiveLimt)]
		[CategorySortHint(BuildingCodeStrings.Category_Roof_Member_Deflection, CategoryRoofMemberDeflection)]
		[LocDescription(BuildingCodeStrings.ALTroDeflectionLimitDescription)]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public Deflection RoofLiveDeflectionLimit
		{
			get
			{
				return new Deflection(ContainedProperties.RoofLiveDeflectionLimit,
									Ranges.RoofLiveLoadLimitMin,
									Ranges.RoofLiveLoadLimitMax);
			}
			set
			{
				ContainedProperties.RoofLiveDeflectionLimit = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection ratio for the Roof Member...
		/// </summary>
		[SortHint(3)]
		[CategorySortHint(BuildingCodeStrings.Category_Roof_Member_Deflection, CategoryRoofMemberDeflection)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsLiveCantilever)]
		[DynamicDescription(nameof(CantileverDeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity RoofLiveCantileverDeflectionRatio
		{
			get
			{
				// Half the roof live bounds, so the roof cantilever range moves whenever Ranges
				// changes the span range.
				return new DecimalQuantity(ContainedProperties.RoofLiveCantileverDeflectionRatio,
								   Ranges.RoofLiveLoadMin/2,
								   Ranges.RoofLiveLoadMax/2, decimalPlaces);
			}
			set
			{
				ContainedProperties.RoofLiveCantileverDeflectionRatio = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection ratio for the Roof Member...
		/// </summary>
		[SortHint(4)]
		[LocDisplayName(BuildingCodeStrings.ALLimitsTotalCategory)]
		[CategorySortHint(BuildingCodeStrings.Category_Roof_Member_Deflection, CategoryRoofMemberDeflection)]
		[DynamicDescription(nameof(DeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity RoofTotalDeflectionRatio
		{
			get
			{
				return new DecimalQuantity(ContainedProperties.RoofTotalDeflectionRatio,
								   Ranges.RoofTotalLoadMin,
								   Ranges.RoofTotalLoadMax, decimalPlaces);
			}
			set
			{
				ContainedProperties.RoofTotalDeflectionRatio = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection limit for the Roof Member...
		/// </summary>
		[SortHint(5)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsTotalLimit)]
		[CategorySortHint(BuildingCodeStrings.Category_Roof_Member_Deflection, CategoryRoofMemberDeflection)]
		[LocDescription(BuildingCodeStrings.ALTroDeflectionLimitDescription)]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public Deflection RoofTotalDeflectionLimit
		{
			get
			{
				return new Deflection(ContainedProperties.RoofTotalDeflectionLimit,
									Ranges.RoofTotalLoadLimitMin,
									Ranges.RoofTotalLoadLimitMax);
			}
			set
			{
				ContainedProperties.RoofTotalDeflectionLimit = value.Value;
			}
		}

		/// <summary>
		/// Gets or sets the deflection ratio for the Roof Member...
		/// </summary>
		[SortHint(6)]
		[CategorySortHint(BuildingCodeStrings.Category_Roof_Member_Deflection, CategoryRoofMemberDeflection)]
		[LocDisplayName(BuildingCodeStrings.ALTroLimitsTotalCantilever)]
		[DynamicDescription(nameof(CantileverDeflectionRatioDescription))]
		[DynamicBrowsable(nameof(BrowsableDeflectionSettings))]
		[ImportBlacklist(ImportFormat.HiDef)]
		public DecimalQuantity RoofTotalCantileverDeflectionRatio
		{
			get
			{
				// Half the roof total bounds; the setter stores the edited value without
				// reapplying the range.
				return new DecimalQuantity(ContainedProperties.RoofTotalCantileverDeflectionRatio,
								   Ranges.RoofTotalLoadMin/2,
								   Ranges.RoofTotalLoadMax/2, decimalPlaces);
			}
			set
			{
				ContainedProperties.RoofTotalCantileverDeflectionRatio = value.Value;
			}
		}
		#endregion //Roof Member

		#endregion //UI Visible
	}
}
