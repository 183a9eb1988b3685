/*
 * Builds the roof-related property categories of the NBCC building code settings and supplies the
 * visibility and read-only rules they and the snow settings use. Each Setup method takes the next
 * number from the shared category counter. It then registers pseudo-properties as getter and
 * setter lambdas over BuildingCodePropertiesNA and adds them to a new DisplayCategory. Getters
 * wrap stored values in AreaLoad or YesNo values that carry their limits, and setters write edited
 * values back. Some choices are fixed when a category is built from _buildingCodeProperties, while
 * BrowsableIf and ReadOnlyIf predicates are evaluated against each object.
 */
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Infrastructure.UI.DisplaySettings;
using ProfessionalLicense = LormeNix.BuildingCode.NorthAmerica.ProfessionalLicense;
using LormeNix.Settings;
using System;
using static System.Math;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public partial class DisplayBuildingCodeSettingsCA : DisplayBuildingCodeSettingsNA
	{
		/// <summary>
		/// Builds the roof load category in this order: top chord dead load, bottom chord live and
		/// dead loads, farm bottom chord live load, sheathing dead load switch, then roof mass dead
		/// load.
		/// </summary>
		protected override DisplayCategory SetupGeneralRoofLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			string text = "Loading General - Roof Load";
			// The number comes from the shared counter, so the order in which the Setup methods
			// run decides which number each category gets.
			short categoryCounter = (short)(base._categoryCounter + 1);
			base._categoryCounter = categoryCounter;
			DisplayCategory displayCategory = new DisplayCategory(text, categoryCounter);
			BuildingCodePropertiesNA buildingCodePropertiesNA = _buildingCodeProperties;
			// These ranges are looked up once, from the loading standard type at setup, and the
			// getters below capture them, so they keep these limits until the category is built
			// again.
			BuildingCodeSettingRangesNBCC nBCCRanges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(buildingCodePropertiesNA.LoadingStandardType);
			// The minimum is worked out again on every read from _buildingCodeProperties rather
			// than from c, so it follows the current piggyback flag and hip end slope.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> pseudoPropertyDisplaySetting = displaySettings.RegisterPseudoProperty("RoofTopChordDeadLoadNA", (BuildingCodePropertiesNA c) => new AreaLoad(c.RoofTopChordDeadLoad, GetRoofTCDeadLoadMin(nBCCRanges), nBCCRanges.RoofTopChordDeadLoadMax), delegate(BuildingCodePropertiesNA c, AreaLoad value)
			{
				c.RoofTopChordDeadLoad = (float)value.Value;
			});
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting);
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> pseudoPropertyDisplaySetting2 = displaySettings.RegisterPseudoProperty("RoofBottomChordLiveLoadNA", (BuildingCodePropertiesNA c) => new AreaLoad(c.RoofBottomChordLiveLoad, nBCCRanges.RoofBottomChordLiveLoadMin, nBCCRanges.RoofBottomChordLiveLoadMax), delegate(BuildingCodePropertiesNA c, AreaLoad value)
			{
				c.RoofBottomChordLiveLoad = (float)value.Value;
			});
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting2);
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> pseudoPropertyDisplaySetting3 = displaySettings.RegisterPseudoProperty("RoofBottomChordDeadLoadNA", (BuildingCodePropertiesNA c) => new AreaLoad(c.RoofBottomChordDeadLoad, nBCCRanges.RoofBottomChordDeadLoadMin, nBCCRanges.RoofBottomChordDeadLoadMax), delegate(BuildingCodePropertiesNA c, AreaLoad value)
			{
				c.RoofBottomChordDeadLoad = (float)value.Value;
			});
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting3);
			// This load lives only on NBCCPart4FarmLoadingStandardProperties, and an all-zero
			// AreaLoad is passed as the default for other loading standards. Its limits are
			// MinPressure and MaxPressure, not the NBCC ranges.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> farmLiveLoadSetting = displaySettings.RegisterPseudoProperty("NBCC1995BCLiveLoadNA", (BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (NBCCPart4FarmLoadingStandardProperties d) => new AreaLoad((float)d.NBCCBotChdLive, MinPressure, MaxPressure), new AreaLoad(0f, 0f, 0f)), delegate(BuildingCodePropertiesNA c, AreaLoad value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate(NBCCPart4FarmLoadingStandardProperties d, AreaLoad v)
				{
					d.NBCCBotChdLive = v.Value;
				}, value);
			});
			// The row is shown only when the NBCC loading standard reports IsPart4Farm, and false
			// is passed as the default for other types.
			farmLiveLoadSetting.BrowsableIf((BuildingCodePropertiesNA c) => MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.IsPart4Farm, false));
			displayCategory.AddAndUpdateProperty(farmLiveLoadSetting);
			// The sheathing switch is stored on BuildingCodePropertiesNBCC, and YesNo(true) is the
			// default passed for other property types.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> pseudoPropertyDisplaySetting4 = displaySettings.RegisterPseudoProperty("ApplySheathingDeadLoad", (BuildingCodePropertiesNA c) => MappingHelperGet(c, (BuildingCodePropertiesNBCC d) => new YesNo(d.ApplySheathingLoad), new YesNo(true)), delegate(BuildingCodePropertiesNA c, YesNo value)
			{
				MappingHelperSet(c, delegate(BuildingCodePropertiesNBCC d, YesNo v)
				{
					d.ApplySheathingLoad = v.Value;
				}, value);
			});
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting4);
			// Unlike the loads above, this one uses the base Ranges limits and stores the value
			// without a float cast.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, AreaLoad> pseudoPropertyDisplaySetting5 = displaySettings.RegisterPseudoProperty("RoofMassDeadLoadNA", (BuildingCodePropertiesNA c) => new AreaLoad(c.RoofMassDeadLoad, Ranges.RoofMassDeadLoadMin, Ranges.RoofMassDeadLoadMax), delegate(BuildingCodePropertiesNA c, AreaLoad value)
			{
				c.RoofMassDeadLoad = value.Value;
			});
			// The row is visible only when ApplicationSettings.IsEORVertical is set and
			// LoadingUtilsNA.IsASCE710OrLater holds for the object.
			pseudoPropertyDisplaySetting5.BrowsableIf(delegate(BuildingCodePropertiesNA c)
			{
				return ApplicationSettings.IsEORVertical && LoadingUtilsNA.IsASCE710OrLater(c);
			});
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting5);
			return displayCategory;
		}

		protected override DisplayCategory SetupRoofTruss(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			// This is true only for NBCC loading standard properties that have
			// ShouldCeilingTypeRoofBeDisabled set, so any other type leaves the ceiling type
			// editable.
			Func<BuildingCodePropertiesNA, bool> shouldCeilingTypeBeDisabled = (BuildingCodePropertiesNA c) => c.LoadingStandardProperties is LoadingStandardPropertiesNBCC nbccProperties && nbccProperties.ShouldCeilingTypeRoofBeDisabled;
			string text = "Roof Truss Options";
			short categoryCounter = (short)(base._categoryCounter + 1);
			base._categoryCounter = categoryCounter;
			DisplayCategory displayCategory = new DisplayCategory(text, categoryCounter);
			// The ceiling type is stored as an int and cast both ways to and from CeilingState.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, CeilingState> pseudoPropertyDisplaySetting = displaySettings.RegisterPseudoProperty("CeilingTypeRoofNA", (BuildingCodePropertiesNA c) => (CeilingState)c.CeilingTypeRoof, delegate(BuildingCodePropertiesNA c, CeilingState value)
			{
				c.CeilingTypeRoof = (int)value;
			});
			pseudoPropertyDisplaySetting.TypeConverter(typeof(EnumToDisplayTypeConverter<CeilingState>));
			pseudoPropertyDisplaySetting.ReadOnlyIf((BuildingCodePropertiesNA c) => shouldCeilingTypeBeDisabled(c));
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting);
			// Codes whose properties are not BuildingCodePropertiesNBCC get only the ceiling type
			// row, because the rows below read NBCC-only fields.
			if (!(_buildingCodeProperties is BuildingCodePropertiesNBCC))
			{
				return displayCategory;
			}
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> pseudoPropertyDisplaySetting2 = displaySettings.RegisterPseudoProperty("RoofChangeLoadFactorForCompanionLL", (BuildingCodePropertiesNA c) => MappingHelperGet(c, (BuildingCodePropertiesNBCC d) => new YesNo(d.RoofChangeLoadFactorForCompanionLiveLoad), new YesNo(false)), delegate(BuildingCodePropertiesNA c, YesNo value)
			{
				MappingHelperSet(c, delegate(BuildingCodePropertiesNBCC d, YesNo v)
				{
					d.RoofChangeLoadFactorForCompanionLiveLoad = v.Value;
				}, value);
			});
			// The row is shown only under NBCC_1995_BC and NBCC_BC_2000.
			pseudoPropertyDisplaySetting2.BrowsableIf((BuildingCodePropertiesNA c) => ShowRoofLoadFactorForCompanionLiveLoad(c));
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting2);
			// The long span row is chosen once, at setup. NBCC2020 with an expert licence, or
			// Building occupancy, gives a row that is always visible and editable and defaults to
			// true. NBCC2020 for any other user takes the else branch, and every other case gets
			// no row.
			if ((_buildingCodeProperties.Code == BuildingCodeType.NBCC2020 && ProfessionalLicense.IsExpertEngineeringUser) || _buildingCodeProperties.OccupancyCategory == OccupancyCategory.Building)
			{
				PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> pseudoPropertyDisplaySetting3 = displaySettings.RegisterPseudoProperty("UsingLongSpanDesign", (BuildingCodePropertiesNA c) => MappingHelperGet(c, (BuildingCodePropertiesNBCC d) => new YesNo(d.UseLongSpanDesign), new YesNo(true)), delegate(BuildingCodePropertiesNA c, YesNo value)
				{
					MappingHelperSet(c, delegate(BuildingCodePropertiesNBCC d, YesNo v)
					{
						d.UseLongSpanDesign = v.Value;
					}, value);
				});
				displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting3);
			}
			else if (_buildingCodeProperties.Code == BuildingCodeType.NBCC2020 && !ProfessionalLicense.IsExpertEngineeringUser)
			{
				// Here the default is false, and visibility and editing are checked again for each
				// object. For example, changing the occupancy to Building later makes the row
				// editable without rebuilding the category.
				PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> pseudoPropertyDisplaySetting4 = displaySettings.RegisterPseudoProperty("UsingLongSpanDesign", (BuildingCodePropertiesNA c) => MappingHelperGet(c, (BuildingCodePropertiesNBCC d) => new YesNo(d.UseLongSpanDesign), new YesNo(false)), delegate(BuildingCodePropertiesNA c, YesNo value)
				{
					MappingHelperSet(c, delegate(BuildingCodePropertiesNBCC d, YesNo v)
					{
						d.UseLongSpanDesign = v.Value;
					}, value);
				});
				pseudoPropertyDisplaySetting4.BrowsableIf((BuildingCodePropertiesNA c) => ShowUseLongSpanDesign(c));
				pseudoPropertyDisplaySetting4.ReadOnlyIf((BuildingCodePropertiesNA c) => IsUseLongSpanDesignReadOnly(c));
				displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting4);
			}
			return displayCategory;
		}

		/// <summary>
		/// This overload looks up the ranges for the current loading standard type and passes them
		/// to the overload below.
		/// </summary>
		private float GetRoofTCDeadLoadMin()
		{
			BuildingCodeSettingRangesNBCC nBCCRanges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(_buildingCodeProperties.LoadingStandardType);
			return GetRoofTCDeadLoadMin(nBCCRanges);
		}

		/// <summary>
		/// Uses the flat-slope minimum for a truss that is not a piggyback and whose hip end is
		/// flatter than the minimum non-flat slope. Otherwise it uses the regular minimum, capped
		/// at 4.2 psf for Bridge occupancy from ASCE 7-2010 up to but not including ASCE 7-2022.
		/// </summary>
		private float GetRoofTCDeadLoadMin(BuildingCodeSettingRangesNBCC ranges)
		{
			// These direct casts require LoadingStandardPropertiesNBCC, and any other type throws
			// InvalidCastException.
			bool flag = !((LoadingStandardPropertiesNBCC)_buildingCodeProperties.LoadingStandardProperties).PiggyBackTruss;
			double hipEndSlope = ((LoadingStandardPropertiesNBCC)_buildingCodeProperties.LoadingStandardProperties).HipEndSlope;
			// Turns the hip end angle, in radians as Math.Tan expects, into rise per 12 of run; an
			// angle whose tangent is 0.25 gives 3.
			double num = Abs(12f * (float)Tan(hipEndSlope));
			float angleTolerance = LormeNix.Geometry.Utilities.Tolerance.Angle;
			double num2 = LormeNix.Foundation.Units.UnitsAPI.ConvertToExternal(ranges.MinNonFlatRoofSlope, LormeNix.Foundation.Units.PressureMeasurementUnit.PoundsPerSquareFeet);
			float num3 = ranges.RoofTopChordDeadLoadMin;
			// The difference must be at or below minus the angle tolerance, so a slope that falls
			// short of the limit by less than the tolerance still counts as non-flat. For example,
			// a rise of 2 against a converted limit of 3 gives -1 and selects the flat-slope
			// minimum.
			if (flag && num - num2 <= -angleTolerance)
			{
				num3 = ranges.RoofTopChordDeadLoadMinFlatSlope;
			}
			else if (_buildingCodeProperties.OccupancyCategory == OccupancyCategory.Bridge && _buildingCodeProperties.BuildingCodeEng >= LormeNix.Defaults.BuildingCode.ASCE_7_2010 && _buildingCodeProperties.BuildingCodeEng < LormeNix.Defaults.BuildingCode.ASCE_7_2022)
			{
				// Min keeps the regular minimum when it is already below 4.2 psf.
				num3 = Min(num3, LormeNix.Foundation.Units.UnitsAPI.ConvertToInternal(4.2f, LormeNix.Foundation.Units.PressureMeasurementUnit.PoundsPerSquareFeet));
			}
			return num3;
		}

		/// <summary>
		/// Users without the expert licence get a read-only value unless the occupancy is Building,
		/// and expert users can always edit.
		/// </summary>
		private static bool IsUseLongSpanDesignReadOnly(BuildingCodePropertiesNA bcs)
		{
			bool result = false;
			if (!ProfessionalLicense.IsExpertEngineeringUser && bcs.OccupancyCategory != OccupancyCategory.Building)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Under NBCC2020 the row is visible for expert users or when the occupancy is not the raw
		/// value 0. Under NBCC2015 it is visible only for Building occupancy, and every other code
		/// hides it.
		/// </summary>
		private static bool ShowUseLongSpanDesign(BuildingCodePropertiesNA bcs)
		{
			bool result = false;
			BuildingCodeType code = bcs.Code;
			if (code == BuildingCodeType.NBCC2020)
			{
				if (ProfessionalLicense.IsExpertEngineeringUser)
				{
					result = true;
				}
				else if (bcs.OccupancyCategory != 0)
				{
					result = true;
				}
			}
			else if (code == BuildingCodeType.NBCC2015 && bcs.OccupancyCategory == OccupancyCategory.Building)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// True only for the two BC code values listed.
		/// </summary>
		private static bool ShowRoofLoadFactorForCompanionLiveLoad(BuildingCodePropertiesNA bcs)
		{
			BuildingCodeType code = bcs.Code;
			return code == BuildingCodeType.NBCC_1995_BC || code == BuildingCodeType.NBCC_BC_2000;
		}

		/// <summary>
		/// The snow pattern is hidden only under NBCC_1995_BC.
		/// </summary>
		private bool ShowSnowPattern(BuildingCodePropertiesNA bcs)
		{
			return bcs.Code != BuildingCodeType.NBCC_1995_BC;
		}

		/// <summary>
		/// Locked only for users without the expert licence whose occupancy is 0, and then only for
		/// codes ordered at or after NBCC2020 in BuildingCodeType.
		/// </summary>
		private bool IsSnowPatternReadOnly(BuildingCodePropertiesNA bcs)
		{
			BuildingCodeType code = bcs.Code;
			if (!ProfessionalLicense.IsExpertEngineeringUser && bcs.OccupancyCategory == 0)
			{
				return code >= BuildingCodeType.NBCC2020;
			}
			return false;
		}

		/// <summary>
		/// This check and ShowSnowPartialPart4 test opposite importance levels on the same object,
		/// so at most one of them is true. Both are false under NBCC_1995_BC and for loading
		/// standard properties that are not NBCC, where false is the default passed.
		/// </summary>
		private bool ShowSnowPartial(BuildingCodePropertiesNA bcs)
		{
			if (bcs.Code == BuildingCodeType.NBCC_1995_BC)
			{
				return false;
			}
			return MappingHelperGet(bcs.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.ImportanceLevel != NBCCImportanceCategory.Residential, false);
		}

		private bool ShowSnowPartialPart4(BuildingCodePropertiesNA bcs)
		{
			if (bcs.Code == BuildingCodeType.NBCC_1995_BC)
			{
				return false;
			}
			return MappingHelperGet(bcs.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.ImportanceLevel == NBCCImportanceCategory.Residential, false);
		}
	}
}
