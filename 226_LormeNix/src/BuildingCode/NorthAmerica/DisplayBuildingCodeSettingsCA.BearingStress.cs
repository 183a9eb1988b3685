/*
 * Builds the allowable bearing stress display category for the CA building code settings. Each
 * entry is a pseudo-property registered on displaySettings, whose getter and setter lambdas read
 * and write fields of the BearingPlateStress object on a BuildingCodePropertiesNA instance. Most
 * entries get a localized description from one shared key pattern, and all are added to a single
 * DisplayCategory that is returned to the caller. The Beam entry is a read-only container: the
 * first time it is read, its getter builds a DisplayArray of three Stress sub-properties, and it
 * reuses that array afterwards. The truss secondary-loading option is registered only when
 * ApplicationSettings.IsSystemTrace is set.
 */
using System;
using System.Text;
using LormeNix.Geometry.Objects;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Settings;
using LormeNix.BuildingCode.Resources;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources;
using LormeNix.BuildingCode.NorthAmerica.Resources;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Foundation.ResourceManagement;

namespace LormeNix.BuildingCode.NorthAmerica
{
public partial class DisplayBuildingCodeSettingsCA: DisplayBuildingCodeSettingsNA
{

        /// <summary>
        /// Each call creates a new category and pre-increments _categoryCounter, so every category
        /// built this way gets a sequence number one higher than the last one. The caller receives
        /// the filled category and owns it.
        /// </summary>
        protected override global::LormeNix.Engineering.DisplayProperties.DisplayCategory SetupAllowableBearingStress(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            // Create the display category with the required name, using the incrementer for sequencing.

            DisplayCategory displayCategory = new DisplayCategory(_dynamicCategoryNameForBearingStress, ++_categoryCounter);
            // The {0} placeholder is filled with a property's Name to build its resource key. For
            // example, "SupportingMember" gives
            // LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__SupportingMember_NBCC_D,
            // which GlobalResources.GetString then looks up.
            string descriptionKey = "LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__{0}_NBCC_D";
            // Register the supporting member property
            var supportingMemberProp = displaySettings.RegisterPseudoProperty("SupportingMember",
                                                                              c => c.BearingPlateStress.BearingPlateUseMaterialEnum,
                                                                              (c, value) => c.BearingPlateStress.BearingPlateUseMaterialEnum = value);
            // The enum converter lets the BearingStressMaterialType value appear through its
            // display text instead of the raw enum member name.
            supportingMemberProp.TypeConverter(typeof(EnumToDisplayTypeConverter<BearingStressMaterialType>));
            supportingMemberProp.SetDescription(GlobalResources.GetString(String.Format(descriptionKey,
                                                                                        supportingMemberProp.Name)));
            // This entry has no BrowsableIf call, unlike every other entry added below, so
            // CheckEngineeringNotStandalone does not control its visibility.
            displayCategory.AddAndUpdateProperty(supportingMemberProp);

            // Register the bearing stress value property
            var bearingPlateStressValueType = displaySettings.RegisterPseudoProperty("bearingPlateStressValueType",
                                                                                     c =>
                                                                                     c.BearingPlateStress.
                                                                                       BearingStressValueCategory,
                                                                                     (c, value) =>
                                                                                     c.BearingPlateStress.
                                                                                       BearingStressValueCategory = value);
            // Shown only while CheckEngineeringNotStandalone allows it. No SetDescription call
            // follows for this entry, so it gets no localized description from descriptionKey.
            bearingPlateStressValueType.BrowsableIf(CheckEngineeringNotStandalone);
            displayCategory.AddAndUpdateProperty(bearingPlateStressValueType);

            // Register the bearing plate beam property
            DisplayArray<BuildingCodePropertiesNA, Stress> displayArray = null;
            var bearingPlateBeamProp = displaySettings.RegisterPseudoProperty(
                "Beam",
                c =>
                {
                    // The array and its three sub-properties are built only on the first read. On
                    // that read the DisplayArray is constructed from the instance c passed to the
                    // getter. Every later read returns the same array without rebuilding it.
                    if (displayArray == null)
                    {
                        // do this once so that delegate knows about instance and its properties
                        displayArray = new DisplayArray<BuildingCodePropertiesNA, Stress>(c);

                        // Each transient sub-property wraps one float field in a Stress bounded by
                        // BuildingCodeUtility.BearingPlateMin and BearingPlateMax. Its setter
                        // writes only value.Value back into the field.
                        TransientDisplayProperty<BuildingCodePropertiesNA, Stress> newProp =
                            new TransientDisplayProperty<BuildingCodePropertiesNA, Stress>(
                                "PlateBeamSCL",
                                e =>
                                new Stress(e.BearingPlateStress.BearingPlateBeamSCL, BuildingCodeUtility.BearingPlateMin, BuildingCodeUtility.BearingPlateMax),
                                (e, value) => e.BearingPlateStress.BearingPlateBeamSCL = value.Value);
                        newProp.SetDescription(GlobalResources.GetString(String.Format(descriptionKey, newProp.Name)));
                        // Sub-properties are added in the order SCL, Dimension, UDM, which is the
                        // order the array holds them.
                        displayArray.Add(newProp);

                        // The newProp variable is reused for each sub-property. Each one gets its
                        // description before Add, using the same key pattern as the top-level
                        // entries.
                        newProp =
                            new TransientDisplayProperty<BuildingCodePropertiesNA, Stress>(
                                "PlateBeamDimension",
                                e =>
                                new Stress(e.BearingPlateStress.BearingPlateBeamDimension, BuildingCodeUtility.BearingPlateMin, BuildingCodeUtility.BearingPlateMax),
                                (e, value) => e.BearingPlateStress.BearingPlateBeamDimension = value.Value);
                        newProp.SetDescription(GlobalResources.GetString(String.Format(descriptionKey, newProp.Name)));
                        displayArray.Add(newProp);

                        newProp =
                            new TransientDisplayProperty<BuildingCodePropertiesNA, Stress>(
                                "PlateBeamUDM",
                                e =>
                                new Stress(e.BearingPlateStress.BearingPlateBeamUDM, BuildingCodeUtility.BearingPlateMin, BuildingCodeUtility.BearingPlateMax),
                                (e, value) => e.BearingPlateStress.BearingPlateBeamUDM = value.Value);
                        newProp.SetDescription(GlobalResources.GetString(String.Format(descriptionKey, newProp.Name)));
                        displayArray.Add(newProp);
                    }
                    return displayArray;
                },
                (c, value) =>
                {
                    // no action
                });
            // Read-only because the setter above discards the value. Edits to beam stresses go
            // through the three sub-properties inside the array, not through this container.
            bearingPlateBeamProp.ReadOnly(true);
            // Units are declared as pressure with the "Medium" size for the beam group.
            bearingPlateBeamProp.Units(MeasurementType.Pressure, "Medium");
            // BeamConverter is assigned as the type converter for the container returned by the
            // getter.
            bearingPlateBeamProp.TypeConverter(typeof(BeamConverter));
            bearingPlateBeamProp.BrowsableIf(CheckEngineeringNotStandalone);
            // The description key here comes from the container's own name, "Beam", separate from
            // the keys of its three sub-properties.
            bearingPlateBeamProp.SetDescription(GlobalResources.GetString(String.Format(descriptionKey, bearingPlateBeamProp.Name)));
            displayCategory.AddAndUpdateProperty(bearingPlateBeamProp);

            // Register the bearing bearingPlateOther property
            var bearingPlateOtherProp =
                displaySettings.RegisterPseudoProperty(
                    "bearingPlateOther",
                    c =>
                    MappingHelperGet(c.BearingPlateStress,
                                     (d => new Stress(d.BearingPlateOther,
                                                      BuildingCodeUtility.BearingPlateMin,
                                                      BuildingCodeUtility.BearingPlateMax)),
                                     new Stress(0f, 0f, 0f)),
                    (c, value) =>
                    MappingHelperSet(c.BearingPlateStress, (d, v) => d.BearingPlateOther = v.Value, value));
            // Like the next three entries, this one reads through MappingHelperGet and passes a
            // zero Stress (value and both bounds 0) as its fallback argument. Writes go through
            // MappingHelperSet, which receives a lambda that stores v.Value into the field.
            bearingPlateOtherProp.BrowsableIf(CheckEngineeringNotStandalone);
            // As with every Stress entry, the stored field is a plain float, and the getter wraps
            // it in bounds taken from BearingPlateMin and BearingPlateMax.
            bearingPlateOtherProp.SetDescription(GlobalResources.GetString(String.Format(descriptionKey, bearingPlateOtherProp.Name)));
            displayCategory.AddAndUpdateProperty(bearingPlateOtherProp);

            // Register the bearingPlatePlate property
            var bearingPlatePlateProp =
                displaySettings.RegisterPseudoProperty(
                    "bearingPlatePlate",
                    c =>
                    MappingHelperGet(c.BearingPlateStress,
                                     (d => new Stress(d.BearingPlatePlate,
                                                      BuildingCodeUtility.BearingPlateMin,
                                                      BuildingCodeUtility.BearingPlateMax)),
                                     new Stress(0f, 0f, 0f)),
                    (c, value) =>
                    MappingHelperSet(c.BearingPlateStress, (d, v) => d.BearingPlatePlate = v.Value, value));
            // Gated by the same CheckEngineeringNotStandalone condition as the other stress
            // entries.
            bearingPlatePlateProp.BrowsableIf(CheckEngineeringNotStandalone);
            bearingPlatePlateProp.SetDescription(GlobalResources.GetString(String.Format(descriptionKey, bearingPlatePlateProp.Name)));
            displayCategory.AddAndUpdateProperty(bearingPlatePlateProp);

            // Register the bearing bearingPlateSolidWallPocket property
            var bearingPlateSolidWallPocketProp =
                displaySettings.RegisterPseudoProperty(
                    "bearingPlateSolidWallPocket",
                    c =>
                    MappingHelperGet(c.BearingPlateStress,
                                     (d =>
                                      new Stress(d.BearingPlateSolidWallPocket,
                                                 BuildingCodeUtility.BearingPlateMin,
                                                 BuildingCodeUtility.BearingPlateMax)),
                                     new Stress(0f, 0f, 0f)),
                    (c, value) =>
                    MappingHelperSet(c.BearingPlateStress, (d, v) => d.BearingPlateSolidWallPocket = v.Value, value));
            // The solid wall pocket stress follows the same get, set and bounds pattern as the
            // other and plate entries.
            bearingPlateSolidWallPocketProp.BrowsableIf(CheckEngineeringNotStandalone);
            bearingPlateSolidWallPocketProp.SetDescription(GlobalResources.GetString(String.Format(descriptionKey, bearingPlateSolidWallPocketProp.Name)));
            displayCategory.AddAndUpdateProperty(bearingPlateSolidWallPocketProp);

            // Register the bearing BearingPlateVerticalMember property
            var bearingPlateVerticalMemberProp =
                displaySettings.RegisterPseudoProperty(
                    "bearingPlateVerticalMember",
                    c =>
                    MappingHelperGet(c.BearingPlateStress,
                                     (d => new Stress(d.BearingPlateVerticalMember,
                                                      BuildingCodeUtility.BearingPlateMin,
                                                      BuildingCodeUtility.BearingPlateMax)),
                                     new Stress(0f, 0f, 0f)),
                    (c, value) =>
                    MappingHelperSet(c.BearingPlateStress, (d, v) => d.BearingPlateVerticalMember = v.Value, value));
            // The vertical member stress uses the same MappingHelper pattern and zero Stress
            // fallback as the three entries before it.
            bearingPlateVerticalMemberProp.BrowsableIf(CheckEngineeringNotStandalone);
            bearingPlateVerticalMemberProp.SetDescription(
                GlobalResources.GetString(String.Format(descriptionKey, bearingPlateVerticalMemberProp.Name)));
            // This is the last Stress-valued entry added to the category.
            displayCategory.AddAndUpdateProperty(bearingPlateVerticalMemberProp);

            // Register the ConsiderBeamSecondaryLoadingJoist property
            PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> considerBeamSecondaryLoadingJoistProp =
                displaySettings.RegisterPseudoProperty("considerBeamSecondaryLoadingJoist",
                                                       c =>
                                                       MappingHelperGet(c.BearingPlateStress,
                                                                        (d =>
                                                                         new YesNo(d.ConsiderBeamSecondaryLoadingJoist)),
                                                                        new YesNo(true)),
                                                       (c, value) =>
                                                       MappingHelperSet(c.BearingPlateStress,
                                                                        (d, v) =>
                                                                        d.ConsiderBeamSecondaryLoadingJoist = v.Value,
                                                                        value));
            // The getter wraps the boolean field in a YesNo and passes YesNo(true) as the
            // MappingHelperGet fallback. The setter stores v.Value back into
            // ConsiderBeamSecondaryLoadingJoist. No description is set for this entry.
            considerBeamSecondaryLoadingJoistProp.BrowsableIf(CheckEngineeringNotStandalone);
            displayCategory.AddAndUpdateProperty(considerBeamSecondaryLoadingJoistProp);

            // Register the ConsiderBeamSecondaryLoadingTruss property
            if (ApplicationSettings.IsSystemTrace)
            {
                // Registered only inside the IsSystemTrace branch. When that setting is off, the
                // truss option is neither registered with displaySettings nor added to the
                // category. Its get, set and YesNo(true) fallback otherwise match the joist entry.
                PseudoPropertyDisplaySetting<BuildingCodePropertiesNA, YesNo> considerBeamSecondaryLoadingTrussProp =
                    displaySettings.RegisterPseudoProperty("considerBeamSecondaryLoadingTruss",
                                                           c =>
                                                           MappingHelperGet(c.BearingPlateStress,
                                                                            (d =>
                                                                             new YesNo(
                                                                                 d.ConsiderBeamSecondaryLoadingTruss
                                                                                 )),
                                                                            new YesNo(true)),
                                                           (c, value) =>
                                                           MappingHelperSet(c.BearingPlateStress,
                                                                            (d, v) =>
                                                                            d.ConsiderBeamSecondaryLoadingTruss = v.
                                                                                Value,
                                                                            value));
                // Even when IsSystemTrace registers the truss option,
                // CheckEngineeringNotStandalone still controls whether it is shown.
                considerBeamSecondaryLoadingTrussProp.BrowsableIf(CheckEngineeringNotStandalone);
                displayCategory.AddAndUpdateProperty(considerBeamSecondaryLoadingTrussProp);
            }
            // The returned category holds every entry added above, with the truss option included
            // only when the IsSystemTrace branch ran.
            return displayCategory;
        }
    }
    }
