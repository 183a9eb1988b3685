/*
 * Builds the property-grid categories for US building code settings: a General category for
 * loading standard, design code, construction type, occupancy or risk category, exposure category
 * and latitude/longitude, an Extended Chord Bearing category for newer design codes, and a Loads
 * To Apply category. Each entry is registered on the supplied display settings, gets its filter,
 * converter, read-only and visibility rules, and is then added to its category. Most pseudo
 * properties cast the NA properties object to the IBC type and read or write nested engineering
 * properties. Every new category takes the next value of the shared _categoryCounter, so the order
 * in which the setup methods run decides the category order.
 */
using LormeNix.Defaults;
using LoadingStandardType = LormeNix.Engineering.BuildingCode.LoadingStandardType;
using ImportanceFactor = LormeNix.Engineering.BuildingCode.ASCE.ImportanceFactor;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.EOR;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Settings;
using System;
using System.Linq;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public partial class DisplayBuildingCodeSettingsUS : DisplayBuildingCodeSettingsNA
	{
		protected override DisplayCategory SetupGeneral(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			// Pre-incrementing the shared counter gives this category the next position after any
			// category created before it.
			DisplayCategory displayCategory = new DisplayCategory("General", ++_categoryCounter);
			ConfigurablePropertyDisplaySetting<BuildingCodePropertiesNA, LoadingStandardType> configurablePropertyDisplaySetting = displaySettings.Get((BuildingCodePropertiesNA c) => c.LoadingStandardType);
			// The allowed list comes from the instance's own _buildingCodeProperties, not from the
			// object being edited, so the choice is fixed when the grid is set up.
			configurablePropertyDisplaySetting.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, ((BuildingCodePropertiesIBC)_buildingCodeProperties).AllowedLoadingStandardTypes));
			// With a single allowed standard there is nothing to pick, so the field is shown but
			// locked.
			configurablePropertyDisplaySetting.ReadOnlyIf((BuildingCodePropertiesNA c) => ((BuildingCodePropertiesIBC)_buildingCodeProperties).AllowedLoadingStandardTypes.Length == 1);
			configurablePropertyDisplaySetting.TypeConverter(typeof(EnumToDisplayTypeConverter<LoadingStandardType>));
			displayCategory.AddAndUpdateProperty(configurablePropertyDisplaySetting);
			// Writes go through SetDesignCode rather than plain assignment, so anything that
			// method does runs on every edit from the grid.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DesignCode> pseudoPropertyDisplaySetting = displaySettings.RegisterPseudoProperty("DesignCodeNA", (BuildingCodePropertiesNA c) => ((BuildingCodePropertiesIBC)c).DesignCode, delegate (BuildingCodePropertiesNA c, DesignCode v)
			{
				((BuildingCodePropertiesIBC)c).SetDesignCode(v);
			});
			pseudoPropertyDisplaySetting.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, _availableDesignCodes));
			// Locked when only one design code is available, in the same way as the loading
			// standard.
			pseudoPropertyDisplaySetting.ReadOnlyIf((BuildingCodePropertiesNA c) => _availableDesignCodes.Count == 1);
			pseudoPropertyDisplaySetting.TypeConverter(typeof(EnumToDisplayTypeConverter<DesignCode>));
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting);
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, ConstructionType> pseudoPropertyDisplaySetting2 = displaySettings.RegisterPseudoProperty("ConstructionTypeNA", (BuildingCodePropertiesNA c) => ((BuildingCodePropertiesIBC)c).EORProperties.ConstructionType, delegate (BuildingCodePropertiesNA c, ConstructionType v)
			{
				((BuildingCodePropertiesIBC)c).EORProperties.ConstructionType = v;
			});
			pseudoPropertyDisplaySetting2.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, _availableConstructionTypes));
			pseudoPropertyDisplaySetting2.TypeConverter(typeof(EnumToDisplayTypeConverter<ConstructionType>));
			// Takes the flag's value once, at setup, whereas the other visibility rules are given
			// as lambdas over the edited object.
			pseudoPropertyDisplaySetting2.Browsable(ApplicationSettings.IsEORVertical);
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting2);
			// Occupancy category and the risk category below use opposite tests of
			// IsASCE710OrLater, so exactly one of the two is visible for any object.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, USOccupancyCategory> pseudoPropertyDisplaySetting3 = displaySettings.RegisterPseudoProperty("USOccupancyCategory", (BuildingCodePropertiesNA c) => GetUSOccupancyCategory(((BuildingCodePropertiesIBC)c).OccupancyCategory), SetOccupancyCategory);
			pseudoPropertyDisplaySetting3.BrowsableIf((BuildingCodePropertiesNA c) => !LoadingUtilsNA.IsASCE710OrLater(c));
			pseudoPropertyDisplaySetting3.TypeConverter(typeof(EnumToDisplayTypeConverter<USOccupancyCategory>));
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting3);
			// Risk category is read from the ASCE importance factor rather than from
			// OccupancyCategory; its setter writes both.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, USOccupancyCategory> pseudoPropertyDisplaySetting4 = displaySettings.RegisterPseudoProperty("USRiskCategory", (BuildingCodePropertiesNA c) => GetGeneralImportanceFactor(((BuildingCodePropertiesIBC)c).ASCEProperties.ImportanceFactor), SetGeneralImportanceFactor);
			pseudoPropertyDisplaySetting4.BrowsableIf((BuildingCodePropertiesNA c) => LoadingUtilsNA.IsASCE710OrLater(c));
			pseudoPropertyDisplaySetting4.TypeConverter(typeof(EnumToDisplayTypeConverter<USOccupancyCategory>));
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting4);
			// Reading this property can change data: GetExposureCategory replaces a stored
			// category that is not in the available list.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, ExposureCategory> pseudoPropertyDisplaySetting5 = displaySettings.RegisterPseudoProperty("ExposureCategory", (BuildingCodePropertiesNA c) => GetExposureCategory((BuildingCodePropertiesIBC)c, _availableExposureCategories, _excludedRoofExposureCategories), delegate (BuildingCodePropertiesNA c, ExposureCategory value)
			{
				SetExposureCategory(c, value, _excludedRoofExposureCategories);
			});
			pseudoPropertyDisplaySetting5.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Include, _availableExposureCategories));
			pseudoPropertyDisplaySetting5.TypeConverter(typeof(EnumToDisplayTypeConverter<ExposureCategory>));
			pseudoPropertyDisplaySetting5.BrowsableIf((BuildingCodePropertiesNA c) => ((BuildingCodePropertiesIBC)c).ASCEProperties.WindLoadingStandardType != WindLoadingStandardType.WIND_NOT_DEFINED);
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting5);
			// Captured by the getter below, so the array is built on the first read, bound to the
			// object passed then, and reused on later reads.
			DisplayArray<BuildingCodePropertiesNA, DecimalQuantity> lat = null;
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DisplayArray<BuildingCodePropertiesNA, DecimalQuantity>> pseudoPropertyDisplaySetting6 = displaySettings.RegisterPseudoProperty("LatitudeLongitude", (BuildingCodePropertiesNA c) =>
			{
				if (lat == null)
				{
					lat = new DisplayArray<BuildingCodePropertiesNA, DecimalQuantity>(c);
					// Latitude is wrapped with -90 and 90 and longitude below with -180 and 180;
					// each item's own setter writes back to the EOR properties.
					TransientDisplayProperty<BuildingCodePropertiesNA, DecimalQuantity> item = new TransientDisplayProperty<BuildingCodePropertiesNA, DecimalQuantity>("Latitude", (BuildingCodePropertiesNA e) => new DecimalQuantity(((BuildingCodePropertiesIBC)e).EORProperties.Latitude, -90f, 90f, 4), delegate (BuildingCodePropertiesNA e, DecimalQuantity value)
					{
						((BuildingCodePropertiesIBC)e).EORProperties.Latitude = value.Value;
					});
					lat.Add(item);
					item = new TransientDisplayProperty<BuildingCodePropertiesNA, DecimalQuantity>("Longitude", (BuildingCodePropertiesNA e) => new DecimalQuantity(((BuildingCodePropertiesIBC)e).EORProperties.Longitude, -180f, 180f, 4), delegate (BuildingCodePropertiesNA e, DecimalQuantity value)
					{
						((BuildingCodePropertiesIBC)e).EORProperties.Longitude = value.Value;
					});
					lat.Add(item);
				}
				// The outer setter is empty because edits arrive through the setters of the two
				// items, not by replacing the array.
				return lat;
			}, delegate (BuildingCodePropertiesNA c, DisplayArray<BuildingCodePropertiesNA, DecimalQuantity> value)
			{
			});
			pseudoPropertyDisplaySetting6.BrowsableIf((BuildingCodePropertiesNA c) => ApplicationSettings.IsEORVertical);
			pseudoPropertyDisplaySetting6.TypeConverter(typeof(DecimalQuantityArrayConverter));
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting6);
			return displayCategory;
		}

		/// <summary>
		/// Maps a category to an importance factor: Commercial gives Assembly_Halls, Agricultural
		/// gives Farm_Buildings, Essential gives Essential_Facilities, and any other category gives
		/// General_Construction.
		/// </summary>
		private static void SetGeneralImportanceFactor(BuildingCodePropertiesNA bcProps, USOccupancyCategory category)
		{
			ImportanceFactor importanceFactor = ((category == USOccupancyCategory.Commercial) ? ImportanceFactor.Assembly_Halls : ((category == USOccupancyCategory.Agricultural) ? ImportanceFactor.Farm_Buildings : ((category != USOccupancyCategory.Essential) ? ImportanceFactor.General_Construction : ImportanceFactor.Essential_Facilities)));
			// An object that is not the IBC type is left unchanged, with no error.
			if (bcProps is BuildingCodePropertiesIBC buildingCodePropertiesIBC)
			{
				buildingCodePropertiesIBC.ASCEProperties.ImportanceFactor = importanceFactor;
				buildingCodePropertiesIBC.OccupancyCategory = ConvertUSOccupancyCategory(category);
				// Runs after both the importance factor and the occupancy category are stored, so
				// the I0 factors are recomputed from the new values.
				BuildingCodeSettingsUtilsNA.UpdateI0Factors(bcProps);
			}
		}

		/// <summary>
		/// Reverse of SetGeneralImportanceFactor; General_Construction and any unlisted factor read
		/// back as Residential, so a non-Residential category that maps to General_Construction is
		/// shown as Residential.
		/// </summary>
		private static USOccupancyCategory GetGeneralImportanceFactor(ImportanceFactor factor)
		{
			switch (factor)
			{
			case ImportanceFactor.Assembly_Halls:
				return USOccupancyCategory.Commercial;
			case ImportanceFactor.Farm_Buildings:
				return USOccupancyCategory.Agricultural;
			case ImportanceFactor.Essential_Facilities:
				return USOccupancyCategory.Essential;
			default:
				// Any factor not matched above falls through to this branch.
				return USOccupancyCategory.Residential;
			}
		}

		/// <summary>
		/// Keeps the stored exposure category inside the available list: a value not in the list is
		/// replaced by the first entry, which also rebuilds the excluded roof categories. An empty
		/// list makes the indexer throw.
		/// </summary>
		internal static ExposureCategory GetExposureCategory(BuildingCodePropertiesIBC bcs, System.Collections.Generic.List<Enum> availableExposureCategories, System.Collections.Generic.List<Enum> excludedRoofExposureCategories)
		{
			if (!availableExposureCategories.Contains(bcs.ASCEProperties.ExposureCategoryEng))
			{
				// The element is unboxed through object, so each list entry must hold an
				// ExposureCategory value.
				SetExposureCategory(bcs, (ExposureCategory)(object)availableExposureCategories[0], excludedRoofExposureCategories);
			}
			return bcs.ASCEProperties.ExposureCategoryEng;
		}

		internal static void SetExposureCategory(BuildingCodePropertiesNA bcs, ExposureCategory value, System.Collections.Generic.List<Enum> excludedRoofExposureCategories)
		{
			((BuildingCodePropertiesIBC)bcs).ASCEProperties.ExposureCategoryEng = value;
			// The list is cleared and rebuilt on every set, so it only ever reflects the latest
			// value: SnowLoadingOnly excludes FullyExposed, and any other value leaves the list
			// empty.
			excludedRoofExposureCategories.Clear();
			if (value == ExposureCategory.SnowLoadingOnly)
			{
				excludedRoofExposureCategories.Add(RoofExposureCategory.FullyExposed);
				// A roof left at FullyExposed would be in the excluded list, so it is moved to
				// PartiallyExposed.
				if (((BuildingCodePropertiesIBC)bcs).LoadingOptions.RoofExposureCategory == RoofExposureCategory.FullyExposed)
				{
					((BuildingCodePropertiesIBC)bcs).LoadingOptions.RoofExposureCategory = RoofExposureCategory.PartiallyExposed;
				}
			}
		}

		/// <summary>
		/// Returns null unless the instance's design code is TPI 2022 or later, so callers must
		/// handle a missing category; the counter advances only when the category is created.
		/// </summary>
		private DisplayCategory SetUpExtendedChordBearing(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			if (BuildingCodeSettingsUtilsNA.IsTPI2022OrLaterDesignCode(_buildingCodeProperties.DesignCode))
			{
				DisplayCategory displayCategory = new DisplayCategory("Extended Chord Bearing", ++_categoryCounter);
				// The bool flag is wrapped in YesNo for display and unwrapped on write.
				PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> configurablePropertyDisplaySetting = displaySettings.RegisterPseudoProperty("UseWaneModFactorYesNo", (BuildingCodePropertiesNA c) => new YesNo(c.UseWaneFactor), delegate (BuildingCodePropertiesNA c, YesNo value)
				{
					c.UseWaneFactor = value.Value;
				});
				displayCategory.AddAndUpdateProperty(configurablePropertyDisplaySetting);
				PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AnalyticalDesignMethodEndChoice> configurablePropertyDisplaySetting2 = displaySettings.RegisterPseudoProperty("AnalyticalDesignMethodEndChoice", (BuildingCodePropertiesNA c) => c.AnalyticalDesignMethodEnd, delegate (BuildingCodePropertiesNA c, AnalyticalDesignMethodEndChoice value)
				{
					c.AnalyticalDesignMethodEnd = value;
				});
				configurablePropertyDisplaySetting2.TypeConverter(typeof(EnumToDisplayTypeConverter<AnalyticalDesignMethodEndChoice>));
				displayCategory.AddAndUpdateProperty(configurablePropertyDisplaySetting2);
				return displayCategory;
			}
			return null;
		}

		private DisplayCategory SetupLoadsToApply(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			DisplayCategory displayCategory = new DisplayCategory("Loading General - Loads To Apply", ++_categoryCounter);
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, int> configurablePropertyDisplaySetting = displaySettings.RegisterPseudoProperty("AltLCFact", (BuildingCodePropertiesNA c) => ((BuildingCodePropertiesIBC)c).LoadingOptions.AltLCFact, delegate (BuildingCodePropertiesNA c, int value)
			{
				((BuildingCodePropertiesIBC)c).LoadingOptions.AltLCFact = value;
			});
			configurablePropertyDisplaySetting.TypeConverter(typeof(LoadCombinationReductionConverter));
			// Locked when manual loads are selected without dead-only concurrent loads, or, for
			// users who are not expert engineering users, under multiple live-load reduction,
			// Florida 2010 or Florida 2013-and-later codes.
			configurablePropertyDisplaySetting.ReadOnlyIf((BuildingCodePropertiesNA c) => (((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadsSelected && !((BuildingCodePropertiesIBC)c).LoadingOptions.ManOnlyDeadConcurrentLoads) || (LoadingUtilsNA.IsMultipleLLReductionWindLiveBuildingCode(c.BuildingCodeEng) && !ProfessionalLicense.IsExpertEngineeringUser) || (LoadingUtilsNA.IsFlorida2010BuildingCode(c.BuildingCodeEng) && !ProfessionalLicense.IsExpertEngineeringUser) || (LoadingUtilsNA.IsFlorida2013BuildingCodeOrLater(c.BuildingCodeEng) && !ProfessionalLicense.IsExpertEngineeringUser));
			// Hidden when no reductions are available for the current settings.
			configurablePropertyDisplaySetting.BrowsableIf((BuildingCodePropertiesNA c) => ShowLoadCombinationReductions(c));
			displayCategory.AddAndUpdateProperty(configurablePropertyDisplaySetting);
			return displayCategory;
		}

		/// <summary>
		/// Forces the reduction factor to 2 under multiple live-load reduction codes; under any
		/// other code AltLCFact is left as it is.
		/// </summary>
		internal static void AdjustedLCR(BuildingCodePropertiesIBC bcs)
		{
			if (LoadingUtilsNA.IsMultipleLLReductionWindLiveBuildingCode(bcs.BuildingCodeEng))
			{
				bcs.LoadingOptions.AltLCFact = 2;
			}
		}

		private static bool ShowLoadCombinationReductions(BuildingCodePropertiesNA bcs)
		{
			// True when the available reduction list has at least one entry.
			return LoadingIniUtilsNA.GetAvailableLoadCombinationReductionsEx(bcs).Length != 0;
		}
	}
}
