/*
 * Builds the two deflection categories of the US building code settings screen: one for
 * FJ-prefixed floor values and one for FB-prefixed floor beam values. Each method takes a new
 * order number from the shared _categoryCounter, then registers pseudo properties on the supplied
 * display settings and adds each one to its category. Every pseudo property pairs a getter with a
 * setter. The getter wraps a field of BuildingCodePropertiesNA in a bounded quantity, with limits
 * taken from the default IBC ranges. The setter writes the edited value's Value back to the same
 * field. The first method run takes the lower order number, because both methods advance the same
 * counter.
 */
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Infrastructure.UI.DisplaySettings;

namespace LormeNix.BuildingCode.NorthAmerica
{
    public partial class DisplayBuildingCodeSettingsUS : DisplayBuildingCodeSettingsNA
    {
        /// <summary>
        /// Overrides the base hook and returns a category holding the seven FJ deflection settings
        /// and the continuous span percentage. Only the registration happens here; the getter and
        /// setter lambdas run later, whenever the display settings read or write a
        /// BuildingCodePropertiesNA instance.
        /// </summary>
        protected override DisplayCategory SetupFloorDeflectionCategory(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            // The pre-increment gives this category the next number after any category already
            // created, so each call yields a distinct, rising order number.
            DisplayCategory floorDeflectionCategory = new DisplayCategory("Floor Deflection", ++_categoryCounter);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> floorLiveDeflectionRatio =
                displaySettings.RegisterPseudoProperty(
                    "FloorLiveDeflectionRatioCA",
                    (c) =>
                    {
                        // DefaultIBC is called inside the getter, so the limits are looked up on
                        // every read rather than once at registration.
                        BuildingCodeSettingRangesIBC ranges = BuildingCodeSettingRangesIBC.DefaultIBC();
                        // The stored ratio is shown as a DecimalQuantity bounded by the FJ live
                        // load minimum and maximum and rounded to deflectionDecimalPlaces. The
                        // setter below copies only value.Value back, so the bounds and decimal
                        // places exist only on the displayed quantity.
                        return new DecimalQuantity(c.FJLiveDeflectionRatio, ranges.FJLiveLoadMin, ranges.FJLiveLoadMax, deflectionDecimalPlaces);
                    },
                    (c, value) => c.FJLiveDeflectionRatio = value.Value
                    );
            // AddAndUpdateProperty is called right after each registration, so every setting
            // registered here is placed in this category.
            floorDeflectionCategory.AddAndUpdateProperty(floorLiveDeflectionRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> floorLiveDeflectionLimit =
                displaySettings.RegisterPseudoProperty(
                    "FloorLiveDeflectionLimitCA",
                    (c) =>
                    {
                        BuildingCodeSettingRangesIBC ranges = BuildingCodeSettingRangesIBC.DefaultIBC();
                        // Deflection limits use their own LiveLoadLimit min and max pair, separate
                        // from the ratio's LiveLoad pair.
                        return new DecimalQuantity(c.FJLiveDeflectionLimit, ranges.FJLiveLoadLimitMin, ranges.FJLiveLoadLimitMax, deflectionDecimalPlaces);
                    },
                    (c, value) => c.FJLiveDeflectionLimit = value.Value
                    );
            floorDeflectionCategory.AddAndUpdateProperty(floorLiveDeflectionLimit);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> floorTotalDeflectionRatio =
                displaySettings.RegisterPseudoProperty(
                    "FloorTotalDeflectionRatioCA",
                    (c) =>
                    {
                        BuildingCodeSettingRangesIBC ranges = BuildingCodeSettingRangesIBC.DefaultIBC();
                        // Total load ratio and total load limit follow the same pattern as the
                        // live pair above, using the TotalLoad range fields.
                        return new DecimalQuantity(c.FJTotalDeflectionRatio, ranges.FJTotalLoadMin, ranges.FJTotalLoadMax, deflectionDecimalPlaces);
                    },
                    (c, value) => c.FJTotalDeflectionRatio = value.Value
                    );
            floorDeflectionCategory.AddAndUpdateProperty(floorTotalDeflectionRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> floorTotalDeflectionLimit =
                displaySettings.RegisterPseudoProperty(
                    "FloorTotalDeflectionLimitCA",
                    (c) =>
                    {
                        BuildingCodeSettingRangesIBC ranges = BuildingCodeSettingRangesIBC.DefaultIBC();
                        return new DecimalQuantity(c.FJTotalDeflectionLimit, ranges.FJTotalLoadLimitMin, ranges.FJTotalLoadLimitMax, deflectionDecimalPlaces);
                    },
                    (c, value) => c.FJTotalDeflectionLimit = value.Value
                    );
            floorDeflectionCategory.AddAndUpdateProperty(floorTotalDeflectionLimit);
            
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> floorCantileverLiveDeflectionRatio =
                displaySettings.RegisterPseudoProperty(
                    "FloorCantileverLiveDeflectionRatioCA",
                    (c) =>
                    {
                        BuildingCodeSettingRangesIBC ranges = BuildingCodeSettingRangesIBC.DefaultIBC();
                        // The cantilever live ratio has no range of its own and reuses the span
                        // live load range halved in float arithmetic. For example, if the span
                        // range were 240 to 960, a cantilever value could run from 120 to 480.
                        return new DecimalQuantity(c.FJLiveCantileverDeflectionRatio, ranges.FJLiveLoadMin / 2.0f, ranges.FJLiveLoadMax / 2.0f, deflectionDecimalPlaces);
                    },
                    (c, value) => c.FJLiveCantileverDeflectionRatio = value.Value
                    );
            floorDeflectionCategory.AddAndUpdateProperty(floorCantileverLiveDeflectionRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> floorCantileverTotalDeflectionRatio =
                displaySettings.RegisterPseudoProperty(
                    "FloorCantileverTotalDeflectionRatioCA",
                    (c) =>
                    {
                        BuildingCodeSettingRangesIBC ranges = BuildingCodeSettingRangesIBC.DefaultIBC();
                        // The cantilever total ratio halves the total load range in the same way.
                        return new DecimalQuantity(c.FJTotalCantileverDeflectionRatio, ranges.FJTotalLoadMin / 2.0f, ranges.FJTotalLoadMax / 2.0f, deflectionDecimalPlaces);
                    },
                    (c, value) => c.FJTotalCantileverDeflectionRatio = value.Value
                    );
            floorDeflectionCategory.AddAndUpdateProperty(floorCantileverTotalDeflectionRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> floorAllowableCantileverDeflection =
                displaySettings.RegisterPseudoProperty(
                    "FloorAllowableCantileverDeflectionCA",
                    (c) =>
                    {
                        BuildingCodeSettingRangesIBC ranges = BuildingCodeSettingRangesIBC.DefaultIBC();
                        // The allowable cantilever deflection has a dedicated min and max pair, so
                        // it is not derived from the ratio ranges.
                        return new DecimalQuantity(c.FJAllowableCantileverDeflection, ranges.FJAllowableCantileverDeflectionMin, ranges.FJAllowableCantileverDeflectionMax, deflectionDecimalPlaces);
                    },
                    (c, value) => c.FJAllowableCantileverDeflection = value.Value
                    );
            floorDeflectionCategory.AddAndUpdateProperty(floorAllowableCantileverDeflection);

            // This setting is a Percent rather than a DecimalQuantity, so it takes no
            // deflectionDecimalPlaces argument.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Percent> definitionOfContinuousSpanforCVCCA =
                displaySettings.RegisterPseudoProperty(
                    "DefinitionOfContinuousSpanforCVCCA",
                    (c) =>
                    {
                        BuildingCodeSettingRangesIBC ranges = BuildingCodeSettingRangesIBC.DefaultIBC();
                        // The bounds here are the literal values 0 and 80, not fields of the
                        // ranges object, so changing the IBC defaults leaves this setting's range
                        // unchanged.
                        return new Percent(c.FJDefinitionContinuousSpanCVCCalculation, 0.0f, 80.0f);
                    },
                    (c, value) => c.FJDefinitionContinuousSpanCVCCalculation = value.Value
                );
            floorDeflectionCategory.AddAndUpdateProperty(definitionOfContinuousSpanforCVCCA);

            // Returns the filled category to the caller, which decides where it goes in the
            // overall display.
            return floorDeflectionCategory;
        }

        /// <summary>
        /// Mirrors the floor method for the FB-prefixed beam fields: seven settings and no
        /// percentage entry. It draws from the same _categoryCounter, so its number depends on when
        /// it runs relative to the other setup methods.
        /// </summary>
        protected override DisplayCategory SetupFloorBeamDeflectionCategory(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            // Increments the shared counter as the floor category does. If the floor method runs
            // first, this category's number is one higher.
            DisplayCategory floorBeamDeflectionCategory = new DisplayCategory("Floor Beam Deflection", ++_categoryCounter);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> floorBeamLiveDeflectionRatio =
                displaySettings.RegisterPseudoProperty(
                    "FloorBeamLiveDeflectionRatioCA",
                    (c) =>
                    {
                        BuildingCodeSettingRangesIBC ranges = BuildingCodeSettingRangesIBC.DefaultIBC();
                        // The beam live ratio is bounded by the FB live load range, independent of
                        // the FJ range used above.
                        return new DecimalQuantity(c.FBLiveDeflectionRatio, ranges.FBLiveLoadMin, ranges.FBLiveLoadMax, deflectionDecimalPlaces);
                    },
                    (c, value) => c.FBLiveDeflectionRatio = value.Value
                    );
            floorBeamDeflectionCategory.AddAndUpdateProperty(floorBeamLiveDeflectionRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> floorBeamLiveDeflectionLimit =
                displaySettings.RegisterPseudoProperty(
                    "FloorBeamLiveDeflectionLimitCA",
                    (c) =>
                    {
                        BuildingCodeSettingRangesIBC ranges = BuildingCodeSettingRangesIBC.DefaultIBC();
                        // The beam live limit uses the FB LiveLoadLimit pair, as the floor version
                        // does.
                        return new DecimalQuantity(c.FBLiveDeflectionLimit, ranges.FBLiveLoadLimitMin, ranges.FBLiveLoadLimitMax, deflectionDecimalPlaces);
                    },
                    (c, value) => c.FBLiveDeflectionLimit = value.Value
                    );
            floorBeamDeflectionCategory.AddAndUpdateProperty(floorBeamLiveDeflectionLimit);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> floorBeamTotalDeflectionRatio =
                displaySettings.RegisterPseudoProperty(
                    "FloorBeamTotalDeflectionRatioCA",
                    (c) =>
                    {
                        BuildingCodeSettingRangesIBC ranges = BuildingCodeSettingRangesIBC.DefaultIBC();
                        // The beam total ratio and total limit use the FB TotalLoad and
                        // TotalLoadLimit pairs.
                        return new DecimalQuantity(c.FBTotalDeflectionRatio, ranges.FBTotalLoadMin, ranges.FBTotalLoadMax, deflectionDecimalPlaces);
                    },
                    (c, value) => c.FBTotalDeflectionRatio = value.Value
                    );
            floorBeamDeflectionCategory.AddAndUpdateProperty(floorBeamTotalDeflectionRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> floorBeamTotalDeflectionLimit =
                displaySettings.RegisterPseudoProperty(
                    "FloorBeamTotalDeflectionLimitCA",
                    (c) =>
                    {
                        BuildingCodeSettingRangesIBC ranges = BuildingCodeSettingRangesIBC.DefaultIBC();
                        return new DecimalQuantity(c.FBTotalDeflectionLimit, ranges.FBTotalLoadLimitMin, ranges.FBTotalLoadLimitMax, deflectionDecimalPlaces);
                    },
                    (c, value) => c.FBTotalDeflectionLimit = value.Value
                    );
            floorBeamDeflectionCategory.AddAndUpdateProperty(floorBeamTotalDeflectionLimit);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> floorBeamCantileverLiveDeflectionRatio =
                displaySettings.RegisterPseudoProperty(
                    "FloorBeamCantileverLiveDeflectionRatioCA",
                    (c) =>
                    {
                        BuildingCodeSettingRangesIBC ranges = BuildingCodeSettingRangesIBC.DefaultIBC();
                        // Unlike the floor cantilever ratios, beam cantilever ratios have their
                        // own FBCantilever range fields instead of halved span ranges. Editing the
                        // FB span ranges therefore leaves these bounds unchanged.
                        return new DecimalQuantity(c.FBLiveCantileverDeflectionRatio, ranges.FBCantileverLiveLoadMin, ranges.FBCantileverLiveLoadMax, deflectionDecimalPlaces);
                    },
                    (c, value) => c.FBLiveCantileverDeflectionRatio = value.Value
                    );
            floorBeamDeflectionCategory.AddAndUpdateProperty(floorBeamCantileverLiveDeflectionRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> floorBeamCantileverTotalDeflectionRatio =
                displaySettings.RegisterPseudoProperty(
                    "FloorBeamCantileverTotalDeflectionRatioCA",
                    (c) =>
                    {
                        BuildingCodeSettingRangesIBC ranges = BuildingCodeSettingRangesIBC.DefaultIBC();
                        // The beam cantilever total ratio takes its bounds from
                        // FBCantileverTotalLoadMin and FBCantileverTotalLoadMax.
                        return new DecimalQuantity(c.FBTotalCantileverDeflectionRatio, ranges.FBCantileverTotalLoadMin, ranges.FBCantileverTotalLoadMax, deflectionDecimalPlaces);
                    },
                    (c, value) => c.FBTotalCantileverDeflectionRatio = value.Value
                    );
            floorBeamDeflectionCategory.AddAndUpdateProperty(floorBeamCantileverTotalDeflectionRatio);


            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> floorBeamAllowableCantileverDeflection =
                displaySettings.RegisterPseudoProperty(
                    "FloorBeamAllowableCantileverDeflectionCA",
                    (c) =>
                    {
                        BuildingCodeSettingRangesIBC ranges = BuildingCodeSettingRangesIBC.DefaultIBC();
                        // The allowable beam cantilever deflection uses its dedicated FB min and
                        // max pair and the same decimal places as every other DecimalQuantity in
                        // this code.
                        return new DecimalQuantity(c.FBAllowableCantileverDeflection, ranges.FBAllowableCantileverDeflectionMin, ranges.FBAllowableCantileverDeflectionMax, deflectionDecimalPlaces);
                    },
                    (c, value) => c.FBAllowableCantileverDeflection = value.Value
                    );
            floorBeamDeflectionCategory.AddAndUpdateProperty(floorBeamAllowableCantileverDeflection);


            // Returns the beam category after all seven beam settings have been added to it.
            return floorBeamDeflectionCategory;
        }
    }
}
