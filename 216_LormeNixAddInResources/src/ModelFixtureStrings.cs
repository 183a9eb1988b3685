namespace LormeNix.AddIn.Resources
{
    using LormeNix.Infrastructure.Resources.Strings;

    public static partial class AddInStrings
    {
        /// <summary>
        /// Resolves through the shared Strings service, as the concrete strings do.
        /// </summary>
        public static string Text(ModelFixtureStrings stringID)
        {
            return Strings.Text(stringID);
        }
    }

    /// <summary>
    /// Keys of the model fixture's texts (part 312's properties name them).
    /// </summary>
    public enum ModelFixtureStrings
    {
        EnumAutoInterferenceModelFixtureGroup1,
        EnumAutoInterferenceModelFixtureGroup10,
        EnumAutoInterferenceModelFixtureGroup2,
        EnumAutoInterferenceModelFixtureGroup3,
        EnumAutoInterferenceModelFixtureGroup4,
        EnumAutoInterferenceModelFixtureGroup5,
        EnumAutoInterferenceModelFixtureGroup6,
        EnumAutoInterferenceModelFixtureGroup7,
        EnumAutoInterferenceModelFixtureGroup8,
        EnumAutoInterferenceModelFixtureGroup9,
        EnumAutoInterferenceModelFixtureGroupNone,
        EnumModelFixtureCategoryElectrical,
        EnumModelFixtureCategoryGeneral,
        EnumModelFixtureCategoryMechanical,
        EnumModelFixtureCategoryPlumbing,
        EnumModelFixtureColorModeCategory,
        EnumModelFixtureColorModeCustom,
        EnumModelFixtureColorModeDefault,
        EnumModelFixtureContactSurfaceShapeBounds3d,
        RsModelFixtureCopyOf,
        RsModelFixtureCopyTemplate,
        RsModelFixturePropertiesAutoInterferenceGroup,
        RsModelFixturePropertiesCategory,
        RsModelFixturePropertiesColor,
        RsModelFixturePropertiesColorMode,
        RsModelFixturePropertiesContactSurfaceShapeDescription,
        RsModelFixturePropertiesContactSurfaces,
        RsModelFixturePropertiesContactSurfacesShape,
        RsModelFixturePropertiesContactSurfacesTolerancesBottom,
        RsModelFixturePropertiesContactSurfacesTolerancesBottomDescription,
        RsModelFixturePropertiesContactSurfacesTolerancesDepth,
        RsModelFixturePropertiesContactSurfacesTolerancesDepthDescription,
        RsModelFixturePropertiesContactSurfacesTolerancesTop,
        RsModelFixturePropertiesContactSurfacesTolerancesTopDescription,
        RsModelFixturePropertiesContactSurfacesTolerancesWidth,
        RsModelFixturePropertiesContactSurfacesTolerancesWidthDescription,
        RsModelFixturePropertiesCustomColorStyle,
        RsModelFixturePropertiesDepth,
        RsModelFixturePropertiesFileName,
        RsModelFixturePropertiesGeneral,
        RsModelFixturePropertiesHeight,
        RsModelFixturePropertiesIsObstruction,
        RsModelFixturePropertiesIsObstructionDescription,
        RsModelFixturePropertiesLocation,
        RsModelFixturePropertiesName,
        RsModelFixturePropertiesScheme,
        RsModelFixturePropertiesWidth,
        RsModelFixturePropertiesZoneOfProximity,
        RsModelFixtureRemoveTemplate,
        RsModelFixtureScheme,
        RsModelFixtureTypeName,
    }
}
