/*
 * Builds one report row per floor system listed in the floor performance settings, grouped by
 * level. The constructor walks the picker's nodes in order and selects each one on the settings
 * object. It then reads that node's modelled and selected materials, ratings and prices into a
 * row, with cost and percent differences formatted by RecommendationDialog for framing, decking
 * and totals. All the work happens at construction, and LevelList only hands back the finished
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace FloorSystems.FEMFloorSystems
{
    public class FloorPerformanceReportProperties
    {
        /// <summary>
        /// Filled once in the constructor with one entry per picker node, in picker order, and not
        /// changed afterwards.
        /// </summary>
        private List<Daldaren.Shared.FloorPerformanceReportPropertiesData> _levelList;

        public FloorPerformanceReportProperties(IEngineeringProcessManager mgr)
        {
            // The cast throws InvalidCastException if the manager supplies any other settings
            // type.
            DisplayFloorPerformanceProperties floor610Cfg = (DisplayFloorPerformanceProperties)mgr.FloorPerformanceReportingProperties;

            StringPicker levelFloorSystems = floor610Cfg.FloorSystems;

            // Levels that already have a row, so that only the first row of each level carries its
            // name.
            HashSet<string> levelSet = new HashSet<string>();

            _levelList = new List<Daldaren.Shared.FloorPerformanceReportPropertiesData>();

            foreach (StringPickerNode node in levelFloorSystems.Contents)
            {
                Daldaren.Shared.FloorPerformanceReportPropertiesData report = new Daldaren.Shared.FloorPerformanceReportPropertiesData();

                string name = node.ToString();
                char[] seperator = { '\\' };

                //selects same selection
                floor610Cfg.SelectFloorSystem(name);

                // Node text is a level and a floor system joined by a backslash: "Level 1\Joists"
                // gives "Level 1" and "Joists". Empty pieces from doubled or leading backslashes
                // are dropped. Text with fewer than two pieces throws IndexOutOfRangeException
                // below, and pieces past the second are ignored.
                string[] nameComponents = name.Split(seperator, StringSplitOptions.RemoveEmptyEntries);

                string levelName = nameComponents[0];
                string floorSystems = nameComponents[1];

                // This is a case-sensitive ordinal match. For nodes "L1\A", "L1\B" and "L2\C",
                // only the A and C rows get a LevelName, and the B row keeps its default, so each
                // level is named once.
                bool levelSetexists = levelSet.Any((level) => { return level.Equals(levelName); });
                if (!levelSetexists)
                {
                    report.LevelName = levelName;
                    levelSet.Add(levelName);
                }

                // These values are read after SelectFloorSystem, so they come from the node just
                // selected.
                string diff = RecommendationDialog.GetPriceDiff(floor610Cfg.SelectedFramingPrice,
                    floor610Cfg.ModelledFramingPrice);
                string ratio = RecommendationDialog.GetPriceRatio(floor610Cfg.SelectedFramingPrice,
                    floor610Cfg.ModelledFramingPrice,
                    floor610Cfg.ModelledMaterial == floor610Cfg.SelectedMaterial);

                report.FloorSystems = floorSystems;
                report.ModeledMaterials = floor610Cfg.ModelledMaterial;
                report.ModeledMaterialRating = floor610Cfg.ModelledMaterialRating;

                // The selected fields keep their defaults when the selection matches the model, so
                // only changed materials fill them.
                if (floor610Cfg.SelectedMaterial != floor610Cfg.ModelledMaterial)
                {
                    report.SelectedMaterial = floor610Cfg.SelectedMaterial;
                    report.SelectedMaterialRating = floor610Cfg.SelectedMaterialRating;
                }

                report.CostChange = diff;
                report.PercentChange = ratio;

                diff = RecommendationDialog.GetPriceDiff(floor610Cfg.SelectedDeckingPrice,
                  floor610Cfg.ModelledDeckingPrice);
                ratio = RecommendationDialog.GetPriceRatio(floor610Cfg.SelectedDeckingPrice,
                    floor610Cfg.ModelledDeckingPrice,
                    floor610Cfg.ModelledDeckingMaterial == floor610Cfg.SelectedDeckMaterial);

                report.ModeledMaterialsDecking = floor610Cfg.ModelledDeckingMaterial;
                report.ModeledMaterialRatingDecking = floor610Cfg.ModelledDeckingRating;

                if (floor610Cfg.SelectedDeckMaterial != floor610Cfg.ModelledDeckingMaterial)
                {
                    report.SelectedMaterialsDecking = floor610Cfg.SelectedDeckMaterial;
                    report.SelectedMaterialRatingDecking = floor610Cfg.SelectedDeckMaterialRating;
                }

                report.CostChangeDecking = diff;
                report.PercentChangeDecking = ratio;

                string totalDiff = RecommendationDialog.GetPriceDiff(floor610Cfg.SelectedMaterialsTotalPrice,
                    floor610Cfg.ModelledTotalPrice);
                // Unlike the framing and decking ratios, the total ratio always passes true as the
                // same-material flag.
                string totalRatio = RecommendationDialog.GetPriceRatio(floor610Cfg.SelectedMaterialsTotalPrice,
                    floor610Cfg.ModelledTotalPrice,
                    true);

                report.TotalCostChange = totalDiff;
                report.TotalPercentageChange = totalRatio;

                _levelList.Add(report);
            }
        }

        /// <summary>
        /// Returns the stored list itself, so a caller that changes it changes this object's rows.
        /// </summary>
        public List<FloorPerformanceReportPropertiesData> LevelList { get { return _levelList; } }

    }
}
