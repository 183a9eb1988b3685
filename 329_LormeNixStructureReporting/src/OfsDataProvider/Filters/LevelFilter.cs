/*
 * Single-choice report filter for the Level context with two options: all levels, or only the
 * current level. Each item is judged by matching the configured value against the localized option
 * texts. Any other text rejects every item.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Filters
{
    public class LevelFilter : BaseSingleSelectionFilter
    {
        /// <summary>
        /// The fixed Guid identifies this filter. The localized title and DataContextType.Level go
        /// to the base filter.
        /// </summary>
        public LevelFilter()
            : base(new Guid("5557B785-88F8-4912-BF27-A7C268BE0F8C"), ReportStrings.Text(ReportStrings.ID.ReportIntegration_LevelFilter_Title), DataContextType.Level)
        {
        }

        private List<ViewableObject> selectableItems;
        protected override List<ViewableObject> SelectableItems
        {
            get
            {
                // The list is rebuilt when it is null or empty. Both options carry Guid.Empty and
                // a null object, so only their display text tells them apart.
                if (this.selectableItems == null || this.selectableItems.Count == 0)
                {
                    ViewableObject allObject = new ViewableObject(ReportStrings.Text(ReportStrings.ID.ReportIntegration_LevelFilter_All), Guid.Empty, null);
                    ViewableObject currentOnlyObject = new ViewableObject(ReportStrings.Text(ReportStrings.ID.ReportIntegration_LevelFilter_CurrentLevelOnly), Guid.Empty, null);

                    selectableItems = new List<ViewableObject>();
                    selectableItems.Add(allObject);
                    selectableItems.Add(currentOnlyObject);
                }
                return selectableItems;
            }
        }

        protected override string ConfigurationName
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.ReportIntegration_LevelFilter_Title);
            }
        }

        protected override bool ValidItem(object applicationData, string configuredValue)
        {
            // Matching compares against the current localized text. A value saved under another
            // language matches neither option and falls through to false.
            if (configuredValue.CompareTo(ReportStrings.Text(ReportStrings.ID.ReportIntegration_LevelFilter_All)) == 0)
            {
                return true;
            }
            if (configuredValue.CompareTo(ReportStrings.Text(ReportStrings.ID.ReportIntegration_LevelFilter_CurrentLevelOnly)) == 0)
            {
                // Assumes the data is an BribeLio whenever "current level only" is configured; any
                // other type gives null here and the next line throws.
                Daldaren.ServiceInterfaces.BribeLio level = applicationData as Daldaren.ServiceInterfaces.BribeLio;
                // The item passes only when its job's current level is this same level.
                return level.ContainingJob.CurrentLevel == level;
            }
            return false;
        }
    }
}
