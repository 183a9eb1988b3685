/*
 * Builds the US moving-office and seismic loading categories for the building-code settings
 * display. Each category takes the next value of the shared _categoryCounter, so the order of
 * calls sets the order of the categories.
 */
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Geometry.Interfaces;
using LormeNix.Infrastructure.ExceptionHandler;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Settings;
using LormeNix.TrussBase;

namespace LormeNix.BuildingCode.NorthAmerica
{
    public partial class DisplayBuildingCodeSettingsUS : DisplayBuildingCodeSettingsNA
    {
        protected override DisplayCategory SetupMovingOfficeLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, ITruss _aTruss)
        {
            DisplayCategory categSetting =
                new DisplayCategory("Loading - Moving Office", ++_categoryCounter);

            LoadMovingOfficeUtils.SetUpMovingOfficeLoadUS(displaySettings, categSetting);

            return categSetting;
        }

        protected DisplayCategory SetupSeismicLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            const string CATEGORY_NAME = "Seismic Load";
            DisplayCategory categSetting = new DisplayCategory(CATEGORY_NAME, ++_categoryCounter);

            // The getter casts the properties to BuildingCodePropertiesIBC, so other property
            // types throw InvalidCastException when read. Edits go through SetConsiderSeismicLoad.
            ConfigurablePropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> setting =
                displaySettings.RegisterPseudoProperty<YesNo>("SeismicLoad",
                    c => new YesNo(((BuildingCodePropertiesIBC)c).ConsiderSeismic),
                    SetConsiderSeismicLoad);

            // The toggle can be edited only while ApplicationSettings.IsEORVertical is true.
            setting.ReadOnlyIf(c => !ApplicationSettings.IsEORVertical);
            categSetting.AddAndUpdateProperty(setting);

            // The flag is checked once, during setup, to decide whether the EOR seismic settings
            // join this category.
            if (ApplicationSettings.IsEORVertical)
            {
                SetupSeismicEORLoading(displaySettings, categSetting);
            }

            return categSetting;
        }
    }
}
