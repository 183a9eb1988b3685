/*
 * Builds the display categories for the Canadian building code settings: commercial roof
 * deflection limits, AC, sprinkler, moving-load, stabilizer, MDSM girder, depth-of-soil and
 * geometry loading. Each method creates a DisplayCategory numbered by pre-incrementing the shared
 * _categoryCounter, so the order in which the methods run sets the category numbers. Most
 * properties are pseudo properties registered on the display settings. Their getter and setter
 * lambdas go through MappingHelperGet and MappingHelperSet onto the loading standard properties,
 * and each getter is given a default value.
 */
using System.Collections.Generic;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Engineering.BuildingCode.NBCC.Basic;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.TrussBase;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.BuildingCode.NorthAmerica.Loading;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public partial class DisplayBuildingCodeSettingsCA : DisplayBuildingCodeSettingsNA
	{
		/// <summary>
		/// Produces three categories, Live, Total and Dead, in that order. The loop index that
		/// picks the category is also passed as memberTypeIdx to the property makers. Each category
		/// gets 9 load types with two properties each, so 18 properties per category and 54 in all.
		/// </summary>
		protected void SetupROOFAltDeflectionLimits(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, List<DisplayCategory> categories)
		{
			// Replace the regular roof deflection limits with the alternatives for Commercial

			var deflectionCategories = new[] {
				new DisplayCategory("Roof Live Deflection Limits (Commercial)", ++_categoryCounter),
				new DisplayCategory("Roof Total Deflection Limits (Commercial)", ++_categoryCounter),
				new DisplayCategory("Roof Dead Deflection Limits (Commercial)", ++_categoryCounter)
			};

			for (int memberTypeIdx = 0; memberTypeIdx < 3; memberTypeIdx++)
			{
				var deflectionCategory = deflectionCategories[memberTypeIdx];

				for (int loadTypeIdx = 0; loadTypeIdx < 9; loadTypeIdx++)
				{
					// l/r
					var propertyL = MakeLOverRDisplayProperty(displaySettings, TrussApplicationType.Roof, memberTypeIdx, loadTypeIdx, "CA", true);
					deflectionCategory.AddAndUpdateProperty(propertyL);

					// absolute
					var propertyAbs = MakeAbsoluteDeflectionDisplayProperty(displaySettings, TrussApplicationType.Roof, memberTypeIdx, loadTypeIdx, "CA", true);
					deflectionCategory.AddAndUpdateProperty(propertyAbs);
				}
			}

			// The categories are appended to the caller's list only after all of them are filled,
			// and they keep the Live, Total, Dead order.
			foreach (var cat in deflectionCategories)
			{
				categories.Add(cat);
			}
		}

		/// <summary>
		/// Both conditions must hold: the base class must allow alternative deflection and the
		/// occupancy must be Commercial. Any other occupancy hides these limits.
		/// </summary>
		protected override bool ShouldAlternativeDeflectionBeBrowsable(BuildingCodePropertiesNA buildingCodeProperties)
		{
			return base.ShouldAlternativeDeflectionBeBrowsable(buildingCodeProperties) && buildingCodeProperties.OccupancyCategory == OccupancyCategory.Commercial;
		}
		protected override DisplayCategory SetupACLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			var loadACCategory = new DisplayCategory("Loading - AC", ++_categoryCounter);
			// The available water-tank chord types held by the class are passed along so the AC
			// setup can offer them.
			LoadACUtils.SetUpACLoadCA(displaySettings, _availableWaterTankChordTypes, loadACCategory);
			return loadACCategory;
		}


		protected override DisplayCategory SetupSprinklerLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			var loadSprinklerCategory = new DisplayCategory("Loading - Sprinkler", ++_categoryCounter);
			// The last argument tells the sprinkler setup whether a truss is attached.
			LoadSprinklerUtils.SetUpSprinklerCA(displaySettings, loadSprinklerCategory, _aTruss != null);
			return loadSprinklerCategory;
		}

		/// <summary>
		/// Inside this method, _aTruss is the parameter, which hides the class member of the same
		/// name.
		/// </summary>
		protected override DisplayCategory SetupMovingOfficeLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, ITruss _aTruss)
		{
			var category = new DisplayCategory("Loading - Moving Load", ++_categoryCounter);
			// asNBCC is null when the properties are not NBCC, and then neither roof moving load
			// is added. Examples: with no truss and NBCC2010, floor, roof-beam and roof-truss
			// loads are added. With a truss and NBCC2005, only the roof-truss load is added. With
			// a truss and non-NBCC properties, the category comes back empty.
			var asNBCC = _buildingCodeProperties as BuildingCodePropertiesNBCC;

			if (_aTruss == null)
			{
				LoadMovingOfficeUtils.SetUpFloorMovingOfficeLoadCA(displaySettings, category);

				// NBCC2005, NBCC2010
				if ((asNBCC != null) && (asNBCC.Code >= BuildingCodeType.NBCC2005))
				{
					LoadMovingOfficeUtils.SetUpRoofBeamMovingLoadCA(displaySettings, category);
				}
			}

			// NBCC2005, NBCC2010
			if ((asNBCC != null) && (asNBCC.Code >= BuildingCodeType.NBCC2005))
			{
				// The roof-truss moving load depends only on the code edition, not on whether a
				// truss is given.
				LoadMovingOfficeUtils.SetUpRoofTrussMovingLoadCA(displaySettings, category);
			}

			return category;
		}

		protected override DisplayCategory SetupStabilizerLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			var stabilizerCategory = new DisplayCategory("Loading - Stabilizer", ++_categoryCounter);

			// The getter packs the current load with its minimum and maximum, taken from elements
			// 0 and 1 of GetMinMaxStabilizerInstallationLoad. The setter writes back only Value,
			// so the bounds are never stored.
			var pseudoStabilizerInstallationLoad = displaySettings.RegisterPseudoProperty("StabilizerInstallationLoad",
				(bc) => MappingHelperGet<ForcePerUnitLength, LoadingStandardPropertiesNBCC>(bc.LoadingStandardProperties, x =>
					new ForcePerUnitLength(
						(float)x.StabilizerInstallationLoad,
						(float)(x.GetMinMaxStabilizerInstallationLoad[0]),
						(float)(x.GetMinMaxStabilizerInstallationLoad[1])),
					new ForcePerUnitLength(0f, 0f, 0f)),
				(bc, value) => MappingHelperSet<ForcePerUnitLength, LoadingStandardPropertiesNBCC>(bc.LoadingStandardProperties, (x, v) => x.StabilizerInstallationLoad = v.Value, value));
			stabilizerCategory.AddAndUpdateProperty(pseudoStabilizerInstallationLoad);

			return stabilizerCategory;
		}



		private DisplayCategory SetupMDSMGirderLoad(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			var category = new DisplayCategory("Loading Advanced - MDSM Girder Loading", ++_categoryCounter);

			// The property is read-only and typed against the NA loading properties. Its default
			// is ConditionMaximum, and the enum converter controls how the value is displayed.
			var pseudoNumberOfRepeatingLoads = displaySettings.RegisterPseudoProperty("MDSMGirderLoad",
				(bc) => MappingHelperGet<MDSMLayoutLoadedTrussDesignMethodsEnum, LoadingStandardPropertiesNA>(bc.LoadingStandardProperties, x => x.MDSMLayoutLoadedTrussDesignMethod, MDSMLayoutLoadedTrussDesignMethodsEnum.ConditionMaximum),
				(bc, value) => MappingHelperSet<MDSMLayoutLoadedTrussDesignMethodsEnum, LoadingStandardPropertiesNA>(bc.LoadingStandardProperties, (x, v) => x.MDSMLayoutLoadedTrussDesignMethod = v, value));
			pseudoNumberOfRepeatingLoads.ReadOnly(true);
			pseudoNumberOfRepeatingLoads.TypeConverter(typeof(EnumToDisplayTypeConverter<MDSMLayoutLoadedTrussDesignMethodsEnum>));
			category.AddAndUpdateProperty(pseudoNumberOfRepeatingLoads);

			return category;
		}

		private DisplayCategory SetupDepthOfSoil(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			var category = new DisplayCategory("Loading Advanced - Depth Of Soil", ++_categoryCounter);

			float minValue = 0f;
			// The allowed depth runs from 0 to 10 inches, converted into internal length units.
			float maxValue = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(10f, LengthMeasurementUnit.Inch);

			var pseudoDepthOfSoil = displaySettings.RegisterPseudoProperty("DepthOfSoil",
				(bc) => MappingHelperGet<Distance, LoadingStandardPropertiesNBCC>(bc.LoadingStandardProperties, x =>
					new Distance(
						x.DepthOfSoil,
						minValue,
						maxValue),
					new Distance(0f, 0f, 0f)),
				(bc, value) => MappingHelperSet<Distance, LoadingStandardPropertiesNBCC>(bc.LoadingStandardProperties, (x, v) => x.DepthOfSoil = v.Value, value));
			category.AddAndUpdateProperty(pseudoDepthOfSoil);

			return category;
		}
		protected override DisplayCategory SetupGeometry(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			var geomCategory = new DisplayCategory("Loading - Geometry", ++_categoryCounter);
			// tryGetTruss is null when there is no truss or it lacks this interface. In that case
			// Browsable is never called for the geometry properties.
			var tryGetTruss = _aTruss as IBuildingCodeDisplayTrussNA;

			// The flag is inverted: Yes is shown when PiggyBackTruss is false, and choosing Yes
			// stores PiggyBackTruss = false.
			var pseudoActivateTransversePitch = displaySettings.RegisterPseudoProperty("ActivateTransversePitch",
				(bc) => MappingHelperGet<YesNo, LoadingStandardPropertiesNBCC>(bc.LoadingStandardProperties,
					(x) => new YesNo(!x.PiggyBackTruss), new YesNo(false)),
				(bc, value) => MappingHelperSet<YesNo, LoadingStandardPropertiesNBCC>(bc.LoadingStandardProperties,
					(x, v) => x.PiggyBackTruss = !(bool)v, value));
			if (null != tryGetTruss) pseudoActivateTransversePitch.Browsable(tryGetTruss.IsDescriptiveTruss);

			geomCategory.AddAndUpdateProperty(pseudoActivateTransversePitch);

			// TransversePitch reads and writes HipEndSlope. Its bounds are float.MinValue and
			// float.MaxValue, so the display applies no real range.
			var pseudoTransversePitch = displaySettings.RegisterPseudoProperty("TransversePitch",
				(bc) => MappingHelperGet<Slope, LoadingStandardPropertiesNBCC>(bc.LoadingStandardProperties,
					(x) => new Slope((float)x.HipEndSlope, float.MinValue, float.MaxValue), new Slope(0f, 0f, 0f)),
				(bc, value) => MappingHelperSet<Slope, LoadingStandardPropertiesNBCC>(bc.LoadingStandardProperties,
					(x, v) => x.HipEndSlope = v.Value, value));
			if (null != tryGetTruss) pseudoTransversePitch.Browsable(tryGetTruss.IsDescriptiveTruss);

			geomCategory.AddAndUpdateProperty(pseudoTransversePitch);

			return geomCategory;
		}
	}
}
