/*
 * Builds the property-grid categories for US building code settings: load duration factors (DOL)
 * and lumber creep factors. Each entry is a pseudo property whose getter and setter cast the
 * settings object to BuildingCodePropertiesIBC and read or write one field. Every DOL property
 * shares the editor, converter and range validator attached by SetDOLSettings. Only the person DOL
 * setter differs: it clamps values to 0.5–1.6 instead of storing them as given. The occupancy and
 * construction-load setters store their value and then refresh dependent state or warn the user.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.Engineering;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Infrastructure.Helpers.Windows;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Settings;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public partial class DisplayBuildingCodeSettingsUS : DisplayBuildingCodeSettingsNA
	{
		private DisplayCategory SetupDOLs(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			// The shared _categoryCounter is incremented before use, so each category built by
			// this class gets the next number in sequence.
			DisplayCategory displayCategory = new DisplayCategory("Load Duration Factors", this._categoryCounter += 1);

			// The getter and setter cast to BuildingCodePropertiesIBC, so settings of any other
			// BuildingCodePropertiesNA type would throw InvalidCastException here.
			var deadOnly = displaySettings.RegisterPseudoProperty("DeadOnlyDOL", c => ((BuildingCodePropertiesIBC)c).LoadingOptions.DeadOnlyDOL, (c, value) => ((BuildingCodePropertiesIBC)c).LoadingOptions.DeadOnlyDOL = value);
			SetDOLSettings(deadOnly);
			displayCategory.AddAndUpdateProperty(deadOnly);

			var construction = displaySettings.RegisterPseudoProperty("ConstructionDOL", c => ((BuildingCodePropertiesIBC)c).LoadingOptions.ConstrDOL, (c, value) => ((BuildingCodePropertiesIBC)c).LoadingOptions.ConstrDOL = value);
			SetDOLSettings(construction);
			displayCategory.AddAndUpdateProperty(construction);

			var floor = displaySettings.RegisterPseudoProperty("FloorDOL", c => ((BuildingCodePropertiesIBC)c).LoadingOptions.FloorDOL, (c, value) => ((BuildingCodePropertiesIBC)c).LoadingOptions.FloorDOL = value);
			SetDOLSettings(floor);
			displayCategory.AddAndUpdateProperty(floor);

			var snow = displaySettings.RegisterPseudoProperty("SnowDOL", c => ((BuildingCodePropertiesIBC)c).LoadingOptions.SnowDOL, (c, value) => ((BuildingCodePropertiesIBC)c).LoadingOptions.SnowDOL = value);
			SetDOLSettings(snow);
			displayCategory.AddAndUpdateProperty(snow);

			var wind = displaySettings.RegisterPseudoProperty("WindDOL", c => ((BuildingCodePropertiesIBC)c).LoadingOptions.WindDOL, (c, value) => ((BuildingCodePropertiesIBC)c).LoadingOptions.WindDOL = value);
			SetDOLSettings(wind);
			displayCategory.AddAndUpdateProperty(wind);
			
			// Unlike the other DOLs, this setter goes through SetPersonDOLValue, which clamps each
			// component before storing.
			var personDOL = displaySettings.RegisterPseudoProperty("PersonDOL", c => ((BuildingCodePropertiesIBC)c).LoadingOptions.PersonDOL, this.SetPersonDOLValue);
			SetDOLSettings(personDOL);
			displayCategory.AddAndUpdateProperty(personDOL);
			// The property is shown only when IsTPI2022OrLaterDesignCode returns true for the
			// current design code, and it is re-evaluated for each settings object.
			personDOL.BrowsableIf(c => BuildingCodeSettingsUtilsNA.IsTPI2022OrLaterDesignCode(((BuildingCodePropertiesIBC)c).DesignCode));

			return displayCategory;
		}

		/// <summary>
		/// Attaches the DOL editor control, the DOL string converter and ValidateDOL; every DOL
		/// property in SetupDOLs goes through this method.
		/// </summary>
		internal static void SetDOLSettings(PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DOL> dol)
		{
			dol.Editor(typeof(EngineeringDisplayEditor<DOLControl, DOL>), typeof(UITypeEditor));
			dol.TypeConverter(typeof(DOLConverter));
			dol.Validate(ValidateDOL);
		}

		private static bool DOLValueInRange(double value)
		{
			// Both bounds are inclusive, so 0.5 and 2.0 pass while 0.49 and 2.01 fail.
			return value >= 0.5 && value <= 2.0;
		}

		/// <summary>
		/// Checks dry lumber (WoodDry), plate grip (Nail) and plate metal (Plate) in that order and
		/// throws on the first failure, so only one error is reported. For example, WoodDry 1.0,
		/// Nail 2.5 and Plate 0.3 report only the plate grip error.
		/// </summary>
		private static void ValidateDOL(object sender, PropertyValidationEventArgs<DOL> e)
		{
			string rangeError = " value is out of range, enter a value between 0.5 and 2.0";
			DOL value = e.Value;

			if (!DOLValueInRange(value.WoodDry))
				throw new ArgumentOutOfRangeException("DOL Dry Lumber", "Dry lumber" + rangeError);

			if (!DOLValueInRange(value.Nail))
				throw new ArgumentOutOfRangeException("DOL Plate Grip", "Plate grip" + rangeError);

			if (!DOLValueInRange(value.Plate))
				throw new ArgumentOutOfRangeException("DOL Plate Metal", "Plate metal" + rangeError);
		}

		/// <summary>
		/// Each of the three components is forced into 0.5–1.6 rather than rejected; for example,
		/// Plate 1.9 becomes 1.6 and Nail 0.4 becomes 0.5. The clamped DOL is then stored as the
		/// person DOL.
		/// </summary>
		private void SetPersonDOLValue(BuildingCodePropertiesNA bcs, LormeNix.BuildingCode.NorthAmerica.Loading.DOL value)
		{
			if (value.Plate > 1.6)
				value.Plate = 1.6;
			else if (value.Plate < 0.5)
				value.Plate = 0.5;

			if (value.Nail > 1.6)
				value.Nail = 1.6;
			else if (value.Nail < 0.5)
				value.Nail = 0.5;

			if (value.WoodDry > 1.6)
				value.WoodDry = 1.6;
			else if (value.WoodDry < 0.5)
				value.WoodDry = 0.5;

			((BuildingCodePropertiesIBC)bcs).LoadingOptions.PersonDOL = value;
		}

		private void SetOccupancyCategory(BuildingCodePropertiesNA ibc, USOccupancyCategory value)
		{
			((BuildingCodePropertiesIBC)ibc).OccupancyCategory = ConvertUSOccupancyCategory(value);

			// When IsEORVertical is set, the calculated seismic design category is recomputed
			// right after the occupancy category changes.
			if (LormeNix.Settings.ApplicationSettings.IsEORVertical)
			{
				LoadingUtilsNA.UpdateCalculatedSeismicDesignCategory(ibc);
			}
		}

		private static OccupancyCategory ConvertUSOccupancyCategory(USOccupancyCategory value)
		{
			if (value == USOccupancyCategory.Residential) return OccupancyCategory.Residential;
			if (value == USOccupancyCategory.Agricultural) return OccupancyCategory.Agricultural;
			if (value == USOccupancyCategory.Commercial) return OccupancyCategory.Commercial;
			if (value == USOccupancyCategory.Essential) return OccupancyCategory.Essential;

			// Any US value not matched above falls back to Residential.
			return OccupancyCategory.Residential;
		}

		private void SetIsConstructionLoad(BuildingCodePropertiesNA bcs, bool value)
		{
			BuildingCodePropertiesIBC ibc = (BuildingCodePropertiesIBC)bcs;
			// If snow loading is off, construction loading is set to true and a localized error is
			// thrown, so the requested value is never applied.
			if (!ibc.ASCEProperties.IsSnowLoadingEnabled)
			{
				ibc.ASCEProperties.IsConstructionLoadingEnabled = true;
				throw new Exception(Strings.Text(BuildingCodeStrings.MustBeSnowLoadEnabled));
			}

			ibc.ASCEProperties.IsConstructionLoadingEnabled = value;
			
			// The check runs after the new value is stored. It only warns, with an OK-only message
			// box, when rain loading is on and the ground snow load is below the roof rain load;
			// the setting is kept either way.
			float groundSnowLoad = LoadingUtilsNA.GetGroundSnowLoad(bcs);
			if (ibc.ASCEProperties.IsRainLoadingEnabled && groundSnowLoad < ibc.ASCEProperties.RainLoadRoof)
				MessageBox.Show(GlobalResources.GetString("RainLoad_GroundSnowLoadInputWarning"), "SE", MessageBoxButtons.OK);
		}

		private DisplayCategory SetupLumberCreepFactor(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			DisplayCategory displayCategory = new DisplayCategory("Lumber Creep Factor", this._categoryCounter += 1);


			// The stored factor is wrapped in a DecimalQuantity with 0 and float.MaxValue as its
			// other arguments, and the setter writes back only its Value.
			var p1 = displaySettings.RegisterPseudoProperty("SeasonedLbrInDryServiceCreepFactor", c => new DecimalQuantity(((BuildingCodePropertiesIBC)c).SeasonedLbrInDryServiceCreepFactor, 0, float.MaxValue),
				(bcs, value) => ((BuildingCodePropertiesIBC)bcs).SeasonedLbrInDryServiceCreepFactor = value.Value);
			displayCategory.AddAndUpdateProperty(p1);

			
			var p2 = displaySettings.RegisterPseudoProperty("UnSeasonedLbrOrWetServiceCreepFactor", c => new DecimalQuantity(((BuildingCodePropertiesIBC)c).UnSeasonedLbrOrWetServiceCreepFactor, 0, float.MaxValue),
				(bcs, value) => ((BuildingCodePropertiesIBC)bcs).UnSeasonedLbrOrWetServiceCreepFactor = value.Value);
			displayCategory.AddAndUpdateProperty(p2);

			
			var p3 = displaySettings.RegisterPseudoProperty("MinSeasonedLumberCreepFactor", c => new DecimalQuantity(((BuildingCodePropertiesIBC)c).MinSeasonedLumberCreepFactor, 0, float.MaxValue),
				(bcs, value) => { ((BuildingCodePropertiesIBC)bcs).MinSeasonedLumberCreepFactor = value.Value; });
			// The four min/max factors are visible only to expert engineering users, while the two
			// service factors above are always shown.
			p3.BrowsableIf(c => ProfessionalLicense.IsExpertEngineeringUser);
			displayCategory.AddAndUpdateProperty(p3);

			var p4 = displaySettings.RegisterPseudoProperty("MaxSeasonedLumberCreepFactor", c => new DecimalQuantity(((BuildingCodePropertiesIBC)c).MaxSeasonedLumberCreepFactor, 0, float.MaxValue),
				(bcs, value) => { ((BuildingCodePropertiesIBC)bcs).MaxSeasonedLumberCreepFactor = value.Value; });
			p4.BrowsableIf(c => ProfessionalLicense.IsExpertEngineeringUser);
			displayCategory.AddAndUpdateProperty(p4);

			var p5 = displaySettings.RegisterPseudoProperty("MinUnseasonedLumberCreepFactor", c => new DecimalQuantity(((BuildingCodePropertiesIBC)c).MinUnseasonedLumberCreepFactor, 0, float.MaxValue),
				(bcs, value) => { ((BuildingCodePropertiesIBC)bcs).MinUnseasonedLumberCreepFactor = value.Value; });
			p5.BrowsableIf(c => ProfessionalLicense.IsExpertEngineeringUser);
			displayCategory.AddAndUpdateProperty(p5);

			var p6 = displaySettings.RegisterPseudoProperty("MaxUnseasonedLumberCreepFactor", c => new DecimalQuantity(((BuildingCodePropertiesIBC)c).MaxUnseasonedLumberCreepFactor, 0, float.MaxValue),
				(bcs, value) => { ((BuildingCodePropertiesIBC)bcs).MaxUnseasonedLumberCreepFactor = value.Value; });
			p6.BrowsableIf(c => ProfessionalLicense.IsExpertEngineeringUser);
			displayCategory.AddAndUpdateProperty(p6);

			return displayCategory;
		}
	}
}
