/*
 * Builds the editable AC-load (water tank) entries for a North American building-code settings
 * grid, with one setup method for the US properties and one for the Canadian (NBCC) ones. Each
 * entry is a pseudo-property: a getter and a setter over the loading-standard properties, plus
 * visibility or read-only rules and a type converter, and it is then added to the supplied
 * category. The US entries cast to the IBC and NA types directly and hide the dependent fields
 * while the load is off. The Canadian entries go through the BuildingCodeSettingsUtilsNA mapping
 * helpers and keep those fields visible but read-only. In both, picking a unit size can overwrite
 * the stored tank dimension and weight.
 */
using System;
using System.Collections.Generic;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringInterfaces.Properties.LoadProperties;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.UI.DisplaySettings;

namespace LormeNix.Engineering.DisplayProperties
{
	/// <summary>
	/// Static helpers only; they hold no state and just wire lambdas into the display settings
	/// passed in.
	/// </summary>
	internal class LoadACUtils
	{
		/// <summary>
		/// Every getter and setter here casts the bound object to BuildingCodePropertiesIBC and its
		/// LoadingStandardProperties to LoadingStandardPropertiesNA, so an object of any other
		/// runtime type throws InvalidCastException when the grid reads or writes it.
		/// </summary>
		public static void SetUpACLoadUS(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, List<Enum> availableWaterTankChordTypes, DisplayCategory categoryAC)
		{
			// The stored bool ApplyWaterTank is wrapped in YesNo for display and unwrapped again
			// through value.Value on write.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> usedACLoads = displaySettings.RegisterPseudoProperty<YesNo>("IsACLoad", (BuildingCodePropertiesNA c) => new YesNo(((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).ApplyWaterTank), delegate(BuildingCodePropertiesNA c, YesNo value)
			{
				((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).ApplyWaterTank = value.Value;
			});
			categoryAC.AddAndUpdateProperty(usedACLoads);
			// The Distance carries the current value and bounds taken from GetMinMaxWaterTankDist,
			// with index 0 as the minimum and 1 as the maximum, all cast to float. The setter
			// stores only value.Value, so the bounds are rebuilt on each read.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> propertyDisplaySetting = displaySettings.RegisterPseudoProperty<Distance>("DistToCenter", (BuildingCodePropertiesNA c) => new Distance((float)((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).WaterTankDist, (float)((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).GetMinMaxWaterTankDist[0], (float)((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).GetMinMaxWaterTankDist[1]), delegate(BuildingCodePropertiesNA c, Distance value)
			{
				((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).WaterTankDist = value.Value;
			});
			// This entry, and each entry below it, is browsable only while ApplyWaterTank is true.
			propertyDisplaySetting.BrowsableIf((BuildingCodePropertiesNA c) => ((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).ApplyWaterTank);
			propertyDisplaySetting.Units(MeasurementType.Length, "Tiny");
			propertyDisplaySetting.TypeConverter(typeof(DistanceConverter));
			categoryAC.AddAndUpdateProperty(propertyDisplaySetting);
			// Writes go through SetACUnitSize rather than a plain assignment, so choosing a unit
			// also replaces the tank dimension and weight.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, ACUnitSize> propertyDisplaySetting2 = displaySettings.RegisterPseudoProperty<ACUnitSize>("ACUnit", (BuildingCodePropertiesNA c) => ((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).WaterTankUnit, delegate(BuildingCodePropertiesNA c, ACUnitSize value)
			{
				LoadACUtils.SetACUnitSize(c, value);
			});
			propertyDisplaySetting2.BrowsableIf((BuildingCodePropertiesNA c) => ((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).ApplyWaterTank);
			propertyDisplaySetting2.TypeConverter(typeof(EnumToDisplayTypeConverter<ACUnitSize>));
			categoryAC.AddAndUpdateProperty(propertyDisplaySetting2);
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, ChordType> propertyDisplaySetting3 = displaySettings.RegisterPseudoProperty<ChordType>("WaterTankChordType", (BuildingCodePropertiesNA c) => ((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).WaterTankChord, delegate(BuildingCodePropertiesNA c, ChordType value)
			{
				((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).WaterTankChord = value;
			});
			// The supplied chord list goes into an EnumToDisplayFilterAttribute with the Exclude
			// filter type.
			propertyDisplaySetting3.SetAttribute(new EnumToDisplayFilterAttribute(EnumToDisplayFilterType.Exclude, availableWaterTankChordTypes));
			propertyDisplaySetting3.BrowsableIf((BuildingCodePropertiesNA c) => ((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).ApplyWaterTank);
			propertyDisplaySetting3.TypeConverter(typeof(EnumToDisplayTypeConverter<ChordType>));
			categoryAC.AddAndUpdateProperty(propertyDisplaySetting3);
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> propertyDisplaySetting4 = displaySettings.RegisterPseudoProperty<Distance>("WaterTankDimension", (BuildingCodePropertiesNA c) => new Distance((float)((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).WaterTankDim, (float)((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).GetMinMaxAllowedWaterTankDim[0], (float)((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).GetMinMaxAllowedWaterTankDim[1]), delegate(BuildingCodePropertiesNA c, Distance value)
			{
				((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).WaterTankDim = value.Value;
			});
			// Dimension and weight are shown only for UserDefined units while the load applies;
			// for other sizes SetACUnitSize supplies them.
			propertyDisplaySetting4.BrowsableIf((BuildingCodePropertiesNA c) => ((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).WaterTankUnit == ACUnitSize.UserDefined && ((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).ApplyWaterTank);
			propertyDisplaySetting4.Units(MeasurementType.Length, "Tiny");
			propertyDisplaySetting4.TypeConverter(typeof(DistanceConverter));
			categoryAC.AddAndUpdateProperty(propertyDisplaySetting4);
			// The Mass is built with float.MinValue and float.MaxValue as bounds and the Pound
			// unit, so unlike the distances it has no range taken from the standard.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Mass> propertyDisplaySetting5 = displaySettings.RegisterPseudoProperty<Mass>("WaterTankWeight", (BuildingCodePropertiesNA c) => new Mass((float)((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).WaterTankWeightPerTruss, float.MinValue, float.MaxValue, MassMeasurementUnit.Pound), delegate(BuildingCodePropertiesNA c, Mass value)
			{
				((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).WaterTankWeightPerTruss = value.Value;
			});
			propertyDisplaySetting5.BrowsableIf((BuildingCodePropertiesNA c) => ((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).WaterTankUnit == ACUnitSize.UserDefined && ((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)c).LoadingStandardProperties).ApplyWaterTank);
			categoryAC.AddAndUpdateProperty(propertyDisplaySetting5);
		}

		/// <summary>
		/// Each getter passes a fallback to MappingHelperGet (false, ACUnitSize.None, CT_TOP_CHORD,
		/// or a zero Distance or Mass), and each setter hands MappingHelperSet a delegate that
		/// writes into LoadingStandardPropertiesNBCC. None of the properties here are hidden; they
		/// are locked through ReadOnlyIf instead.
		/// </summary>
		public static void SetUpACLoadCA(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, List<Enum> availableWaterTankChordTypes, DisplayCategory categoryAC)
		{
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, bool> ConsiderACLoads = displaySettings.RegisterPseudoProperty<bool>("ConsiderACLoads", (BuildingCodePropertiesNA c) => BuildingCodeSettingsUtilsNA.MappingHelperGet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.ApplyWaterTank, false), delegate(BuildingCodePropertiesNA c, bool value)
			{
				BuildingCodeSettingsUtilsNA.MappingHelperSet<bool, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, bool v)
				{
					d.ApplyWaterTank = v;
				}, value);
			});
			categoryAC.AddAndUpdateProperty(ConsiderACLoads);
			// This reads back through ConsiderACLoads.GetValue, so it uses the same mapping and
			// fallback as the checkbox. The lambda captures that local, so it must be declared
			// after ConsiderACLoads is assigned.
			Func<BuildingCodePropertiesNA, bool> isReadOnlyGenerally = (BuildingCodePropertiesNA c) => !(bool)ConsiderACLoads.GetValue(c);
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, ACUnitSize> ACUnit = displaySettings.RegisterPseudoProperty<ACUnitSize>("ACUnit", (BuildingCodePropertiesNA c) => BuildingCodeSettingsUtilsNA.MappingHelperGet<ACUnitSize, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.WaterTankUnit, ACUnitSize.None), delegate(BuildingCodePropertiesNA c, ACUnitSize value)
			{
				BuildingCodeSettingsUtilsNA.MappingHelperSet<ACUnitSize, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, ACUnitSize v)
				{
					d.WaterTankUnit = v;
					// For preset sizes the standard's table gives the weight at index 0 and the
					// dimension at index 1. UserDefined keeps the current values, so switching
					// from a preset to UserDefined leaves the preset's numbers in place for
					// editing.
					d.WaterTankWeightPerTruss = ((v != ACUnitSize.UserDefined) ? d.GetTankDimAndTankWeightTable(v)[0] : d.WaterTankWeightPerTruss);
					// This uses the same table lookup as the weight line; both run inside one
					// setter, so the unit, weight and dimension change together.
					d.WaterTankDim = ((v != ACUnitSize.UserDefined) ? d.GetTankDimAndTankWeightTable(v)[1] : d.WaterTankDim);
				}, value);
			});
			// The unit picker is locked only when AC loads are off.
			ACUnit.ReadOnlyIf(isReadOnlyGenerally);
			ACUnit.TypeConverter(typeof(EnumToDisplayTypeConverter<ACUnitSize>));
			categoryAC.AddAndUpdateProperty(ACUnit);
			// This adds the unit check to the general lock. For example, with ConsiderACLoads true
			// and the unit set to None, the result is read-only because None is not UserDefined.
			// Only UserDefined with loads on leaves the field editable.
			Func<BuildingCodePropertiesNA, bool> isReadOnly = (BuildingCodePropertiesNA c) => isReadOnlyGenerally(c) || (ACUnitSize)ACUnit.GetValue(c) != ACUnitSize.UserDefined;
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, ChordType> propertyDisplaySetting = displaySettings.RegisterPseudoProperty<ChordType>("ACAppliedTo", (BuildingCodePropertiesNA c) => BuildingCodeSettingsUtilsNA.MappingHelperGet<ChordType, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.WaterTankChord, ChordType.CT_TOP_CHORD), delegate(BuildingCodePropertiesNA c, ChordType value)
			{
				BuildingCodeSettingsUtilsNA.MappingHelperSet<ChordType, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, ChordType v)
				{
					d.WaterTankChord = v;
				}, value);
			});
			// Chord choice depends on the general lock only, not on the unit size, and no chord
			// filter is applied here.
			propertyDisplaySetting.ReadOnlyIf(isReadOnlyGenerally);
			propertyDisplaySetting.TypeConverter(typeof(EnumToDisplayTypeConverter<ChordType>));
			categoryAC.AddAndUpdateProperty(propertyDisplaySetting);
			// Unlike the US setup, no Units or TypeConverter call follows for this Distance.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> propertyDisplaySetting2 = displaySettings.RegisterPseudoProperty<Distance>("DistToCenter", (BuildingCodePropertiesNA c) => BuildingCodeSettingsUtilsNA.MappingHelperGet<Distance, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new Distance((float)d.WaterTankDist, (float)d.GetMinMaxWaterTankDist[0], (float)d.GetMinMaxWaterTankDist[1]), new Distance(0f, 0f, 0f)), delegate(BuildingCodePropertiesNA c, Distance value)
			{
				BuildingCodeSettingsUtilsNA.MappingHelperSet<Distance, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, Distance v)
				{
					d.WaterTankDist = v.Value;
				}, value);
			});
			propertyDisplaySetting2.ReadOnlyIf(isReadOnlyGenerally);
			categoryAC.AddAndUpdateProperty(propertyDisplaySetting2);
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Distance> WaterTankDimension = displaySettings.RegisterPseudoProperty<Distance>("WaterTankDimension", (BuildingCodePropertiesNA c) => BuildingCodeSettingsUtilsNA.MappingHelperGet<Distance, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new Distance((float)d.WaterTankDim, (float)d.GetMinMaxAllowedWaterTankDim[0], (float)d.GetMinMaxAllowedWaterTankDim[1]), new Distance(0f, 0f, 0f)), delegate(BuildingCodePropertiesNA c, Distance value)
			{
				BuildingCodeSettingsUtilsNA.MappingHelperSet<Distance, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, Distance v)
				{
					d.WaterTankDim = v.Value;
				}, value);
			});
			WaterTankDimension.ReadOnlyIf(isReadOnly);
			categoryAC.AddAndUpdateProperty(WaterTankDimension);
			// The weight bounds come from GetMinMaxWaterTankWeightPerTruss, and no mass unit is
			// passed to the Mass constructor here.
			PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Mass> WaterTankWeight = displaySettings.RegisterPseudoProperty<Mass>("WaterTankWeight", (BuildingCodePropertiesNA c) => BuildingCodeSettingsUtilsNA.MappingHelperGet<Mass, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new Mass((float)d.WaterTankWeightPerTruss, (float)d.GetMinMaxWaterTankWeightPerTruss[0], (float)d.GetMinMaxWaterTankWeightPerTruss[1]), new Mass(0f, 0f, 0f)), delegate(BuildingCodePropertiesNA c, Mass value)
			{
				BuildingCodeSettingsUtilsNA.MappingHelperSet<Mass, LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, delegate(LoadingStandardPropertiesNBCC d, Mass v)
				{
					d.WaterTankWeightPerTruss = v.Value;
				}, value);
			});
			// The same rule as the dimension field applies; a preset unit makes the table the only
			// source of this weight.
			WaterTankWeight.ReadOnlyIf(isReadOnly);
			categoryAC.AddAndUpdateProperty(WaterTankWeight);
		}

		/// <summary>
		/// The unit is written first, then the dimension and weight from LoadingIniUtilsNA for that
		/// unit. This runs for every value, UserDefined included, so any values typed earlier are
		/// replaced by whatever those lookups return for the chosen size.
		/// </summary>
		private static void SetACUnitSize(BuildingCodePropertiesNA bcs, ACUnitSize value)
		{
			((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)bcs).LoadingStandardProperties).WaterTankUnit = value;
			((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)bcs).LoadingStandardProperties).WaterTankDim = LoadingIniUtilsNA.GetWaterTankDimension(value);
			((LoadingStandardPropertiesNA)((BuildingCodePropertiesIBC)bcs).LoadingStandardProperties).WaterTankWeightPerTruss = LoadingIniUtilsNA.GetWaterTankLoadPerTruss(value);
		}
	}
}
