/*
 * Keeps component parts whose entity type equals the configured text, ignoring case. Prepare loads
 * attribute rows for the batch of parts being filtered, and IsValid then looks up each part by
 * item id in those rows. EditConfiguration collects the entity type through a plain input box, so
 * any text can be stored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.VisualBasic;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Windows;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Administration.BusinessManagers;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters
{
    public class ComponentItemEntityTypeFilter : DataFilter
    {
        /// <summary>
        /// Attribute rows for the current batch, fetched in Prepare. IsValid finds a part's row by
        /// comparing ItemId.ToString() with the part's ContextValue, so the two text forms must
        /// match exactly.
        /// </summary>
        private List<ComponentAttributesData> _componentAttributes;
        public ComponentItemEntityTypeFilter()
            : base(new System.Guid("{911510AD-CF77-4A70-96F1-CB8EC231950E}"),
            ResourceHelper.GetResourceString("FilterName_ComponentItemEntityType"), DataContextType.Component, DataFilterRelationship.Or, true)
        {
        }
	    /// <summary>
	    /// Prepare must run first to load _componentAttributes; a part with no attribute row is
	    /// not kept.
	    /// </summary>
	    public override bool IsValid(DataContextPart item, string configuredValue)
	    {
            // A part of another context type fails before the list is read. When several rows
            // share an id, the first row's EntityType decides. Example: a row with "truss" passes
            // for the configured value "Truss", because the comparison is OrdinalIgnoreCase.
            if (item.ContextType == base.SupportedContextType && _componentAttributes.Any(i => i.ItemId.ToString() == item.ContextValue) && string.Compare(_componentAttributes.FirstOrDefault(i => i.ItemId.ToString() == item.ContextValue).EntityType, configuredValue, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }
            return false;
	    }
	    /// <summary>
	    /// The dialog is pre-filled with "Truss" when nothing has been configured yet.
	    /// </summary>
	    public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
	    {
            // Cancelling the input box returns an empty string, in which case the existing
            // configuration is kept.
            string newConfiguration = Interaction.InputBox("Please enter an Entity Type.", "Component Item Entity Type Filter Configuration", string.IsNullOrEmpty(currentConfiguration) ? "Truss" : currentConfiguration);
            if (string.IsNullOrEmpty(newConfiguration))
            {
                return currentConfiguration;
            }
            currentConfiguration = newConfiguration;
            return currentConfiguration;
	    }

        /// <summary>
        /// configurationData is not used here; only the attributes of itemsToBeFiltered are loaded.
        /// </summary>
        public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeFiltered, string configurationData)
        {
            _componentAttributes = DataProviderManagerBC.Instance.GetComponentAttributesByItemId(itemsToBeFiltered);
        }
    }
}
