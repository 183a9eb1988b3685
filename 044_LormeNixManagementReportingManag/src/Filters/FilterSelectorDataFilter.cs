/*
 * Base for filters whose configuration is a single value picked from a list. A derived type
 * supplies Header and GetValues, and EditConfiguration shows FilterSelectorView bound to a view
 * model built from them. The value chosen there becomes the configuration; otherwise the current
 * configuration is returned unchanged.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using System;
using System.Windows;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters.ConfigurationUI.FilterSelector;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters
{
    public abstract class FilterSelectorDataFilter : DataFilter
    {
        protected abstract string Header { get; }
        protected FilterSelectorDataFilter(Guid id, string name, DataContextType supportedContextType, DataFilterRelationship resultRelationship, bool isConfigurable)
            : base(id, name, supportedContextType, resultRelationship, isConfigurable)
        {
        }

        public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
        {
            var vm = new FilterSelectorViewModel(Header, currentConfiguration, GetValues());

            var dialog = new FilterSelectorView() { DataContext = vm, Owner = ownerWindow };
            var result = dialog.ShowDialog();
            // Both false and null (window closed) keep the current configuration.
            if (result == true)
            {
                currentConfiguration = vm.SelectedValue;
            }

            return currentConfiguration;
        }

        /// <summary>
        /// Called each time the dialog opens, so the list reflects the values at that moment.
        /// </summary>
        protected abstract IEnumerable<string> GetValues();
    }
}
