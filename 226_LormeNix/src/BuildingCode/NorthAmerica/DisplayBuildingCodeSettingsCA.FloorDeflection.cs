/*
 * Builds the Canadian floor joist deflection and floor beam deflection sections of a building code
 * settings screen by registering named pseudo-properties against BuildingCodePropertiesNA
 * settings. Each pseudo-property pairs a getter and a setter. The getter wraps one stored value
 * together with its min and max in a display object. The setter copies the edited value straight
 * back onto the same field. Bounds are looked up from BuildingCodeSettingRangesNBCC inside every
 * getter using the settings' LoadingStandardType, so they follow the loading standard each time
 * the value is read. Both overrides bump the shared _categoryCounter, so the order in which they
 * are called decides the categories' indexes.
 */
using System;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.DisplayProperties;

namespace LormeNix.BuildingCode.NorthAmerica
{
    public partial class DisplayBuildingCodeSettingsCA : DisplayBuildingCodeSettingsNA
    {
        /// <summary>
        /// Returns the joist category with seven ratio, limit and deflection properties, then a CVC
        /// method picker whose choices depend on the building code, then three vibration-related
        /// properties. The code check runs once here, at setup time, against
        /// _buildingCodeProperties rather than against the settings object that is later passed to
        /// the getters and setters.
        /// </summary>
        protected override DisplayCategory SetupFloorDeflectionCategory(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            // The code comparison below reads this cast result directly, so this method relies on
            // _buildingCodeProperties being a BuildingCodePropertiesNBCC instance.
            BuildingCodePropertiesNBCC codeProperties = _buildingCodeProperties as BuildingCodePropertiesNBCC;

            // The compound assignment increments the shared counter and uses the new value as this
            // category's index; for example a counter of 3 becomes 4 and 4 is used, and a category
            // set up next on the same instance gets 5.
            DisplayCategory floorDeflectionDisplayCategory = new DisplayCategory("Floor Deflection", _categoryCounter += 1);
            // The registration name is the key for this setting, while the getter and setter
            // lambdas act on the settings object c they receive when they run, not on anything
            // captured at setup.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> liveDeflection = displaySettings.RegisterPseudoProperty("FloorLiveDeflectionRatioCA",
                c =>
                {
                    // Looking the ranges up inside the getter, instead of once before registering,
                    // lets the bounds change when LoadingStandardType changes between reads.
                    BuildingCodeSettingRangesNBCC ranges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    // Every deflection quantity in both categories uses deflectionDecimalPlaces,
                    // so changing that field alters the precision of all of them at once.
                    return new DecimalQuantity(c.FJLiveDeflectionRatio, ranges.FJLiveLoadMin, ranges.FJLiveLoadMax, deflectionDecimalPlaces);
                },
                (c, value) =>
                {
                    // The setter copies the value back as is and does no range check of its own
                    // against the bounds supplied by the getter.
                    c.FJLiveDeflectionRatio = value.Value;
                    return;
                });
            // Registration and adding are separate steps; the returned category holds only the
            // properties passed to AddAndUpdateProperty.
            floorDeflectionDisplayCategory.AddAndUpdateProperty(liveDeflection);

            // The live limit has its own range fields, FJLiveLoadLimitMin and FJLiveLoadLimitMax,
            // so it is bounded independently of the live ratio above.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> liveLimit = displaySettings.RegisterPseudoProperty("FloorLiveDeflectionLimitCA",
               c =>
               {
                   BuildingCodeSettingRangesNBCC ranges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                   return new DecimalQuantity(c.FJLiveDeflectionLimit, ranges.FJLiveLoadLimitMin, ranges.FJLiveLoadLimitMax, deflectionDecimalPlaces);
               },
               (c, value) =>
               {
                   c.FJLiveDeflectionLimit = value.Value;
                   return;
               });
            floorDeflectionDisplayCategory.AddAndUpdateProperty(liveLimit);

            // The total-load ratio and limit follow the live-load pattern but draw their bounds
            // from the FJTotalLoad and FJTotalLoadLimit range fields.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> totalDeflectionRatio = displaySettings.RegisterPseudoProperty("FloorTotalDeflectionRatioCA",
                c =>
                {
                    BuildingCodeSettingRangesNBCC ranges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    return new DecimalQuantity(c.FJTotalDeflectionRatio, ranges.FJTotalLoadMin, ranges.FJTotalLoadMax, deflectionDecimalPlaces);
                },
                (c, value) =>
                {
                    c.FJTotalDeflectionRatio = value.Value;
                    return;
                });
            floorDeflectionDisplayCategory.AddAndUpdateProperty(totalDeflectionRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> totalDeflection = displaySettings.RegisterPseudoProperty("FloorTotalDeflectionLimitCA",
                c =>
                {
                    BuildingCodeSettingRangesNBCC ranges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    return new DecimalQuantity(c.FJTotalDeflectionLimit, ranges.FJTotalLoadLimitMin, ranges.FJTotalLoadLimitMax, deflectionDecimalPlaces);
                },
                (c, value) =>
                {
                    c.FJTotalDeflectionLimit = value.Value;
                    return;
                });
            floorDeflectionDisplayCategory.AddAndUpdateProperty(totalDeflection);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> cantileverLive = displaySettings.RegisterPseudoProperty("FloorCantileverLiveDeflectionRatioCA",
               c =>
               {
                   BuildingCodeSettingRangesNBCC ranges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                   // Joist cantilever ratios reuse the span ranges halved rather than having range
                   // fields of their own; for example, a live range of 360 to 960 would show here
                   // as 180 to 480.
                   return new DecimalQuantity(c.FJLiveCantileverDeflectionRatio, ranges.FJLiveLoadMin / 2, ranges.FJLiveLoadMax / 2, deflectionDecimalPlaces);
               },
               (c, value) =>
               {
                   c.FJLiveCantileverDeflectionRatio = value.Value;
                   return;
               });
            floorDeflectionDisplayCategory.AddAndUpdateProperty(cantileverLive);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> cantileverTotalRatio = displaySettings.RegisterPseudoProperty("FloorCantileverTotalDeflectionRatioCA",
                c =>
                {
                    BuildingCodeSettingRangesNBCC ranges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    // The same halving applies to the total-load cantilever ratio, taken from
                    // FJTotalLoadMin and FJTotalLoadMax, so changing those span bounds also moves
                    // these.
                    return new DecimalQuantity(c.FJTotalCantileverDeflectionRatio, ranges.FJTotalLoadMin / 2, ranges.FJTotalLoadMax / 2, deflectionDecimalPlaces);
                },
                (c, value) =>
                {
                    c.FJTotalCantileverDeflectionRatio = value.Value;
                    return;
                });
            floorDeflectionDisplayCategory.AddAndUpdateProperty(cantileverTotalRatio);

            // Unlike the two cantilever ratios, the allowable cantilever deflection has dedicated
            // range fields and is not derived from the span ranges.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> cantileverTotal = displaySettings.RegisterPseudoProperty("FloorAllowableCantileverDeflectionCA",
               c =>
               {
                   BuildingCodeSettingRangesNBCC ranges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                   return new DecimalQuantity(c.FJAllowableCantileverDeflection, ranges.FJAllowableCantileverDeflectionMin, ranges.FJAllowableCantileverDeflectionMax, deflectionDecimalPlaces);
               },
               (c, value) =>
               {
                   c.FJAllowableCantileverDeflection = value.Value;
                   return;
               });
            floorDeflectionDisplayCategory.AddAndUpdateProperty(cantileverTotal);


            // Only these four codes keep a free choice of CVC calculation method, and every other
            // code takes the branch that pins it to Rational. Both branches register the same
            // name, and only one of them runs per setup.
            if (codeProperties.Code == BuildingCodeType.CA_OBC2012 || codeProperties.Code == BuildingCodeType.NBCC2020 || codeProperties.Code == BuildingCodeType.NBCC2015 || codeProperties.Code == BuildingCodeType.NBCC2010)
            {
                PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, EnumPicker> CVCCalculation = displaySettings.RegisterPseudoProperty("CVCCalculationMethod",
               c =>
               {
                   // The picker is built from the stored value, so it opens on the method
                   // currently saved.
                   return new EnumPicker(c.FJCVCCalculationMethod);
               },
               (c, value) =>
               {
                   // CurrentData is cast back to CVCCalculationMethod, so the picker must hold a
                   // value of that enum.
                   c.FJCVCCalculationMethod = (CVCCalculationMethod)value.CurrentData;
                   return;
               });
                floorDeflectionDisplayCategory.AddAndUpdateProperty(CVCCalculation);
            }
            else
            {
                PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, EnumPicker> CVCCalculation = displaySettings.RegisterPseudoProperty("CVCCalculationMethod",
                 c =>
                     {
                         // The second argument limits the picker's choices to a single entry,
                         // Rational, whatever FJCVCCalculationMethod currently holds.
                         return new EnumPicker(CVCCalculationMethod.Rational, new Enum[] { CVCCalculationMethod.Rational });
                     },
                 (c, value) =>
                     {
                         // The setter ignores value and always writes Rational, so any edit under
                         // these codes overwrites a different method stored earlier.
                         c.FJCVCCalculationMethod = CVCCalculationMethod.Rational;
                         return;
                     });
                floorDeflectionDisplayCategory.AddAndUpdateProperty(CVCCalculation);
            }

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Percent> definitionContineousSpan = displaySettings.RegisterPseudoProperty("DefinitionOfContinuousSpanforCVCCA",
               c =>
               {
                   // Bounds are fixed at 0 to 80 here and do not depend on LoadingStandardType,
                   // unlike the deflection ranges.
                   return new Percent(c.FJDefinitionContinuousSpanCVCCalculation, 0, 80);
               },
               (c, value) =>
               {
                   c.FJDefinitionContinuousSpanCVCCalculation = value.Value;
                   return;
               });
            floorDeflectionDisplayCategory.AddAndUpdateProperty(definitionContineousSpan);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, Percent> maxVibrationLimit = displaySettings.RegisterPseudoProperty("MaximumVibrationLimitCA",
               c =>
               {
                   // Fixed bounds of 50 to 100, which are also independent of the loading
                   // standard.
                   return new Percent(c.FJMaximumVibrationLimit, 50, 100);
               },
               (c, value) =>
               {
                   c.FJMaximumVibrationLimit = value.Value;
                   return;
               });
            floorDeflectionDisplayCategory.AddAndUpdateProperty(maxVibrationLimit);

            // Vibration span options are offered without any code-based restriction, unlike the
            // CVC method.
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, EnumPicker> vibrationSpanOption = displaySettings.RegisterPseudoProperty("VibrationSpanOptionCA",
               c =>
               {
                   return new EnumPicker(c.FJVibrationSpanOptions);
               },
               (c, value) =>
               {
                   // CurrentData is cast back to VibrationSpanOptions, so the picker must hold a
                   // value of that enum.
                   c.FJVibrationSpanOptions = (VibrationSpanOptions)value.CurrentData;
                   return;
               });
            floorDeflectionDisplayCategory.AddAndUpdateProperty(vibrationSpanOption);

            // The caller receives the filled category; nothing in this method attaches it anywhere
            // else.
            return floorDeflectionDisplayCategory;
        }

        /// <summary>
        /// Returns the beam category with seven ratio, limit and deflection properties, each
        /// bounded by FB range fields for the current loading standard. It has no code-dependent
        /// branch and no vibration or CVC settings.
        /// </summary>
        protected override DisplayCategory SetupFloorBeamDeflectionCategory(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            // This also advances the shared counter, so if the joist category was set up first on
            // the same instance, this one gets the next index.
            DisplayCategory floorBeamDeflectionDisplayCategory = new DisplayCategory("Floor Beam Deflection", _categoryCounter += 1);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> liveDeflection = displaySettings.RegisterPseudoProperty("FloorBeamLiveDeflectionRatioCA",
                c =>
                {
                    // As for joists, the ranges are fetched on each read, so a change of loading
                    // standard moves these bounds.
                    BuildingCodeSettingRangesNBCC ranges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    return new DecimalQuantity(c.FBLiveDeflectionRatio, ranges.FBLiveLoadMin, ranges.FBLiveLoadMax, deflectionDecimalPlaces);
                },
                (c, value) =>
                {
                    c.FBLiveDeflectionRatio = value.Value;
                    return;
                });
            floorBeamDeflectionDisplayCategory.AddAndUpdateProperty(liveDeflection);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> liveLimit = displaySettings.RegisterPseudoProperty("FloorBeamLiveDeflectionLimitCA",
               c =>
               {
                   BuildingCodeSettingRangesNBCC ranges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                   // The beam live limit is bounded by its own FBLiveLoadLimit fields, separate
                   // from the beam live ratio's range.
                   return new DecimalQuantity(c.FBLiveDeflectionLimit, ranges.FBLiveLoadLimitMin, ranges.FBLiveLoadLimitMax, deflectionDecimalPlaces);
               },
               (c, value) =>
               {
                   c.FBLiveDeflectionLimit = value.Value;
                   return;
               });
            floorBeamDeflectionDisplayCategory.AddAndUpdateProperty(liveLimit);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> totalRatio = displaySettings.RegisterPseudoProperty("FloorBeamTotalDeflectionRatioCA",
                c =>
                {
                    BuildingCodeSettingRangesNBCC ranges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    return new DecimalQuantity(c.FBTotalDeflectionRatio, ranges.FBTotalLoadMin, ranges.FBTotalLoadMax, deflectionDecimalPlaces);
                },
                (c, value) =>
                {
                    c.FBTotalDeflectionRatio = value.Value;
                    return;
                });
            floorBeamDeflectionDisplayCategory.AddAndUpdateProperty(totalRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> total = displaySettings.RegisterPseudoProperty("FloorBeamTotalDeflectionLimitCA",
                c =>
                {
                    BuildingCodeSettingRangesNBCC ranges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    return new DecimalQuantity(c.FBTotalDeflectionLimit, ranges.FBTotalLoadLimitMin, ranges.FBTotalLoadLimitMax, deflectionDecimalPlaces);
                },
                (c, value) =>
                {
                    c.FBTotalDeflectionLimit = value.Value;
                    return;
                });
            floorBeamDeflectionDisplayCategory.AddAndUpdateProperty(total);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> cantileverLive = displaySettings.RegisterPseudoProperty("FloorBeamCantileverLiveDeflectionRatioCA",
               c =>
               {
                   BuildingCodeSettingRangesNBCC ranges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                   // Unlike joists, beam cantilever ratios use their own FBCantilever range fields
                   // instead of halving the span ranges, so changing FBLiveLoadMin does not move
                   // this bound.
                   return new DecimalQuantity(c.FBLiveCantileverDeflectionRatio, ranges.FBCantileverLiveLoadMin, ranges.FBCantileverLiveLoadMax, deflectionDecimalPlaces);
               },
               (c, value) =>
               {
                   c.FBLiveCantileverDeflectionRatio = value.Value;
                   return;
               });
            floorBeamDeflectionDisplayCategory.AddAndUpdateProperty(cantileverLive);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> cantileverTotalRatio = displaySettings.RegisterPseudoProperty("FloorBeamCantileverTotalDeflectionRatioCA",
                c =>
                {
                    BuildingCodeSettingRangesNBCC ranges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                    // The total-load cantilever ratio for beams likewise has dedicated bounds,
                    // FBCantileverTotalLoadMin and FBCantileverTotalLoadMax.
                    return new DecimalQuantity(c.FBTotalCantileverDeflectionRatio, ranges.FBCantileverTotalLoadMin, ranges.FBCantileverTotalLoadMax, deflectionDecimalPlaces);
                },
                (c, value) =>
                {
                    c.FBTotalCantileverDeflectionRatio = value.Value;
                    return;
                });
            floorBeamDeflectionDisplayCategory.AddAndUpdateProperty(cantileverTotalRatio);

            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, DecimalQuantity> cantileverTotal = displaySettings.RegisterPseudoProperty("FloorBeamAllowableCantileverDeflectionCA",
               c =>
               {
                   BuildingCodeSettingRangesNBCC ranges = BuildingCodeSettingRangesNBCC.GetNBCCRanges(c.LoadingStandardType);
                   // The allowable cantilever deflection for beams follows the joist pattern with
                   // dedicated range fields, here with the FB prefix.
                   return new DecimalQuantity(c.FBAllowableCantileverDeflection, ranges.FBAllowableCantileverDeflectionMin, ranges.FBAllowableCantileverDeflectionMax, deflectionDecimalPlaces);
               },
               (c, value) =>
               {
                   c.FBAllowableCantileverDeflection = value.Value;
                   return;
               });
            floorBeamDeflectionDisplayCategory.AddAndUpdateProperty(cantileverTotal);
            // The category is returned after all seven beam properties have been added, in the
            // order they were registered above.
            return floorBeamDeflectionDisplayCategory;
        }
    }
}
