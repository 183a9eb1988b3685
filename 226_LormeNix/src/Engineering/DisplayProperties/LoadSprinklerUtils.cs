/*
 * Registers the sprinkler load settings of a display category in two variants. SetUpSprinklerUS
 * reads and writes the IBC LoadingOptions and takes its bounds from the ASCE properties.
 * SetUpSprinklerCA routes everything through LoadingStandardPropertiesNBCC using the
 * MappingHelperGet/Set helpers. Each setting is built the same way: a pseudo-property with a
 * getter and a setter lambda, then visibility and read-only predicates, then it is added to the
 * category. Most settings are visible only while the ManLoadsSelected flag is on, and
 * AutomaticManLoadPlacement decides whether the manual load list or the chord toggles can be
 * edited. Private enums turn stored booleans into UI choices, and CalcTCSpanMinAndMax separately
 * finds the X extent of a truss's chord members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DisplayOptions = LormeNix.Engineering.BuildingCode.DisplayOptions;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.Geometry;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Geometry.Objects;
using LormeNix.EntityTypes;
using LormeNix.BuildingCode;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Engineering.BuildingCode;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.Defaults;

namespace LormeNix.Engineering.DisplayProperties
{
   /// <summary>
   /// Every method is static and no field holds state. The setup methods cast their settings object
   /// to BuildingCodePropertiesIBC (US) or cast its LoadingStandardProperties to
   /// LoadingStandardPropertiesNBCC (CA predicates), so an object of another type fails at that
   /// cast.
   /// </summary>
   internal class LoadSprinklerUtils
   {
      /// <summary>
      /// UI choice standing for the boolean AutomaticManLoadPlacement: AutomaticDistribution means
      /// true and ManualDistribution means false. Only the getters and setters below translate
      /// between the two.
      /// </summary>
      private enum SprinklerLoadDistributionEnum
      {
         AutomaticDistribution,
         ManualDistribution,
      }

      /// <summary>
      /// UI choice for the US path's ManOnlyDeadConcurrentLoads flag: DeadOnly maps to true and
      /// DeadAndLive to false. The CA path uses ConcurrentLoadType instead.
      /// </summary>
      private enum ConcurrentLoad
      {
         DeadOnly,
         DeadAndLive,
      }

      /// <summary>
      /// Builds the US settings and adds them to categorySprinkler one after another in the order
      /// written. Every getter and setter casts the settings object to BuildingCodePropertiesIBC
      /// and works on its LoadingOptions. IsTrussLevel is captured by the predicates of the
      /// distribution and manual-list properties, and it hides both when false.
      /// </summary>
      public static void SetUpSprinklerUS(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, DisplayCategory categorySprinkler, bool IsTrussLevel = false)
      {
         #region Sprinkler load settings

         // Master switch: ManLoadsSelected wrapped in YesNo. Most later BrowsableIf predicates
         // read this same flag, so turning it off hides them.
         var ConsiderSprinklerSetting = displaySettings.RegisterPseudoProperty
              (
                 "IsSprinklerLoad",
                 (BuildingCodePropertiesNA c) => { return new YesNo(((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadsSelected); },
                 (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadsSelected = value.Value; }
              );
         categorySprinkler.AddAndUpdateProperty(ConsiderSprinklerSetting);

         var sprinklerLiveLoadSetting = displaySettings.RegisterPseudoProperty
              (
                 "SprinklerLiveLoad",
                 (BuildingCodePropertiesNA c) => 
                 {
                    // Combines the current value from LoadingOptions with elements 0 and 1 of the
                    // ASCE GetMinMaxSprinklerLiveLoad, passed as the second and third arguments.
                    // float.NaN is the fallback handed to MappingHelperGet for each part. The
                    // setter writes back only value.Value, and the bounds are read again on every
                    // get.
                    return new ConcentratedLoad(
                        BuildingCodeSettingsUtilsNA.MappingHelperGet(c, (BuildingCodePropertiesIBC d) => (float)d.LoadingOptions.ManLoadSelected, float.NaN),
                        BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (ASCEProperties d) => (float)d.GetMinMaxSprinklerLiveLoad[0], float.NaN),
                        BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (ASCEProperties d) => (float)d.GetMinMaxSprinklerLiveLoad[1], float.NaN));
                 },
                 (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadSelected = value.Value; }
              )
              .BrowsableIf(c => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadsSelected; });
         categorySprinkler.AddAndUpdateProperty(sprinklerLiveLoadSetting);

         var sprinklerDeadLoadSetting = displaySettings.RegisterPseudoProperty
              (
                 "SprinklerDeadLoad",
                 (BuildingCodePropertiesNA c) => 
                 {
                    // Same shape as the live load, but it reads ManLoadSelectedDead and the
                    // GetMinMaxSprinklerDeadLoad bounds. The setter stores only the value.
                    return new ConcentratedLoad(
                        BuildingCodeSettingsUtilsNA.MappingHelperGet(c, (BuildingCodePropertiesIBC d) => (float)d.LoadingOptions.ManLoadSelectedDead, float.NaN),
                        BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (ASCEProperties d) => (float)d.GetMinMaxSprinklerDeadLoad[0], float.NaN),
                        BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (ASCEProperties d) => (float)d.GetMinMaxSprinklerDeadLoad[1], float.NaN));
                 },
                 (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadSelectedDead = value.Value; }
              )
              .BrowsableIf(c => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadsSelected; });
         categorySprinkler.AddAndUpdateProperty(sprinklerDeadLoadSetting);

         // new load sprinkler mid panel and panel points settings
         Boolean okayToShow = false;
         // okayToShow is captured by the BrowsableIf predicates of this and the next property, so
         // both need it to be true as well as ManNodeSelected; neither predicate reads
         // ManLoadsSelected. ReadOnlyIf locks the option while it is on unless
         // ProfessionalLicense.IsExpertEngineeringUser is set, so a non-expert can switch it on
         // but not back off.
         var sprinklerLoadAppliedMidPanel = displaySettings.RegisterPseudoProperty
              (
                 "ManApplyAtMidPanel",
                 (BuildingCodePropertiesNA c) => { return new YesNo(((BuildingCodePropertiesIBC)c).LoadingOptions.ManMidPnlSelected); },
                 (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManMidPnlSelected = value.Value; }
              )
              .BrowsableIf(c => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.ManNodeSelected && okayToShow!= false; })
              .ReadOnlyIf(c => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.ManMidPnlSelected && !ProfessionalLicense.IsExpertEngineeringUser; });

         categorySprinkler.AddAndUpdateProperty(sprinklerLoadAppliedMidPanel);

         // Panel-point placement follows the same locking rule, keyed on its own flag
         // ManNodeSelected. The mid-panel property above is also shown only while ManNodeSelected
         // is true.
         var sprinklerLoadAppliedPanelPoints = displaySettings.RegisterPseudoProperty
              (
                 "ManApplyAtPanelPoints",
                 (BuildingCodePropertiesNA c) => { return new YesNo(((BuildingCodePropertiesIBC)c).LoadingOptions.ManNodeSelected); },
                 (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManNodeSelected = value.Value; }
              )
              .BrowsableIf(c => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.ManNodeSelected && okayToShow!= false; })
              .ReadOnlyIf(c => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.ManNodeSelected && !ProfessionalLicense.IsExpertEngineeringUser; } );
         categorySprinkler.AddAndUpdateProperty(sprinklerLoadAppliedPanelPoints);

         // The getter returns ManDOL unwrapped, so its type is whatever LoadingOptions exposes.
         // The visibility rule is attached before LoadGeneralUtils.SetDOLSettings applies its
         // shared settings to the property.
         var DOLSetting = displaySettings.RegisterPseudoProperty
                  (
                     "ManDOL",
                     (BuildingCodePropertiesNA c) => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.ManDOL; },
                     (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManDOL = value; }
                  );
         DOLSetting.BrowsableIf(c => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadsSelected; });
         LoadGeneralUtils.SetDOLSettings(DOLSetting);
         categorySprinkler.AddAndUpdateProperty(DOLSetting);

         // Shows AutomaticManLoadPlacement as a two-choice enum through
         // GetSprinklerLoadDistribution and SetSprinklerLoadDistribution. It is visible only at
         // truss level with sprinkler loads on. Choosing automatic can also switch on the chord
         // flags; see SetSprinklerLoadDistribution.
         var sprinklerLoadDistribution = displaySettings.RegisterPseudoProperty
              (
                 "sprinklerLoadDistribution",
                 (BuildingCodePropertiesNA c) => { return GetSprinklerLoadDistribution(c); },
                 SetSprinklerLoadDistribution
              ).BrowsableIf(c => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadsSelected && IsTrussLevel == true ; })
              .TypeConverter(typeof(EnumToDisplayTypeConverter<SprinklerLoadDistributionEnum>));
         categorySprinkler.AddAndUpdateProperty(sprinklerLoadDistribution);

         // Holds the manual load list. Its ReadOnlyIf is the opposite of the chord toggles' rule
         // below: the list is editable only while automatic placement is off, and the chord
         // toggles only while it is on. As a result, exactly one of the two groups can be edited
         // at any time.
         var manualpnlLodsSetting = displaySettings.RegisterPseudoProperty
                (
                   "manLoadDistributions",
                    (BuildingCodePropertiesNA c) => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadsList; },
                    (c, value) =>
                    {
                       ((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadsList = value;
                    }
                );
         manualpnlLodsSetting
                  .BrowsableIf(c => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadsSelected && IsTrussLevel == true ; })
                  .ReadOnlyIf(c => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.AutomaticManLoadPlacement; });

         // LoadGeneralUtils.SetManualManLoadListSettings is also applied to the CA list property,
         // at the same step of SetUpSprinklerCA.
         LoadGeneralUtils.SetManualManLoadListSettings(manualpnlLodsSetting);
         categorySprinkler.AddAndUpdateProperty(manualpnlLodsSetting);

         // Top chord target for automatic placement. It is read-only unless
         // AutomaticManLoadPlacement is true.
         var sprinklerLoadsOnTop = displaySettings.RegisterPseudoProperty
                 (
                   "ManApplyToTopChord",
                   (BuildingCodePropertiesNA c) => { return new YesNo(((BuildingCodePropertiesIBC)c).LoadingOptions.ManApplyToTopChdSelected); },
                   (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManApplyToTopChdSelected = value.Value; }
                 )
                 .BrowsableIf(c => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadsSelected; })
                 .ReadOnlyIf(c => { return !((BuildingCodePropertiesIBC)c).LoadingOptions.AutomaticManLoadPlacement; });
         categorySprinkler.AddAndUpdateProperty(sprinklerLoadsOnTop);

         // Bottom chord counterpart. SetSprinklerLoadDistribution sets this flag and the top flag
         // to true together when automatic placement is chosen while both are off.
         var sprinklerLoadsonBot = displaySettings.RegisterPseudoProperty
                         (
                          "ManApplyToBottomChord",
                            (BuildingCodePropertiesNA c) => { return new YesNo(((BuildingCodePropertiesIBC)c).LoadingOptions.ManApplyToBotChdSelected); },
                            (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManApplyToBotChdSelected = value.Value; }
                          )
                          .BrowsableIf(c => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadsSelected; })
                          .ReadOnlyIf(c => { return !((BuildingCodePropertiesIBC)c).LoadingOptions.AutomaticManLoadPlacement; });

         categorySprinkler.AddAndUpdateProperty(sprinklerLoadsonBot);

         // The stored bool ManOnlyDeadConcurrentLoads is shown as the ConcurrentLoad enum: true
         // reads as DeadOnly and false as DeadAndLive. SetConcurrentLoad writes back the same
         // mapping.
         var sprinklerLiveLoadForConcurrentWind = displaySettings.RegisterPseudoProperty
                 (
                    "ConcurrentLoads",
                    (BuildingCodePropertiesNA c) => { return GetConcurrentLoad(((BuildingCodePropertiesIBC)c).LoadingOptions.ManOnlyDeadConcurrentLoads); },
                    SetConcurrentLoad
                 ).BrowsableIf(c => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadsSelected; })
                 .TypeConverter(typeof(EnumToDisplayTypeConverter<ConcurrentLoad>));
         categorySprinkler.AddAndUpdateProperty(sprinklerLiveLoadForConcurrentWind);

         // Plain YesNo wrapper over ManUseOnlyBasicDeadLdsSelected, shown only while sprinkler
         // loads are on.
         var OnlyBasicDeadLoads = displaySettings.RegisterPseudoProperty
                ("UseOnlyBasicDeadLoads",
                  (BuildingCodePropertiesNA c) => { return new YesNo(((BuildingCodePropertiesIBC)c).LoadingOptions.ManUseOnlyBasicDeadLdsSelected); },
                  (c, value) => { ((BuildingCodePropertiesIBC)c).LoadingOptions.ManUseOnlyBasicDeadLdsSelected = value.Value; }
                )
                .BrowsableIf(c => { return ((BuildingCodePropertiesIBC)c).LoadingOptions.ManLoadsSelected; });
         categorySprinkler.AddAndUpdateProperty(OnlyBasicDeadLoads);

         #endregion
      }
      /// <summary>
      /// CA variant. Getters and setters go through
      /// BuildingCodeSettingsUtilsNA.MappingHelperGet/Set with LoadingStandardPropertiesNBCC as the
      /// target type. Each getter gives an explicit fallback: false, a zero ConcentratedLoad,
      /// ManualDistribution, an empty ManualManLoadList or ConcurrentLoadType.DeadOnly. The
      /// BrowsableIf and ReadOnlyIf predicates instead cast LoadingStandardProperties directly.
      /// This method registers no mid-panel, panel-point, DOL or basic-dead-load setting.
      /// </summary>
      public static void SetUpSprinklerCA(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings, DisplayCategory categorySprinkler, bool IsTrussLevel = false)
      {


         #region Sprinkler load settings

         // Here the ManLoadsSelected switch lives on the loading standard properties rather than
         // on LoadingOptions, and it is exposed as a plain bool rather than YesNo.
         var ConsiderSprinklerSetting = displaySettings.RegisterPseudoProperty
                           (
                              "ConsiderSprinkler",
                              (BuildingCodePropertiesNA c) => { return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.ManLoadsSelected, false); },
                              (c, value) => { BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d, bool v) => d.ManLoadsSelected = v, value); }
                           );
         categorySprinkler.AddAndUpdateProperty(ConsiderSprinklerSetting);

         var sprinklerLiveLoadSetting = displaySettings.RegisterPseudoProperty
              (
                 "SprinklerLiveLoad",
                 (BuildingCodePropertiesNA c) => {
                                                   // Builds the whole ConcentratedLoad inside the
                                                   // mapping lambda: the value comes from
                                                   // ManLoadSelected and the bounds from elements 0 and
                                                   // 1 of GetMinMaxSprinklerLiveLoad. new
                                                   // ConcentratedLoad(0, 0, 0) is the fallback given to
                                                   // MappingHelperGet, and the setter stores only
                                                   // v.Value.
                                                   return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new ConcentratedLoad(
                                                      (float)d.ManLoadSelected,
                                                      (float)d.GetMinMaxSprinklerLiveLoad[0],
                                                      (float)d.GetMinMaxSprinklerLiveLoad[1]), new ConcentratedLoad(0, 0,0));
                                                 },
                 (c, value) => { BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d,ConcentratedLoad v) => d.ManLoadSelected = v.Value, value); }
              )
              .BrowsableIf(c => { return ((LoadingStandardPropertiesNBCC)c.LoadingStandardProperties).ManLoadsSelected; });
         categorySprinkler.AddAndUpdateProperty(sprinklerLiveLoadSetting);

         var sprinklerDeadLoadSetting = displaySettings.RegisterPseudoProperty
              (
                 "SprinklerDeadLoad",
                 (BuildingCodePropertiesNA c) => {
                                                   // Dead-load counterpart using ManLoadSelectedDead
                                                   // and GetMinMaxSprinklerDeadLoad, with the same zero
                                                   // fallback and the same value-only write.
                                                   return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => new ConcentratedLoad(
                                                      (float)d.ManLoadSelectedDead,
                                                      (float)d.GetMinMaxSprinklerDeadLoad[0],
                                                      (float)d.GetMinMaxSprinklerDeadLoad[1]), new ConcentratedLoad(0, 0, 0));
                                                  },
                 (c, value) => { BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d, ConcentratedLoad v) => d.ManLoadSelectedDead = v.Value, value); }
              )
              .BrowsableIf(c => { return ((LoadingStandardPropertiesNBCC)c.LoadingStandardProperties).ManLoadsSelected; });
         categorySprinkler.AddAndUpdateProperty(sprinklerDeadLoadSetting);

         // Unlike the US version, this choice ignores IsTrussLevel and is visible whenever
         // sprinkler loads are on. Its setter, SetSprinklerLoadDistributionCA, changes only the
         // automatic flag.
         var sprinklerLoadDistribution = displaySettings.RegisterPseudoProperty
              (
                 "sprinklerLoadDistribution",
                 (BuildingCodePropertiesNA c) => { return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => GetSprinklerLoadDistributionCA(d), SprinklerLoadDistributionEnum.ManualDistribution); },
                 (c, value) => { BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d, SprinklerLoadDistributionEnum v) => SetSprinklerLoadDistributionCA(d, v), value);  }
              ).BrowsableIf(c => { return ((LoadingStandardPropertiesNBCC)c.LoadingStandardProperties).ManLoadsSelected; });
         categorySprinkler.AddAndUpdateProperty(sprinklerLoadDistribution);

         // Visible only at truss level and read-only while AutomaticManLoadPlacement is true.
         // MappingHelperGet is given a new empty ManualManLoadList as the fallback.
         var manDistrubutionListSetting = displaySettings.RegisterPseudoProperty
                (
                   "manLoadDistributions",
                    (BuildingCodePropertiesNA c) => { return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.ManLoadsList, new ManualManLoadList()); },
                    (c, value) =>
                    {
                       BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d, ManualManLoadList v) => d.ManLoadsList = v, value);
                    }
                );
         manDistrubutionListSetting
                  .BrowsableIf(c => { return ((LoadingStandardPropertiesNBCC)c.LoadingStandardProperties).ManLoadsSelected && IsTrussLevel == true; })
                  .ReadOnlyIf(c => { return ((LoadingStandardPropertiesNBCC)c.LoadingStandardProperties).AutomaticManLoadPlacement; });

         LoadGeneralUtils.SetManualManLoadListSettings(manDistrubutionListSetting);
         categorySprinkler.AddAndUpdateProperty(manDistrubutionListSetting);

         // Registered as AutoDistrubuteAlongTC but stored in ManApplyToTopChdSelected, like the US
         // ManApplyToTopChord. It is editable only while automatic placement is on.
         var autoLoadDistriubitionOnTop = displaySettings.RegisterPseudoProperty
                 (
                   "AutoDistrubuteAlongTC",
                   (BuildingCodePropertiesNA c) => { return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.ManApplyToTopChdSelected, false); },
                   (c, value) => { BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d, bool v) => d.ManApplyToTopChdSelected = v, value); }
                 )
                 .BrowsableIf(c => { return ((LoadingStandardPropertiesNBCC)c.LoadingStandardProperties).ManLoadsSelected; })
                 .ReadOnlyIf(c => { return !((LoadingStandardPropertiesNBCC)c.LoadingStandardProperties).AutomaticManLoadPlacement; } );

         categorySprinkler.AddAndUpdateProperty(autoLoadDistriubitionOnTop);

         // Bottom chord counterpart. SetSprinklerLoadDistributionCA never switches a chord flag
         // on, so on this path automatic placement can be chosen with both chord flags off.
         var autoLoadDistriubitionOnBot = displaySettings.RegisterPseudoProperty
                         (
                          "AutoDistrubuteAlongBC",
                            (BuildingCodePropertiesNA c) => { return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.ManApplyToBotChdSelected, false); },
                            (c, value) => { BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d, bool v) => d.ManApplyToBotChdSelected = v, value); }
                          )
                          .BrowsableIf(c => { return ((LoadingStandardPropertiesNBCC)c.LoadingStandardProperties).ManLoadsSelected; })
                          .ReadOnlyIf(c => { return !((LoadingStandardPropertiesNBCC)c.LoadingStandardProperties).AutomaticManLoadPlacement; });

         categorySprinkler.AddAndUpdateProperty(autoLoadDistriubitionOnBot);

         // Stores ConcurrentLoadType directly, with no bool translation, and uses
         // ConcurrentLoadType.DeadOnly as the fallback.
         var concurrentLoads = displaySettings.RegisterPseudoProperty
                 (
                  "ConcurrentSprinklerLoads",
                  (BuildingCodePropertiesNA c) => { return BuildingCodeSettingsUtilsNA.MappingHelperGet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.ManConcurrentLoads, ConcurrentLoadType.DeadOnly); },
                  (c, value) => { BuildingCodeSettingsUtilsNA.MappingHelperSet(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d, ConcurrentLoadType v) => d.ManConcurrentLoads = v, value);  }

                 ).BrowsableIf(c => { return ((LoadingStandardPropertiesNBCC)c.LoadingStandardProperties).ManLoadsSelected; })
                  .TypeConverter(typeof(EnumToDisplayTypeConverter<ConcurrentLoadType>));
         categorySprinkler.AddAndUpdateProperty(concurrentLoads);

         #endregion
      }
      /// <summary>
      /// Maps the stored flag to the UI choice: true gives DeadOnly and false gives DeadAndLive.
      /// </summary>
      private static ConcurrentLoad GetConcurrentLoad(Boolean deadOnly)
      {
         if (deadOnly)
            return ConcurrentLoad.DeadOnly;
         return ConcurrentLoad.DeadAndLive;

      }
      /// <summary>
      /// Inverse of GetConcurrentLoad: a value equal to DeadOnly stores true, and every other value
      /// stores false.
      /// </summary>
      private static void SetConcurrentLoad(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesNA bcs, ConcurrentLoad value)
      {
         ((BuildingCodePropertiesIBC)bcs).LoadingOptions.ManOnlyDeadConcurrentLoads = (value == ConcurrentLoad.DeadOnly);
      }
      /// <summary>
      /// Casts to BuildingCodePropertiesIBC and reads AutomaticManLoadPlacement: true gives
      /// AutomaticDistribution and false gives ManualDistribution.
      /// </summary>
      private static SprinklerLoadDistributionEnum GetSprinklerLoadDistribution(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesNA bcs)
      {
         if (((BuildingCodePropertiesIBC)bcs).LoadingOptions.AutomaticManLoadPlacement)
         {
            return SprinklerLoadDistributionEnum.AutomaticDistribution;
         }
         return SprinklerLoadDistributionEnum.ManualDistribution;
      }
      /// <summary>
      /// Writes the distribution choice back. Automatic sets AutomaticManLoadPlacement, makes sure
      /// at least one chord flag is on and switches on TrussLevelInputChecking. Any other value
      /// only clears AutomaticManLoadPlacement and leaves the chord flags and
      /// TrussLevelInputChecking as they were.
      /// </summary>
      private static void SetSprinklerLoadDistribution(BuildingCodePropertiesNA bcs, SprinklerLoadDistributionEnum value)
      {
         switch (value)
         {
            case SprinklerLoadDistributionEnum.AutomaticDistribution:
               {
                  ((BuildingCodePropertiesIBC)bcs).LoadingOptions.AutomaticManLoadPlacement = true;

                  // Both chord flags are set to true only when both are false; if either is
                  // already true, neither is touched. Example: top false and bottom false become
                  // true and true, while top true and bottom false stay as they are.
                  if (!((BuildingCodePropertiesIBC)bcs).LoadingOptions.ManApplyToTopChdSelected && !((BuildingCodePropertiesIBC)bcs).LoadingOptions.ManApplyToBotChdSelected)
                  {
                     ((BuildingCodePropertiesIBC)bcs).LoadingOptions.ManApplyToBotChdSelected = true;
                     ((BuildingCodePropertiesIBC)bcs).LoadingOptions.ManApplyToTopChdSelected = true;
                  }

                  ((BuildingCodePropertiesIBC)bcs).LoadingOptions.TrussLevelInputChecking = true;
                  break;
               }
            // Covers ManualDistribution and any other enum value.
            default:
               {
                  ((BuildingCodePropertiesIBC)bcs).LoadingOptions.AutomaticManLoadPlacement = false;
                  break;
               }
         }
      }
      /// <summary>
      /// Same mapping as GetSprinklerLoadDistribution, but it reads AutomaticManLoadPlacement from
      /// the NBCC properties directly without a cast.
      /// </summary>
      private static SprinklerLoadDistributionEnum GetSprinklerLoadDistributionCA(LoadingStandardPropertiesNBCC bcs)
      {
         if (bcs.AutomaticManLoadPlacement)
         {
            return SprinklerLoadDistributionEnum.AutomaticDistribution;
         }
         return SprinklerLoadDistributionEnum.ManualDistribution;
      }
      /// <summary>
      /// Sets only AutomaticManLoadPlacement. Unlike the US setter, it leaves the chord flags and
      /// any input-checking flag unchanged.
      /// </summary>
      private static void SetSprinklerLoadDistributionCA(LoadingStandardPropertiesNBCC bcs, SprinklerLoadDistributionEnum value)
      {
         switch (value)
         {
            case SprinklerLoadDistributionEnum.AutomaticDistribution:
               {
                  bcs.AutomaticManLoadPlacement = true;
                  break;
               }
            default:
               {
                  bcs.AutomaticManLoadPlacement = false;
                  break;
               }
         }
      }
      /// <summary>
      /// Scans every piece whose EntityMemberType is Chord and returns the smallest and largest X
      /// among their polygon points. Example: chord points at X 0, 120 and 240 give minX 0 and maxX
      /// 240.
      /// </summary>
      public static void CalcTCSpanMinAndMax(LormeNix.TrussBase.ITruss truss, out float minX, out float maxX)
      {
         // Both values start at the opposite extreme so that the first point replaces each of
         // them. With no chord members, or chords without points, minX stays float.MaxValue and
         // maxX stays float.MinValue, so the caller sees minX greater than maxX.
         maxX = float.MinValue;
         minX = float.MaxValue;

         foreach (var member in truss.Pieces.Members.AllPieces())
         {
            if (member.EntityMemberType == EntityTypeMember.Chord)
            {
               foreach (var point in (List<Point2D>)member.Polygon)
               {
                  // Two separate ifs rather than else-if, so one point can set both bounds, as the
                  // first point always does.
                  if (point.X > maxX)
                     maxX = point.X;
                  if (point.X < minX)
                     minX = point.X;
               }
            }
         }
      }
   }
}
