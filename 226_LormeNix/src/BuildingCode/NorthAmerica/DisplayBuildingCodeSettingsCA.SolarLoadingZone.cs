/*
 * Builds the property-grid categories for the Canadian building code settings: one category per
 * solar loading zone, and three categories each for floor and roof deflection limits. Each solar
 * zone field is a pseudo property registered on the display settings. Its getter and setter go
 * through MappingHelperGet and MappingHelperSet into the loading standard's solar loading
 * condition, and the 1-based zone number becomes a 0-based zone index. Every new category takes
 * the next value of the shared _categoryCounter, so the numbers assigned depend on the order in
 * which these methods are called. Deflection categories get nine columns of span-ratio and
 * absolute-limit properties per load row and are appended to the caller's list.
 */
using System.Linq;
using LormeNix.DisplayProperties.UnitDisplayTypes;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public partial class DisplayBuildingCodeSettingsCA : DisplayBuildingCodeSettingsNA
	{
		/// <summary>
		/// zoneNumber is 1-based: for zone 2 the getters read SolarZones element 1, and every
		/// property key ends in "Z2", so each zone's keys are distinct. Getters read the zone with
		/// ElementAtOrDefault, while the rake length and piggyback setters index SolarZones
		/// directly.
		/// </summary>
		protected Engineering.DisplayProperties.DisplayCategory SetupSolarLoadingZone(Infrastructure.UI.DisplaySettings.IConfigurableDisplaySettings<Engineering.BuildingCode.BuildingCodePropertiesNA> displaySettings, int zoneNumber)
		{
			string lstrDisplayName = string.Format("Solar Zone {0}", zoneNumber);
			// The counter is incremented before use, so this category receives the next value
			// after the last one handed out by any setup method.
			Engineering.DisplayProperties.DisplayCategory lobjDisplayCategory = new Engineering.DisplayProperties.DisplayCategory(lstrDisplayName, ++_categoryCounter);
			// Upper is supplied as the default-value argument to MappingHelperGet. The enum type
			// converter below shows the install side as display text.
			var installSideProperty = displaySettings.RegisterPseudoProperty(
				$"SolarInstallSideZ{zoneNumber}",
				c => MappingHelperGet(c.LoadingStandardProperties, (LormeNix.BuildingCode.NorthAmerica.Loading.LoadingStandardPropertiesNA d) => d.SolarLoadingCondition.SolarZones.ElementAtOrDefault(zoneNumber - 1).InstallationSide, Engineering.BuildingCode.SolarInstallSide.Upper),
				(c, value) => MappingHelperSet(c.LoadingStandardProperties, (LormeNix.BuildingCode.NorthAmerica.Loading.LoadingStandardPropertiesNA d, Engineering.BuildingCode.SolarInstallSide v) => d.SolarLoadingCondition.SetInstallSideInZoneArray(value, zoneNumber - 1), value)
			)
			.BrowsableIf(c => SolarLoadPropertyUtils.checkIfZoneBrowsabled(c, zoneNumber, _aTruss != null))
			.ReadOnlyIf(c => !SolarLoadPropertyUtils.checkIfZoneUserControlled(c, _aTruss != null))
			.TypeConverter(typeof(Infrastructure.UI.DisplaySettings.EnumToDisplayTypeConverter<Engineering.BuildingCode.SolarInstallSide>))
			.SetDisplayName(SolarLoadPropertyUtils.createUniqueZonePropName(Infrastructure.Resources.Strings.Strings.Text(Engineering.BuildingCode.Display.BuildingCodeStrings.SolarInstallSide), zoneNumber))
			.SetDescription(SolarLoadPropertyUtils.createUniqueZonePropName(Infrastructure.Resources.Strings.Strings.Text(Engineering.BuildingCode.Display.BuildingCodeStrings.SolarInstallSideDescription), zoneNumber));
			lobjDisplayCategory.AddAndUpdateProperty(installSideProperty);

			// The true flag in both GetDistInZoneArray and SetDistInZoneArray selects the zone's
			// "from" end; the "to" property below passes false. The default is a zero Distance
			// with the same trailing 0 and float.MaxValue arguments used for rake length.
			var fromDistanceProperty = displaySettings.RegisterPseudoProperty(
				$"SolarFromDistanceZ{zoneNumber}",
				c => MappingHelperGet(c.LoadingStandardProperties, (LormeNix.BuildingCode.NorthAmerica.Loading.LoadingStandardPropertiesNA d) => { return d.SolarLoadingCondition.GetDistInZoneArray(zoneNumber - 1, true); }, new Distance(0, 0, float.MaxValue)),
				(c, value) => MappingHelperSet(c.LoadingStandardProperties, (LormeNix.BuildingCode.NorthAmerica.Loading.LoadingStandardPropertiesNA d, Distance v) => d.SolarLoadingCondition.SetDistInZoneArray(value.Value, zoneNumber - 1, true, true), value)
			)
			.BrowsableIf(c => SolarLoadPropertyUtils.checkIfZoneBrowsabled(c, zoneNumber, _aTruss != null))
			.ReadOnlyIf(c => !SolarLoadPropertyUtils.checkIfZoneUserControlled(c, _aTruss != null))
			.SetDisplayName(SolarLoadPropertyUtils.createUniqueZonePropName(Infrastructure.Resources.Strings.Strings.Text(Engineering.BuildingCode.Display.BuildingCodeStrings.SolarFromDistance), zoneNumber))
			.SetDescription(SolarLoadPropertyUtils.createUniqueZonePropName(Infrastructure.Resources.Strings.Strings.Text(Engineering.BuildingCode.Display.BuildingCodeStrings.SolarFromDistanceDescription), zoneNumber));
			lobjDisplayCategory.AddAndUpdateProperty(fromDistanceProperty);

			// This mirrors the "from" property, with false as the end selector, so both ends of a
			// zone are read and written through the same pair of methods.
			var toDistanceProperty = displaySettings.RegisterPseudoProperty(
				$"SolarToDistanceZ{zoneNumber}",
				c => MappingHelperGet(c.LoadingStandardProperties, (LormeNix.BuildingCode.NorthAmerica.Loading.LoadingStandardPropertiesNA d) => { return d.SolarLoadingCondition.GetDistInZoneArray(zoneNumber - 1, false); }, new Distance(0, 0, float.MaxValue)),
				(c, value) => MappingHelperSet(c.LoadingStandardProperties, (LormeNix.BuildingCode.NorthAmerica.Loading.LoadingStandardPropertiesNA d, Distance v) => d.SolarLoadingCondition.SetDistInZoneArray(value.Value, zoneNumber - 1, false, true), value)
			)
			.BrowsableIf(c => SolarLoadPropertyUtils.checkIfZoneBrowsabled(c, zoneNumber, _aTruss != null))
			.ReadOnlyIf(c => !SolarLoadPropertyUtils.checkIfZoneUserControlled(c, _aTruss != null))
			.SetDisplayName(SolarLoadPropertyUtils.createUniqueZonePropName(Infrastructure.Resources.Strings.Strings.Text(Engineering.BuildingCode.Display.BuildingCodeStrings.SolarToDistance), zoneNumber))
			.SetDescription(SolarLoadPropertyUtils.createUniqueZonePropName(Infrastructure.Resources.Strings.Strings.Text(Engineering.BuildingCode.Display.BuildingCodeStrings.SolarToDistanceDescription), zoneNumber));
			lobjDisplayCategory.AddAndUpdateProperty(toDistanceProperty);

			// Rake length is kept as a number on the zone and wrapped into a Distance for display.
			// The property is always read-only, so the registered setter is not reachable through
			// the grid.
			var fromRakeLengthProperty = displaySettings.RegisterPseudoProperty(
				$"SolarFromRakeDistanceZ{zoneNumber}",
				c => MappingHelperGet(c.LoadingStandardProperties, (LormeNix.BuildingCode.NorthAmerica.Loading.LoadingStandardPropertiesNA d) => { return new Distance((float)d.SolarLoadingCondition.SolarZones.ElementAtOrDefault(zoneNumber - 1).RakeLength, 0, float.MaxValue); }, new Distance(0, 0, float.MaxValue)),
				(c, value) => MappingHelperSet(c.LoadingStandardProperties, (LormeNix.BuildingCode.NorthAmerica.Loading.LoadingStandardPropertiesNA d, Distance v) => d.SolarLoadingCondition.SolarZones[zoneNumber - 1].RakeLength = (float)v.Value, value)
			)
			.BrowsableIf(c => SolarLoadPropertyUtils.checkIfZoneBrowsabled(c, zoneNumber, _aTruss != null))
			.ReadOnly(true)
			.SetDisplayName(SolarLoadPropertyUtils.createUniqueZonePropName(Infrastructure.Resources.Strings.Strings.Text(Engineering.BuildingCode.Display.BuildingCodeStrings.FromRakeLength), zoneNumber))
			.SetDescription(SolarLoadPropertyUtils.createUniqueZonePropName(Infrastructure.Resources.Strings.Strings.Text(Engineering.BuildingCode.Display.BuildingCodeStrings.FromRakeLengthDescription), zoneNumber));
			lobjDisplayCategory.AddAndUpdateProperty(fromRakeLengthProperty);

			// The piggyback flag is wrapped in YesNo for display and defaults to No. Like rake
			// length, it is always read-only.
			var isPiggybackProperty = displaySettings.RegisterPseudoProperty(
				$"SolarIsPiggybackZ{zoneNumber}",
				c => MappingHelperGet(c.LoadingStandardProperties, (LormeNix.BuildingCode.NorthAmerica.Loading.LoadingStandardPropertiesNA d) => { return new LormeNix.DisplayProperties.YesNo(d.SolarLoadingCondition.SolarZones.ElementAtOrDefault(zoneNumber - 1).IsPiggybackSection); }, new LormeNix.DisplayProperties.YesNo(false)),
				(c, value) => MappingHelperSet(c.LoadingStandardProperties, (LormeNix.BuildingCode.NorthAmerica.Loading.LoadingStandardPropertiesNA d, LormeNix.DisplayProperties.YesNo v) => d.SolarLoadingCondition.SolarZones[zoneNumber - 1].IsPiggybackSection = value.Value, value)
			)
			.BrowsableIf(c => SolarLoadPropertyUtils.checkIfZoneBrowsabled(c, zoneNumber, _aTruss != null))
			.ReadOnly(true)
			.SetDisplayName(SolarLoadPropertyUtils.createUniqueZonePropName(Infrastructure.Resources.Strings.Strings.Text(Engineering.BuildingCode.Display.BuildingCodeStrings.SolarIsPiggyback), zoneNumber))
			.SetDescription(SolarLoadPropertyUtils.createUniqueZonePropName(Infrastructure.Resources.Strings.Strings.Text(Engineering.BuildingCode.Display.BuildingCodeStrings.SolarIsPiggybackDescription), zoneNumber));
			lobjDisplayCategory.AddAndUpdateProperty(isPiggybackProperty);
			// The returned category holds five properties in a fixed order: install side, from,
			// to, rake length and piggyback.
			return lobjDisplayCategory;
		}

		/// <summary>
		/// Adds three categories (Live, Total, Dead) to categories. Each holds 18 properties: one
		/// span-ratio and one absolute-limit property for each of nine columns. The application
		/// type passed to the builders is always Floor.
		/// </summary>
		public void SetupFLRDeflectionLimits
		(
			Infrastructure.UI.DisplaySettings.IConfigurableDisplaySettings<Engineering.BuildingCode.BuildingCodePropertiesNA> displaySettings,
			System.Collections.Generic.List<Engineering.DisplayProperties.DisplayCategory> categories,
			Defaults.TrussApplicationType tat
		)
		{
			// loadRow advances in step with rowIndex, so row 0 is live, 1 is total and 2 is dead.
			int loadRow = 0;
			for (int rowIndex = 0; rowIndex < 3; rowIndex++)
			{
				// For example, rowIndex 1 gives "Floor Total Deflection Limits".
				string displayName = "Floor " + (rowIndex == 0 ? "Live" : rowIndex == 1 ? "Total" : "Dead") + " Deflection Limits";
				Engineering.DisplayProperties.DisplayCategory category = new Engineering.DisplayProperties.DisplayCategory(displayName, ++_categoryCounter);
				for (int columnIndex = 0; columnIndex < 9; columnIndex++)
				{
					// Span-ratio and absolute properties are added in pairs, so within a category
					// they alternate by column from 0 to 8.
					var spanProperty = MakeLOverRDisplayProperty(displaySettings, Defaults.TrussApplicationType.Floor, loadRow, columnIndex, "CA", false);
					category.AddAndUpdateProperty(spanProperty);

					var absoluteProperty = MakeAbsoluteDeflectionDisplayProperty(displaySettings, Defaults.TrussApplicationType.Floor, loadRow, columnIndex, "CA", false);
					category.AddAndUpdateProperty(absoluteProperty);
				}
				++loadRow;
				// The category is appended only after all 18 of its properties are added.
				categories.Add(category);
			}
		}


		/// <summary>
		/// Builds the same three-by-nine layout as the floor setup, but for Roof. Here all three
		/// categories are created before any property is built.
		/// </summary>
		protected void SetupROOFDeflectionLimits
		(
			Infrastructure.UI.DisplaySettings.IConfigurableDisplaySettings<Engineering.BuildingCode.BuildingCodePropertiesNA> displaySettings,
			System.Collections.Generic.List<Engineering.DisplayProperties.DisplayCategory> categories
		)
		{
			// The counter is taken three times in array order, so Live, Total and Dead get
			// consecutive values, for example n+1, n+2 and n+3.
			Engineering.DisplayProperties.DisplayCategory[] catagories = { new Engineering.DisplayProperties.DisplayCategory("Roof Live Deflection Limits", ++_categoryCounter), new Engineering.DisplayProperties.DisplayCategory("Roof Total Deflection Limits", ++_categoryCounter), new Engineering.DisplayProperties.DisplayCategory("Roof Dead Deflection Limits", ++_categoryCounter) };
			int loadRow = 0;

			foreach (var catagory in catagories)
			{
				for (int columnIndex = 0; columnIndex < 9; columnIndex++)
				{
					var spanProperty = MakeLOverRDisplayProperty(displaySettings, Defaults.TrussApplicationType.Roof, loadRow, columnIndex, "CA", false);
					catagory.AddAndUpdateProperty(spanProperty);

					var absoluteProperty = MakeAbsoluteDeflectionDisplayProperty(displaySettings, Defaults.TrussApplicationType.Roof, loadRow, columnIndex, "CA", false);
					catagory.AddAndUpdateProperty(absoluteProperty);
				}
				// loadRow follows the array order: 0 for Live, 1 for Total, 2 for Dead.
				++loadRow;
			}

			// Categories are added to the caller's list in the same Live, Total, Dead order, after
			// all of them are filled.
			foreach (var catagory in catagories)
			{
				categories.Add(catagory);
			}
		}
	}
}
