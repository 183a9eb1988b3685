/*
 * Builds the display category for hip and flat roof shape loading under the NBCC loading standard.
 * It registers eight pseudo-properties on the given display settings, and each one reads and
 * writes a field of LoadingStandardPropertiesNBCC through MappingHelperGet and MappingHelperSet.
 * Two yes/no entries, EnableFlatTop and IsPiggyBackTruss, are inverse views of the single
 * PiggyBackTruss flag, and that flag then decides which geometry entries are read-only. Whether
 * entries are browsable or read-only depends on whether _aTruss implements
 * IBuildingCodeDisplayTrussNA. Each call advances the shared _categoryCounter, so the category's
 * order number depends on how many categories were set up before it.
 */
using System;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Infrastructure.UI.DisplaySettings;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public partial class DisplayBuildingCodeSettingsCA : DisplayBuildingCodeSettingsNA
	{
		/// <summary>
		/// Returns a new category that holds all eight entries in the order they are registered
		/// below. The entries stay bound to the settings' BuildingCodePropertiesNA through the
		/// getter and setter delegates.
		/// </summary>
		protected DisplayCategory SetupGeneralHipFlatRoofShapeLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			// The counter is incremented and written back before the category is built, so this
			// category takes the next number; for example, a counter of 3 becomes 4 and the
			// category is numbered 4.
			short categoryCounter = (short)(_categoryCounter + 1);
			_categoryCounter = categoryCounter;
			DisplayCategory displayCategory = new DisplayCategory("Loading General - Hip/Flat Roof Shape", categoryCounter);
			// These are two opposite predicates on the same flag. propertyIsReadOnly locks the
			// piggyback geometry entries while the truss is not a piggyback, and func locks the
			// hip end slope while it is one. Both cast LoadingStandardProperties directly to
			// LoadingStandardPropertiesNBCC, so they expect that type whenever they are evaluated.
			Func<BuildingCodePropertiesNA, bool> propertyIsReadOnly = (BuildingCodePropertiesNA c) => !((LoadingStandardPropertiesNBCC)c.LoadingStandardProperties).PiggyBackTruss;
			Func<BuildingCodePropertiesNA, bool> func = (BuildingCodePropertiesNA c) => ((LoadingStandardPropertiesNBCC)c.LoadingStandardProperties).PiggyBackTruss;
			// This is null when _aTruss is null or does not implement IBuildingCodeDisplayTrussNA,
			// and every later browsable and read-only decision tests it.
			IBuildingCodeDisplayTrussNA buildingCodeDisplayTrussNA = _aTruss as IBuildingCodeDisplayTrussNA;
			// EnableFlatTop displays the negation of PiggyBackTruss, so Yes means a flat top and
			// not a piggyback. No is the fallback handed to MappingHelperGet.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, LormeNix.DisplayProperties.YesNo> pseudoPropertyDisplaySetting = displaySettings.RegisterPseudoProperty<LormeNix.DisplayProperties.YesNo>("EnableFlatTop", (BuildingCodePropertiesNA c) => MappingHelperGet<LormeNix.DisplayProperties.YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new LormeNix.DisplayProperties.YesNo(!d.PiggyBackTruss), new LormeNix.DisplayProperties.YesNo(false)), delegate (BuildingCodePropertiesNA c, LormeNix.DisplayProperties.YesNo value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, LormeNix.DisplayProperties.YesNo v)
				{
					// The answer is stored inverted. The current left and right piggyback slopes
					// are then passed along with the new flag, so the solar loading condition sees
					// the same state as d. The captured value is used here, not the delegate
					// parameter v.
					d.PiggyBackTruss = !value;
					double num = d.PiggyBackLeftSlope;
					double num2 = d.PiggyBackRightSlope;
					d.SolarLoadingCondition.ConsiderPiggybackChange(!value, num, num2);
				}, value);
			});
			// Both yes/no entries are shown only when a display truss is present and are
			// explicitly hidden otherwise.
			if (buildingCodeDisplayTrussNA != null)
			{
				pseudoPropertyDisplaySetting.Browsable(true);
			}
			else
			{
				pseudoPropertyDisplaySetting.Browsable(false);
			}
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting);
			// HipEndSlope is a double narrowed to float and shown as a Slope with bounds 0 and
			// 1000. The fallback is an all-zero Slope.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, LormeNix.DisplayProperties.UnitDisplayTypes.Slope> pseudoPropertyDisplaySetting2 = displaySettings.RegisterPseudoProperty<LormeNix.DisplayProperties.UnitDisplayTypes.Slope>("Slope", (BuildingCodePropertiesNA c) => MappingHelperGet<LormeNix.DisplayProperties.UnitDisplayTypes.Slope, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new LormeNix.DisplayProperties.UnitDisplayTypes.Slope((float)d.HipEndSlope, 0f, 1000f), new LormeNix.DisplayProperties.UnitDisplayTypes.Slope(0f, 0f, 0f)), delegate (BuildingCodePropertiesNA c, LormeNix.DisplayProperties.UnitDisplayTypes.Slope value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, LormeNix.DisplayProperties.UnitDisplayTypes.Slope v)
				{
					d.HipEndSlope = value.Value;
				}, value);
			});
			// Without a display truss nothing is set here, so this entry keeps the setting's
			// initial state. With one, it is made browsable and becomes read-only while
			// PiggyBackTruss is true, which is the reverse of the four piggyback geometry entries.
			if (buildingCodeDisplayTrussNA != null)
			{
				pseudoPropertyDisplaySetting2.Browsable(true);
				pseudoPropertyDisplaySetting2.ReadOnlyIf(func);
			}
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting2);
			// IsPiggyBackTruss writes the same flag as EnableFlatTop but without inverting it.
			// Setting Yes here has the same effect as setting EnableFlatTop to No, and both paths
			// end in the same ConsiderPiggybackChange call.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, LormeNix.DisplayProperties.YesNo> pseudoPropertyDisplaySetting3 = displaySettings.RegisterPseudoProperty<LormeNix.DisplayProperties.YesNo>("IsPiggyBackTruss", (BuildingCodePropertiesNA c) => MappingHelperGet<LormeNix.DisplayProperties.YesNo, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new LormeNix.DisplayProperties.YesNo(d.PiggyBackTruss), new LormeNix.DisplayProperties.YesNo(false)), delegate (BuildingCodePropertiesNA c, LormeNix.DisplayProperties.YesNo value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, LormeNix.DisplayProperties.YesNo v)
				{
					// The flag is stored before the slopes are read and the solar loading
					// condition is notified, so d already carries the new state when
					// ConsiderPiggybackChange runs.
					d.PiggyBackTruss = value;
					double piggyBackLeftSlope = d.PiggyBackLeftSlope;
					double piggyBackRightSlope = d.PiggyBackRightSlope;
					d.SolarLoadingCondition.ConsiderPiggybackChange(value, piggyBackLeftSlope, piggyBackRightSlope);
				}, value);
			});
			if (buildingCodeDisplayTrussNA != null)
			{
				pseudoPropertyDisplaySetting3.Browsable(true);
			}
			else
			{
				pseudoPropertyDisplaySetting3.Browsable(false);
			}
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting3);
			// The four piggyback geometry entries all use bounds of 0 and 1000. Their setters copy
			// value.Value back without any clamping of their own.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, LormeNix.DisplayProperties.UnitDisplayTypes.Slope> pseudoPropertyDisplaySetting4 = displaySettings.RegisterPseudoProperty<LormeNix.DisplayProperties.UnitDisplayTypes.Slope>("LeftSlope", (BuildingCodePropertiesNA c) => MappingHelperGet<LormeNix.DisplayProperties.UnitDisplayTypes.Slope, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new LormeNix.DisplayProperties.UnitDisplayTypes.Slope((float)d.PiggyBackLeftSlope, 0f, 1000f), new LormeNix.DisplayProperties.UnitDisplayTypes.Slope(0f, 0f, 0f)), delegate (BuildingCodePropertiesNA c, LormeNix.DisplayProperties.UnitDisplayTypes.Slope value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, LormeNix.DisplayProperties.UnitDisplayTypes.Slope v)
				{
					d.PiggyBackLeftSlope = value.Value;
				}, value);
			});
			if (buildingCodeDisplayTrussNA != null)
			{
				// With a display truss present, each geometry entry becomes read-only while
				// PiggyBackTruss is false, for example after EnableFlatTop is set to Yes. No
				// browsable call is made for these entries.
				pseudoPropertyDisplaySetting4.ReadOnlyIf(propertyIsReadOnly);
			}
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting4);
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, LormeNix.DisplayProperties.UnitDisplayTypes.Distance> pseudoPropertyDisplaySetting5 = displaySettings.RegisterPseudoProperty<LormeNix.DisplayProperties.UnitDisplayTypes.Distance>("LeftHeelHeight", (BuildingCodePropertiesNA c) => MappingHelperGet<LormeNix.DisplayProperties.UnitDisplayTypes.Distance, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new LormeNix.DisplayProperties.UnitDisplayTypes.Distance((float)d.PiggyBackLeftHeelHgt, 0f, 1000f), new LormeNix.DisplayProperties.UnitDisplayTypes.Distance(0f, 0f, 0f)), delegate (BuildingCodePropertiesNA c, LormeNix.DisplayProperties.UnitDisplayTypes.Distance value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, LormeNix.DisplayProperties.UnitDisplayTypes.Distance v)
				{
					d.PiggyBackLeftHeelHgt = value.Value;
				}, value);
			});
			if (buildingCodeDisplayTrussNA != null)
			{
				pseudoPropertyDisplaySetting5.ReadOnlyIf(propertyIsReadOnly);
			}
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting5);
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, LormeNix.DisplayProperties.UnitDisplayTypes.Slope> pseudoPropertyDisplaySetting6 = displaySettings.RegisterPseudoProperty<LormeNix.DisplayProperties.UnitDisplayTypes.Slope>("RightSlope", (BuildingCodePropertiesNA c) => MappingHelperGet<LormeNix.DisplayProperties.UnitDisplayTypes.Slope, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new LormeNix.DisplayProperties.UnitDisplayTypes.Slope((float)d.PiggyBackRightSlope, 0f, 1000f), new LormeNix.DisplayProperties.UnitDisplayTypes.Slope(0f, 0f, 0f)), delegate (BuildingCodePropertiesNA c, LormeNix.DisplayProperties.UnitDisplayTypes.Slope value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, LormeNix.DisplayProperties.UnitDisplayTypes.Slope v)
				{
					d.PiggyBackRightSlope = value.Value;
				}, value);
			});
			if (buildingCodeDisplayTrussNA != null)
			{
				pseudoPropertyDisplaySetting6.ReadOnlyIf(propertyIsReadOnly);
			}
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting6);
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, LormeNix.DisplayProperties.UnitDisplayTypes.Distance> pseudoPropertyDisplaySetting7 = displaySettings.RegisterPseudoProperty<LormeNix.DisplayProperties.UnitDisplayTypes.Distance>("RightHeelHeight", (BuildingCodePropertiesNA c) => MappingHelperGet<LormeNix.DisplayProperties.UnitDisplayTypes.Distance, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new LormeNix.DisplayProperties.UnitDisplayTypes.Distance((float)d.PiggyBackRightHeelHgt, 0f, 1000f), new LormeNix.DisplayProperties.UnitDisplayTypes.Distance(0f, 0f, 0f)), delegate (BuildingCodePropertiesNA c, LormeNix.DisplayProperties.UnitDisplayTypes.Distance value)
			{
				MappingHelperSet(c.LoadingStandardProperties, delegate (LoadingStandardPropertiesNBCC d, LormeNix.DisplayProperties.UnitDisplayTypes.Distance v)
				{
					d.PiggyBackRightHeelHgt = value.Value;
				}, value);
			});
			if (buildingCodeDisplayTrussNA != null)
			{
				pseudoPropertyDisplaySetting7.ReadOnlyIf(propertyIsReadOnly);
			}
			displayCategory.AddAndUpdateProperty(pseudoPropertyDisplaySetting7);
			// The load's bounds come from MinMaxPiggyBackTCDead, elements 0 and 1, which sit in
			// the same argument positions where the other entries pass 0 and 1000. That array
			// therefore needs at least two elements. No browsable or read-only rule is attached to
			// this entry, so it does not depend on the truss or on the piggyback flag.
			displayCategory.AddAndUpdateProperty(displaySettings.RegisterPseudoProperty<LormeNix.DisplayProperties.UnitDisplayTypes.AreaLoad>("PiggyBackAdditionalTCDead", (BuildingCodePropertiesNA c) => MappingHelperGet<LormeNix.DisplayProperties.UnitDisplayTypes.AreaLoad, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new LormeNix.DisplayProperties.UnitDisplayTypes.AreaLoad((float)d.PiggyBackTCDead, d.MinMaxPiggyBackTCDead[0], d.MinMaxPiggyBackTCDead[1]), new LormeNix.DisplayProperties.UnitDisplayTypes.AreaLoad(0f, 0f, 0f)), delegate(BuildingCodePropertiesNA c, LormeNix.DisplayProperties.UnitDisplayTypes.AreaLoad value)
			{
				// Unlike the other setters, this one passes the raw float from value.Value to
				// MappingHelperSet, and the inner delegate uses that v.
				MappingHelperSet(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, float v)
				{
					// The stored load is never below AllowedPigyBackTCDead. For example, with an
					// allowed value of 5, an input of 3 is stored as 5 and an input of 7 is stored
					// as 7. MinMaxPiggyBackTCDead is not checked in this setter.
					d.PiggyBackTCDead = ((v >= d.AllowedPigyBackTCDead) ? v : d.AllowedPigyBackTCDead);
				}, value.Value);
			}));
			// The category is returned with all eight entries already added through
			// AddAndUpdateProperty.
			return displayCategory;
		}
	}
}
