using System;
using System.Collections.Generic;
using System.ComponentModel;

using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.BuildingCode.NBCC.SpaceEncapsulation;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Utilities;

using static LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings;

namespace LormeNix.Engineering.BuildingCode.NBCC.Display
{
	/// <summary>
	/// The object model to be displayed to the user for the NBCC loading standard.
	/// </summary>
	[Serializable]
	internal class DisplayNBCCLoadingStandardProperties : DisplayPropertiesBase
	{
		/// <summary>
		/// Which procure for wind load calculation to use.
		/// </summary>
		public enum WindLoadCalculationProcedure
		{
			/// <summary>
			/// Static.
			/// </summary>
			[LocDisplayName(WindLoadCalculationProcedure_Static)]
			Static
		}
		#region Data Members
		/// <summary>
		/// The contained properties
		/// </summary>
		private LoadingStandardPropertiesNBCC containedProps;
		/// <summary>
		/// A string expandable picker for all the ground heights, used to change it dynamically
		/// </summary>
		private StringInputExpandablePicker<Distance> displayGroundHeights;
		#endregion // Data Members

		#region Constructors and Destructors
		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayNBCCLoadingStandardProperties"/> class.
		/// </summary>
		/// <param name="props">The props.</param>
		public DisplayNBCCLoadingStandardProperties(LoadingStandardPropertiesNBCC props)
		{
			// A null props is rejected here because every property reads through ContainedProps
			// without a null check.
			if (props == null)
			{
				throw new ArgumentNullException("Passed in a null properties to display loading standard NBCC properties constructor.");
			}
			this.containedProps = props;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The properties contained within this display collection if exists. Used by engineering service to retrieve
		/// the properties from the display collection and data binding.
		/// </summary>
		/// <value>The NBCC loading standard properties.</value>
		[Browsable(false)]
		internal LoadingStandardPropertiesNBCC ContainedProps
		{
			get { return containedProps; }
		}
		#region Read-Only
		/// <summary>
		/// If the global location data is defined.
		/// </summary>
		/// <value><c>true</c> if this instance is location defined; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool IsLocationDefined
		{
			get { return this.ContainedProps.LocData.IsLocationDefined; }
		}
		/// <summary>
		/// Indicates if the importance category is read-only.
		/// </summary>
		/// <value><c>true</c> if [readonly importance category]; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool ReadonlyImportanceCategory
		{
			// With one allowable level there is nothing to choose, so the picker is shown locked.
			get { return this.ContainedProps.AllowableImportanceLevels.Length == 1; }
		}
		/// <summary>
		/// Indicates when the commercial sub-category should be shown.  Only when is residential lower category.
		/// </summary>
		/// <value><c>true</c> if [show importance category commercial]; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool ShowImportanceCategoryCommercial
		{
			// The commercial sub-category is shown only for residential properties, and in that
			// case ReadonlyImportanceCategoryCommercial also locks it.
			get { return this.IsResidential; }
		}
		/// <summary>
		/// Get if the opening category is read only. 
		/// Got to mimic this from loading.
		/// </summary>
		[Browsable(false)]
		public bool ReadonlyOpeningCategory
		{
			// This mirrors the OpeningCategory getter: the field is locked only once Category 3
			// has been reached under the restricted case.
			get { bool isReadOnly = false;
				if (IsOnlyOpeningCategoryThreeSettable() &&
					this.ContainedProps.OpeningCategory == OpeningConditions.Category3)
					isReadOnly = true;
				return isReadOnly;
			}
		}
		/// <summary>
		/// Is only opening category threee settable.
		/// </summary>
		/// <returns></returns>
		private bool IsOnlyOpeningCategoryThreeSettable()
		{
			return ((this.ContainedProps.LoadingStandard == LoadingStandardType.NBCCCommercial2010 ||
				this.ContainedProps.LoadingStandard == LoadingStandardType.NBCCCommercial2010) &&
				(this.ContainedProps.ImportanceLevel == NBCCImportanceCategory.CommercialPostDisaster) &&
				(!Settings.ApplicationSettings.IsSystemTrace));
		}
		/// <summary>
		/// Show the hills and escarpment for the display.
		/// </summary>
		/// <value><c>true</c> if [show hills and escarpment]; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool ShowHillsAndEscarpment
		{
			get { return this.ContainedProps.ConsiderHillsAndEscarpments; }
		}
		/// <summary>
		/// Show the commercial sub-category if does not map to local type.
		/// </summary>
		/// <value><c>true</c> if [show importance category commercial if does not map to local type]; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool ReadonlyImportanceCategoryCommercial
		{
			get { return this.IsResidential; }
		}
		/// <summary>
		/// Whether to show terrain upwind length.
		/// </summary>
		[Browsable(false)]
		public bool ShowRoughTerrainUpwardExtent
		{
			get { return this.ContainedProps.Terrain == TerrainType.Rough; }
		}
		/// <summary>
		/// Gets a value indicating whether [readonly roof exposure].
		/// </summary>
		/// <value><c>true</c> if [readonly roof exposure]; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool ReadonlyRoofExposure
		{
			get
			{
				// Post-disaster and emergency shelter categories fix the roof exposure, so the
				// user cannot change it.
				if (this.ContainedProps.ImportanceLevel == NBCCImportanceCategory.CommercialPostDisaster
					|| this.ContainedProps.ImportanceLevel == NBCCImportanceCategory.CommercialEmergencyShelter)
					return true;
				return false;
			}
		} 
		/// <summary>
		/// Gets a value indicating whether [readonly partial snow] is show for user.
		/// </summary>
		/// <value><c>true</c> if [readonly partial snow]; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool ReadonlyPartialSnow
		{
			get
			{
				// Under NBCC 2015 partial snow is both hidden and read-only; the browsable getter
				// below is the inverse of this one.
				if (this.ContainedProps.LoadingStandard == LoadingStandardType.NBCCCommercial2015
					|| this.ContainedProps.LoadingStandard == LoadingStandardType.NBCCCommercial2015)
					return true;
				return false;
			}
		}
		/// <summary>
		/// Gets a value indicating whether [browsableonly partial snow] is show for user.
		/// </summary>
		/// <value><c>true</c> if [read onlyonly partial snow]; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool BrowsableonlyPartialSnow
		{
			get
			{
				if (this.ContainedProps.LoadingStandard == LoadingStandardType.NBCCCommercial2015
					|| this.ContainedProps.LoadingStandard == LoadingStandardType.NBCCCommercial2015)
					return false;
				return true;
			}
		}
		/// <summary>
		/// Gets a value indicating whether [readonly pattern snow] is show for user.
		/// </summary>
		/// <value><c>true</c> if [readonly pattern snow]; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool ReadonlyPatternSnow
		{
			get
			{
				// Same NBCC 2015 rule as partial snow, applied to pattern snow.
				if (this.ContainedProps.LoadingStandard == LoadingStandardType.NBCCCommercial2015
					|| this.ContainedProps.LoadingStandard == LoadingStandardType.NBCCCommercial2015)
					return true;
				return false;
			}
		}
		/// <summary>
		/// Gets a value indicating whether [browsableonly pattern snow] is show for user.
		/// </summary>
		/// <value><c>true</c> if [read onlyonly pattern snow]; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool BrowsableonlyPatternSnow
		{
			get
			{
				if (this.ContainedProps.LoadingStandard == LoadingStandardType.NBCCCommercial2015
					|| this.ContainedProps.LoadingStandard == LoadingStandardType.NBCCCommercial2015)
					return false;
				return true;
			}
		}
		/// <summary>
		/// If this DisplayNBCCLoadingStandardProperties is Part4, returns true. If part9, false.
		/// </summary>
		/// <value><c>true</c> if this instance NotIs part4; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool IsPart4
		{
			get { return this.ContainedProps.IsPart4; }
		}
		/// <summary>
		/// If this display NBCC loading standard properties is for a farm building.
		/// </summary>
		/// <value><c>true</c> if this instance NotIs farm; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool IsFarm
		{
			// Farm status comes from the runtime type of the contained properties.
			get { return this.ContainedProps is NBCCPart4FarmLoadingStandardProperties; }
		}
		/// <summary>
		/// Gets a value indicating whether this instance is residencial.
		/// </summary>
		/// <value><c>true</c> if this instance is residencial; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool IsResidential
		{
			// Residential status comes from the runtime type; it drives labels, indenting and
			// which fields are shown throughout this class.
			get { return this.ContainedProps is NBCCPart9ResidentialLoadingStandardPropertiesBase; }
		}
		/// <summary>
		/// Get display name slope reduction based on residential or not.
		/// </summary>
		[Browsable(false)]
		public string DisplayName_SlopeReduction
		{
			get { if (this.IsResidential) return Strings.Text(NBCCSnow_SlopeReduction);
				return Strings.Text(NBCCSnow_SlopeReduction);
			}
		}
		/// <summary>
		/// Gets the display name.
		/// </summary>
		[Browsable(false)]
		public string DisplayName_RoofSurface
		{
			get { if (this.IsResidential) return Strings.Text(NBCCSnow_RoofSurface);
				return Strings.Text(NBCCSnow_RoofSurface);
			}
		}
		/// <summary>
		/// Gets the display name.
		/// </summary>
		[Browsable(false)]
		public string DisplayName_RoofExposure
		{
			get { if (this.IsResidential) return Strings.Text(NBCCSnow_RoofExposure);
				return Strings.Text(NBCCSnow_RoofExposure);
			}
		}
		/// <summary>
		/// Gets the display name for the partial snow.
		/// </summary>
		/// <value>The name of the display.</value>
		[Browsable(false)]
		public string DisplayName_GeneratePartialSnow
		{
			get { if (this.IsResidential) return Strings.Text(NBCCSnow_GeneratePartialSnow);
				return Strings.Text(NBCCSnow_ConsiderUnbalanced);
			}
		}
		/// <summary>
		/// Gets the display name for the pattern snow.
		/// </summary>
		/// <value>The name of the display.</value>
		[Browsable(false)]
		public string DisplayName_GeneratePatternSnow
		{
			get { return Strings.Text(NBCCSnow_GeneratePatternSnow); }
		}
		#endregion // Read-Only
		#region Read/Write
		#region Extra functions to manage the display of the wind
		/// <summary>
		/// Description that says to consider wind loading based on residential.
		/// </summary>
		[Browsable(false)]
		public string Description_ConsiderWindLoading
		{
			get { if (this.IsResidential) return Strings.Text(LOC_WIND_SPEED_SITE_RESIDENTIAL_658);
				return Strings.Text(LOC_WIND_SPEED_SITE_COMMERCIAL_657);
			}
		}
		/// <summary>
		/// Gets the name of the display.
		/// </summary>
		[Browsable(false)]
		public string DisplayName_WindLoadingProcedure
		{
			get { if (this.IsResidential) return Strings.Text(NBCCWind_WindLoadingProcedure);
				return Strings.Text(NBCCWind_WindLoadingProcedure_Part4);
			}
		}
		/// <summary>
		/// Ground Direction / Number of Directions. Similar to above
		/// </summary>
		[Browsable(false)]
		public string DisplayName_WindDirectionCount
		{
			get { if (this.IsResidential) return Strings.Text(NBCCWind_WindDirectionCount);
				return Strings.Text(NBCCWind_WindDirectionCount_Part4);
			}
		}
		/// <summary>
		/// Gets the name of the display.
		/// </summary>
		[Browsable(false)]
		public string DisplayName_ReferenceVelocityPressure
		{
			get { if (this.IsResidential) return Strings.Text(LOC_WIND_SPEED_RESIDENTIAL_666);
				return Strings.Text(NBCCWind_ReferenceVelocityPressure);
			}
		}
		/// <summary>
		/// Gets the name of the display.
		/// </summary>
		[Browsable(false)]
		public string DisplayName_OpeningCategory
		{
			get { if (this.IsResidential) return Strings.Text(NBCCWind_OpeningCategory);
				return Strings.Text(NBCCWind_OpeningCategory_Part4);
			}
		}
		/// <summary>
		/// Gets the name of the display.
		/// </summary>
		[Browsable(false)]
		public string DisplayName_HillsAndEscarpment
		{
			get { if (this.IsResidential) return Strings.Text(NBCCWind_ConsiderHillsAndEscarpments);
				return Strings.Text(NBCCWind_ConsiderHillsAndEscarpments);
			}
		}
		/// <summary>
		/// Gets the name of the display.
		/// </summary>
		[Browsable(false)]
		public string DisplayName_Terrain
		{
			get { if (this.IsResidential) return Strings.Text(NBCCWind_HillsAndEscarpment);
				return Strings.Text(NBCCWind_HillsAndEscarpment_Part4);
			}
		}
		/// <summary>
		/// Gets the name of the display.
		/// </summary>
		[Browsable(false)]
		public string DisplayName_RoughTerrainUpwardExtent
		{
			get { if (this.IsResidential) return Strings.Text(NBCCWind_RoughTerrainUpwardExtent);
				return Strings.Text(NBCCWind_RoughTerrainUpwardExtent_Part4);
			}
		}
		#endregion // Extra functions to manage the display of the wind
		/// <summary>
		/// Size to indent by.
		/// </summary>
		[Browsable(false)]
		public uint NameIndentSize
		{
			// Residential fields are indented one level beneath the residential grouping.
			get { if (this.IsResidential) return 1;
				return 0;
			}
		}
		/// <summary>
		/// Gets the display property name.
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			// The full type name is used as the display name so that each instance of this type
			// compares as the same kind.
			get { return typeof(DisplayNBCCLoadingStandardProperties).ToString(); }
		}
		/// <summary>
		/// Gets the display property type name.
		/// used by Compare to component
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return typeof(DisplayNBCCLoadingStandardProperties).ToString(); }
		}
		#endregion // Read/Write
		#endregion // Properties

		#region Methods
		/// <summary>
		/// Gets the contained properties.
		/// </summary>
		/// <returns>
		/// The BaseProperties object, null if one doesn't exist.
		/// </returns>
		public override PropertiesBase GetBaseProperties()
		{
			return this.ContainedProps;
		}
		#endregion // Methods

		#region Importance
		/// <summary>
		/// Gets or sets the Importance Category.
		/// </summary>
		/// <value>
		/// The Importance Category data type.
		/// </value>
		[SortHint(3)]
		[DynamicReadOnly(nameof(ReadonlyImportanceCategory))]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(BuildingCodeStrings.Loads, 1)]
		[LocDisplayName(NBCCLoadStandardProps_ImportanceCategory)]
		[LocDescription(NBCCLoadStandardProps_ImportanceCategory_Desc)]
		public EnumPicker ImportanceCategory
		{
			get
			{
				// The allowable levels are copied into an Enum array because EnumPicker takes Enum
				// values rather than the specific enum type.
				NBCCImportanceCategory[] values = this.ContainedProps.AllowableImportanceLevels;
				Enum[] enums = new Enum[values.Length];
				values.CopyTo(enums, 0);
				return new EnumPicker(this.ContainedProps.ImportanceLevel, enums);
			}
			set { this.ContainedProps.ImportanceLevel = (NBCCImportanceCategory)((EnumPicker)value).CurrentData; }
		}
		/// <summary>
		/// Gets or sets the Importance Category.
		/// </summary>
		/// <value>
		/// The Importance Category data type.
		/// </value>
		[SortHint(4)]
		[DisplayNameIndent(1)]
		[DynamicReadOnly(nameof(ReadonlyImportanceCategoryCommercial))]
		[DynamicBrowsable(nameof(ShowImportanceCategoryCommercial))]
		[CategorySortHint(BuildingCodeStrings.Loads, 1)]
		[LocDisplayName(NBCCLoadStandardProps_ImportanceCategory_Part4)]
		[LocDescription(NBCCLoadStandardProps_ImportanceCategory_Desc)]
		public EnumPicker ImportanceCategoryCommercial
		{
			get
			{
				// The commercial sub-category always offers these four commercial levels, whatever
				// the allowable levels are.
				var values = new NBCCImportanceCategory[] { NBCCImportanceCategory.CommercialLow, NBCCImportanceCategory.CommercialNormal, NBCCImportanceCategory.CommercialEmergencyShelter,
					NBCCImportanceCategory.CommercialPostDisaster};
				Enum[] enums = new Enum[values.Length];
				values.CopyTo(enums, 0);
				return new EnumPicker(this.ContainedProps.ImportanceLevelCommercial, enums);
			}
			set { this.ContainedProps.ImportanceLevelCommercial = (NBCCImportanceCategory)((EnumPicker)value).CurrentData; }
		}
		#endregion

		#region Snow
		/// <summary>
		/// Gets or sets the consider unbalanced.
		/// </summary>
		/// <value>The consider unbalanced.</value>
		[SortHint(1)]
		[DynamicReadOnly(nameof(IsPart4))]
		[CategorySortHint(BuildingCodeStrings.Category_Snow, 4)]
		[LocDisplayName(NBCCSnow_ConsiderUnbalanced)]
		[LocDescription(NBCCSnow_ConsiderUnbalanced_Desc)]
		public YesNo DisplayConsiderUnbalanced
		{
			get { return new YesNo(ContainedProps.ConsiderUnbalancedSnow); }
			set { ContainedProps.ConsiderUnbalancedSnow = value.Value; }
		}
		/// <summary>
		/// Gets or sets the ground snow load.
		/// </summary>
		/// <value>The ground snow load.</value>
		[SortHint(3)]
		[DynamicReadOnly(nameof(IsLocationDefined))]
		[CategorySortHint(BuildingCodeStrings.Category_Snow, 4)]
		[LocDisplayName(NBCCSnow_GroundSnowLoad)]
		[LocDescription(NBCCSnow_GroundSnowLoad_Desc)]
		public AreaLoad DisplayGroundSnowLoad
		{
			// Ground snow load is limited to 0 to 1000 psf, converted to internal units; it is
			// read-only once a location supplies it.
			get { return new AreaLoad(this.ContainedProps.GroundSnowLoad, 0.0f, UnitsAPI.ConvertToInternal(1000.0f, PressureMeasurementUnit.PoundsPerSquareFeet)); }
			set { ContainedProps.GroundSnowLoad = value.Value; }
		}
		/// <summary>
		/// Gets or sets the rain load.
		/// </summary>
		/// <value>The rain load.</value>
		[SortHint(5)]
		[DynamicReadOnly(nameof(IsLocationDefined))]
		[CategorySortHint(BuildingCodeStrings.Category_Snow, 4)]
		[LocDisplayName(NBCCSnow_RainLoad)]
		[LocDescription(NBCCSnow_RainLoad_Desc)]
		public AreaLoad DisplayRainLoad
		{
			get { return new AreaLoad(this.ContainedProps.RainLoad, 0.0f, UnitsAPI.ConvertToInternal(1000.0f, PressureMeasurementUnit.PoundsPerSquareFeet)); }
			set { ContainedProps.RainLoad = value.Value; }
		}
		#region Display name of ground snow depends on residential
		/// <summary>
		/// Gets or sets the slope reduction.
		/// </summary>
		/// <value>The slope reduction.</value>
		[SortHint(8)]
		[DynamicNameIndent(nameof(NameIndentSize))]
		[CategorySortHint(BuildingCodeStrings.Category_Snow, 4)]
		[DynamicDisplayName(nameof(DisplayName_SlopeReduction))]
		[LocDescription(NBCCSnow_SlopeReduction_Desc)]
		public YesNo DisplaySlopeReduction
		{
			get { return new YesNo(this.ContainedProps.SlopeReduction); }
			set { this.ContainedProps.SlopeReduction = value.Value; }
		}
		/// <summary>
		/// Gets or sets the roof surface.
		/// </summary>
		/// <value>The roof surface.</value>
		[SortHint(11)]
		[DynamicNameIndent(nameof(NameIndentSize))]
		[CategorySortHint(BuildingCodeStrings.Category_Snow, 4)]
		[DynamicDisplayName(nameof(DisplayName_RoofSurface))]
		[LocDescription(NBCCSnow_RoofSurface_Desc)]
		public EnumPicker DisplayRoofSurface
		{
			get { return new EnumPicker(this.ContainedProps.RoofSurface); }
			set { this.ContainedProps.RoofSurface = (RoofSurfaceType)((EnumPicker)value).CurrentData; }
		}
		/// <summary>
		/// Gets or sets the roof exposure.
		/// </summary>
		/// <value>The roof exposure.</value>
		[SortHint(14)]
		[DynamicReadOnly(nameof(ReadonlyRoofExposure))]
		[DynamicNameIndent(nameof(NameIndentSize))]
		[CategorySortHint(BuildingCodeStrings.Category_Snow, 4)]
		[DynamicDisplayName(nameof(DisplayName_RoofExposure))]
		[LocDescription(NBCCSnow_RoofExposure_Desc)]
		public EnumPicker DisplayRoofExposure
		{
			get { return new EnumPicker(this.ContainedProps.RoofExposure); }
			set { this.ContainedProps.RoofExposure = (RoofExposureType)((EnumPicker)value).CurrentData; }
		}
		/// <summary>
		/// Gets or sets the generate partial snow.
		/// </summary>
		/// <value>The generate partial snow.</value>
		[SortHint(15)]
		[DynamicReadOnly(nameof(ReadonlyPartialSnow))]
		[DynamicBrowsable(nameof(BrowsableonlyPartialSnow))]
		[DynamicNameIndent(nameof(NameIndentSize))]
		[CategorySortHint(BuildingCodeStrings.Category_Snow, 4)]
		[DynamicDisplayName(nameof(DisplayName_GeneratePartialSnow))]
		[LocDescription(BuildingCodeStrings.NBCCSnow_GeneratePartialSnow_Desc)]
		public YesNo DisplayGeneratePartialSnow
		{
			get { return new YesNo(this.ContainedProps.GeneratePartialSnowLoadcases); }
			set { this.ContainedProps.GeneratePartialSnowLoadcases = value.Value; }
		}
		/// <summary>
		/// Gets or sets the generate pattern snow.
		/// </summary>
		/// <value>The generate pattern snow.</value>
		[SortHint(16)]
		[DynamicReadOnly(nameof(ReadonlyPatternSnow))]
		[DynamicBrowsable(nameof(BrowsableonlyPatternSnow))]
		[CategorySortHint(BuildingCodeStrings.Category_Snow, 4)]
		[DynamicDisplayName(nameof(DisplayName_GeneratePatternSnow))]
		[LocDescription(BuildingCodeStrings.NBCCSnow_GeneratePatternSnow_Desc)]
		public YesNo DisplayGeneratePatternSnow
		{
			get { return new YesNo(this.ContainedProps.GeneratePatternSnowLoadcases); }
			set { this.ContainedProps.GeneratePatternSnowLoadcases = value.Value; }
		}
		#endregion // Display name of ground snow depends on residential
		#endregion

		#region Wind
		/// <summary>
		/// Gets or sets the consider wind loading.
		/// </summary>
		/// <value>The consider wind loading.</value>
		[SortHint(1)]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(BuildingCodeStrings.LOC_WIND_SPEED_STATIC_231, 5)]
		[LocDisplayName(NBCCWind_ConsiderWindLoading)]
		[DynamicDescription(nameof(Description_ConsiderWindLoading))]
		public EnumPicker ConsiderWindLoading
		{
			get
			{
				if (!this.IsResidential)
				{
					// For non-residential use the default option is not offered: a stored default
					// is moved to OnlyPart4 before the picker is built, so reading this property
					// can change the contained properties, and the default entry is removed.
					if (this.containedProps.ConsiderWindLoading == default(WindConsiderationOptions))
						this.containedProps.ConsiderWindLoading = WindConsiderationOptions.OnlyPart4;
					EnumPicker picker = new EnumPicker(this.containedProps.ConsiderWindLoading);
					// The loop runs from the last index down so that RemoveAt does not shift
					// entries that have not been visited yet.
					for (int index = picker.Contents.Count - 1; index >= 0; index--)
					{
						WindConsiderationOptions option = (WindConsiderationOptions)picker.Contents[index].data;
						// The stored value is no longer the default here, so only the second
						// branch applies and it removes the default entry.
						if (this.containedProps.ConsiderWindLoading == default(WindConsiderationOptions) && option != default(WindConsiderationOptions))
						{
							picker.RemoveAt(index);
						}
						else if (this.containedProps.ConsiderWindLoading != default(WindConsiderationOptions) && option == default(WindConsiderationOptions))
						{
							picker.RemoveAt(index);
						}
					}
					return picker;
				}
				// Residential use gets the full unfiltered list and the getter leaves the stored
				// value untouched.
				return new EnumPicker(this.ContainedProps.ConsiderWindLoading);
			}
			set
			{
				this.ContainedProps.ConsiderWindLoading = (WindConsiderationOptions)((EnumPicker)value).CurrentData;
			}
		}
		/// <summary>
		/// Gets or sets the wind loading procedure.
		/// </summary>
		/// <value>The wind loading procedure.</value>
		[SortHint(3)]
		[ReadOnly(true)]
		[DynamicNameIndent(nameof(NameIndentSize))]
		[CategorySortHint(BuildingCodeStrings.LOC_WIND_SPEED_STATIC_231, 5)]
		[DynamicDisplayName(nameof(DisplayName_WindLoadingProcedure))]
		[LocDescription(BuildingCodeStrings.WindLoadCalculationProcedure_Static)]
		public EnumPicker WindLoadingProcedure
		{
			get { return new EnumPicker(WindLoadCalculationProcedure.Static); }
		}
		#region Wind direction
		/// <summary>
		/// Gets or sets the number of wind directions.
		/// </summary>
		[SortHint(5)]
		[RefreshProperties(RefreshProperties.All)]
		[DynamicNameIndent(nameof(NameIndentSize))]
		[CategorySortHint(BuildingCodeStrings.LOC_WIND_SPEED_STATIC_231, 5)]
		[DynamicDisplayName(nameof(DisplayName_WindDirectionCount))]
		[LocDescription(NBCCWind_WindDirectionCount_Desc)]
		public EnumPicker WindDirectionCount
		{
			get
			{
				return new EnumPicker(this.ContainedProps.WindDirectionCount);
			}
			set
			{
				this.ContainedProps.WindDirectionCount = (NumberOfWindDirections)((EnumPicker)value).CurrentData;
				// Dropping the cached picker forces DisplayGroundHeights to rebuild with the new
				// direction count; without it the grid would keep showing the old set of
				// directions.
				this.displayGroundHeights = null;
			}
		}
		/// <summary>
		/// Gets the ground heights.
		/// </summary>
		[SortHint(7)]
		[CategorySortHint(BuildingCodeStrings.LOC_WIND_SPEED_STATIC_231, 5)]
		[LocDisplayName(LOC_HEIGHT_OF_THE_WALL_DIRECTION_626)]
		[LocDescription(LOC_HEIGHT_OF_THE_WALL_DIRECTION_627)]
		public StringInputExpandablePicker<Distance> DisplayGroundHeights
		{
			get
			{
				// The picker is built once and cached so the child-changed handler stays attached
				// to the same instance the grid edits.
				if (this.displayGroundHeights == null)
				{
					this.displayGroundHeights = new StringInputExpandablePicker<Distance>();
					// Each ground height is limited to plus or minus 30 feet, converted to
					// internal units.
					float minDis = UnitsAPI.ConvertToInternal(-30.0f, LengthMeasurementUnit.Feet);
					float maxDis = UnitsAPI.ConvertToInternal(30.0f, LengthMeasurementUnit.Feet);
					foreach (Direction direction in DirectionUtils.GetCardinalsAndOrdinals())
					{
						// With one wind direction all cardinal and ordinal directions are listed;
						// otherwise only the cardinals are, and their values are copied to the
						// matching ordinals on set.
						if ((this.ContainedProps.WindDirectionCount == NumberOfWindDirections.One) ||
							(DirectionUtils.IsCardinal(direction)))
						{
							Distance property = new Distance(ContainedProps.GroundHeights[direction], minDis, maxDis);
							string name = EnumDataExtractor.ExtractDisplayName(direction);
							this.displayGroundHeights.AddChildProperty(property, name, name);
						}
					}
					// Edits to a child value come back through this event and are written to the
					// contained properties by the setter.
					this.displayGroundHeights.ChildPropertyChangedEvent += this.GroundHeightsChildPropertyChanged;
				}
				return this.displayGroundHeights;
			}
			set
			{
				// The new picker is kept as the cache so later reads return the edited instance.
				this.displayGroundHeights = value;
				foreach (Direction direction in DirectionUtils.GetCardinalsAndOrdinals())
				{
					string name = EnumDataExtractor.ExtractDisplayName(direction);
					// Only directions present in the picker are written; directions left out keep
					// their stored heights.
					if (value.ContainsChildProperty(name))
					{
						// Get rid of unit type and place the data into the contained properties
						Distance tempValue = value.GetChildPropertyValue(name);
						ContainedProps.GroundHeights[direction] = tempValue.Value;

						// Set the matching secondary Decimal for the ground heights.
						if (this.ContainedProps.WindDirectionCount != NumberOfWindDirections.One)
						{
							Direction matchingSecondaryDirection = DirectionUtils.GetMatchingAlternative(direction);
							ContainedProps.GroundHeights[matchingSecondaryDirection] = tempValue.Value;
						}
					}
				}
			}
		}
		/// <summary>
		/// Handles a change of a ground height child property.
		/// </summary>
		/// <param name="sender">The sender.</param>
		private void GroundHeightsChildPropertyChanged(StringInputExpandablePicker<Distance> sender)
		{
			// Assigning the sender back through the property setter is what pushes a single child
			// edit into the stored heights.
			this.DisplayGroundHeights = sender;
		}
		#endregion
		/// <summary>
		/// The ground reference velocity pressure.
		/// </summary>
		[SortHint(10)]
		[DynamicReadOnly(nameof(IsLocationDefined))]
		[DynamicNameIndent(nameof(NameIndentSize))]
		[CategorySortHint(BuildingCodeStrings.LOC_WIND_SPEED_STATIC_231, 5)]
		[DynamicDisplayName(nameof(DisplayName_ReferenceVelocityPressure))]
		[LocDescription(NBCCWind_ReferenceVelocityPressure_Desc)]
		public AreaLoad WindVelocityPressure
		{
			get { return new AreaLoad(this.ContainedProps.WindVelocityPressure, 0.0f, UnitsAPI.ConvertToInternal(1000.0f, PressureMeasurementUnit.PoundsPerSquareFeet)); }
			set { this.ContainedProps.WindVelocityPressure = value.Value; }
		}
		/// <summary>
		/// Gets or sets the opening category.
		/// </summary>
		/// <value>The opening category.</value>
		[SortHint(15)]
		[DynamicReadOnly(nameof(ReadonlyOpeningCategory))]
		[DynamicNameIndent(nameof(NameIndentSize))]
		[CategorySortHint(BuildingCodeStrings.LOC_WIND_SPEED_STATIC_231, 5)]
		[DynamicDisplayName(nameof(DisplayName_OpeningCategory))]
		[LocDescription(NBCCWind_OpeningCategory_Desc)]
		public EnumPicker OpeningCategory
		{
			get
			{
				// Under NBCC 2010 with the commercial post-disaster category, and only when the
				// system trace setting is off, the choice is narrowed toward Category 3.
				if (this.IsOnlyOpeningCategoryThreeSettable())
				{
					// A value other than Category 3 stays selectable alongside Category 3, so the
					// user can move to Category 3; once Category 3 is chosen it is the only entry
					// and ReadonlyOpeningCategory locks it.
					if (this.ContainedProps.OpeningCategory != OpeningConditions.Category3)
					{ // If already primary need to make it settable
						return new EnumPicker(this.ContainedProps.OpeningCategory, new Enum[] { this.ContainedProps.OpeningCategory, OpeningConditions.Category3 });
					}
					else // (this.OpeningCategory == OpeningConditions.Category3)
						return new EnumPicker(this.ContainedProps.OpeningCategory, new Enum[] { OpeningConditions.Category3 });
				}
				return new EnumPicker(this.ContainedProps.OpeningCategory);
			}
			set { this.ContainedProps.OpeningCategory = (OpeningConditions)((EnumPicker)value).CurrentData; }
		}
		/// <summary>
		/// Gets or sets the hills and escarpments.
		/// </summary>
		/// <value>The hills and escarpments.</value>
		[SortHint(19)]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(BuildingCodeStrings.LOC_WIND_SPEED_STATIC_231, 5)]
		[LocDisplayName(NBCCWind_ConsiderHillsAndEscarpments)]
		[LocDescription(NBCCWind_ConsiderHillsAndEscarpments_Desc)]
		public YesNo ConsiderHillsAndEscarpments
		{
			get { return new YesNo(this.ContainedProps.ConsiderHillsAndEscarpments); }
			set { this.ContainedProps.ConsiderHillsAndEscarpments = value.Value; }
		}
		/// <summary>
		/// Gets or sets the modifier.
		/// </summary>
		/// <value>The modifier.</value>
		[SortHint(20)]
		[DynamicNameIndent(nameof(NameIndentSize))]
		[DynamicBrowsable(nameof(ShowHillsAndEscarpment))]
		[CategorySortHint(BuildingCodeStrings.LOC_WIND_SPEED_STATIC_231, 5)]
		[DynamicDisplayName(nameof(DisplayName_HillsAndEscarpment))]
        [LocDescription(Property_Topographic_Factor)]
		public DecimalQuantity HillsAndEscarpment
		{
			// The topographic multiplier is limited to the range 0.5 to 10.
			get { return new DecimalQuantity(this.ContainedProps.ModifiedExposureFactor, 0.5f, 10.0f); }
			set { this.ContainedProps.ModifiedExposureFactor = value.Value; }
		}
		/// <summary>
		/// Gets or sets the terrain.
		/// </summary>
		/// <value>The terrain.</value>
		[SortHint(25)]
		[DynamicNameIndent(nameof(NameIndentSize))]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(BuildingCodeStrings.LOC_WIND_SPEED_STATIC_231, 5)]
		[DynamicDisplayName(nameof(DisplayName_Terrain))]
		[LocDescription(NBCCWind_HillsAndEscarpment_Desc)]
		public EnumPicker Terrain
		{
			get { return new EnumPicker(this.ContainedProps.Terrain); }
			set { this.ContainedProps.Terrain = (TerrainType)((EnumPicker)value).CurrentData; }
		}
		/// <summary>
		/// Gets or sets the rough terrain upward extent.
		/// </summary>
		/// <value>The rough terrain upward extent.</value>
		[SortHint(30)]
		[DynamicBrowsable(nameof(ShowRoughTerrainUpwardExtent))]
		[DynamicNameIndent(nameof(NameIndentSize))]
		[CategorySortHint(BuildingCodeStrings.LOC_WIND_SPEED_STATIC_231, 5)]
		[DynamicDisplayName(nameof(DisplayName_RoughTerrainUpwardExtent))]
		[LocDescription(NBCCWind_RoughTerrainUpwardExtent_Desc)]
		public BigDistance RoughTerrainUpwardExtent
		{
			get
			{
				// The upwind extent is limited to 0 to 1 km; the variable holds the maximum
				// despite its name.
				float minDis = UnitsAPI.ConvertToInternal(1.0f, LengthMeasurementUnit.Kilometer);
				return new BigDistance(this.ContainedProps.RoughTerrainUpwardExtent, 0.0f, minDis) { UseHugeDistanceFormat = true };
			}
			set { this.ContainedProps.RoughTerrainUpwardExtent = value.Value; }
		}
		/// <summary>
		/// Gets or sets the wind on roof top for uplift.
		/// </summary>
		/// <value>The wind on roof top for uplift.</value>
		[SortHint(35)]
		[CategorySortHint(BuildingCodeStrings.LOC_WIND_SPEED_STATIC_231, 5)]
		[LocDisplayName(NBCCWind_RoofTopDeadForUplift)]
		[LocDescription(NBCCWind_RoofTopDeadForUplift_Desc)]
		public AreaLoad DisplayWindRoofTopDeadForUplift
		{
			// The top chord uplift dead load cannot exceed the roof top chord dead load.
			get { return new AreaLoad((float)this.ContainedProps.WindMaxTopDead, 0.0f, (float)this.ContainedProps.RoofTopChordDeadLoad); }
			set { this.ContainedProps.WindMaxTopDead = value.Value; }
		}
		/// <summary>
		/// Gets or sets the WindRoofBotDeadForUplift.
		/// </summary>
		/// <value>The unfactored Wind Roof BotDeadForUplift load.</value>
		[SortHint(40)]
		[CategorySortHint(BuildingCodeStrings.LOC_WIND_SPEED_STATIC_231, 5)]
		[LocDisplayName(NBCCWind_RoofBotDeadForUplift)]
		[LocDescription(NBCCWind_RoofBotDeadForUplift_Desc)]
		public AreaLoad DisplayWindRoofBotDeadForUplift
		{
			// The bottom chord uplift dead load cannot exceed the roof bottom chord dead load.
			get { return new AreaLoad((float)this.ContainedProps.WindMaxBotDead, 0.0f, (float)this.ContainedProps.RoofBottomChordDeadLoad); }
			set { this.ContainedProps.WindMaxBotDead = value.Value; }
		}
		#endregion
	}
}
