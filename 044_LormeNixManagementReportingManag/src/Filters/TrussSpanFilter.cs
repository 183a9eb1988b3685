/*
 * Filters component items by span. Prepare loads the component attributes for the items to be
 * filtered. IsValid finds the row whose ItemId matches the item's context value, subtracts both
 * stubs from BaseSpan, and accepts the item only when the result is strictly greater than the
 * configured number. EditConfiguration opens the dialog in span mode and, on OK, stores the Span
 * text exactly as held by the view model.
 */
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters.ConfigurationUI;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using LormeNix.Management.Reporting.Entities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters
{
  public class TrussSpanFilter : DataFilter
  {
    private List<ComponentAttributesData> _componentAttributes;
    
    #region constructors
    public TrussSpanFilter() : base(new Guid("A28ED480-1C36-438F-A972-25B496A510F7"), ResourceHelper.GetResourceString("FilterName_TrussSpan"), DataContextType.ComponentType, DataFilterRelationship.All, true)
    {
    }
    #endregion constructors

    #region overrides
    public override bool IsValid(DataContextPart item, string configuredValue)
    {
      if (item.ContextType == SupportedContextType )
      {
        double SpanValue = 0;
        // _componentAttributes is set only by Prepare, which must run before IsValid; an item with
        // no matching row is rejected.
        ComponentAttributesData componentInfo = _componentAttributes.FirstOrDefault(i => i.ItemId.ToString() == item.ContextValue);
        if (componentInfo == null)
        {
            return false;
        }
        // Example: BaseSpan 30, LeftStub 1.5 and RightStub 2 give 26.5, which passes for a
        // configured 25 but not for 26.5.
        double span = componentInfo.BaseSpan - (componentInfo.LeftStub + componentInfo.RightStub);
        // Text that does not parse as a double, including null or empty text, rejects every item;
        // parsing follows the current culture.
        if (double.TryParse(configuredValue, out SpanValue) && span > SpanValue)
        {
            return true;
        }
      }
      return false;
    }
    public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
    {
        var selectFilterConfiguration = new SelectFilterConfiguration();
        var selectFilterConfigurationViewModel = new SelectFilterConfiguartionViewModel(selectFilterConfiguration, FilterType.TrussSpan, currentConfiguration);
        selectFilterConfiguration.DataContext = selectFilterConfigurationViewModel;
        selectFilterConfiguration.Owner = ownerWindow;
        if (selectFilterConfiguration.ShowDialog() == true)
        {
            // Span replaces the previous configuration even when it is null or empty, unlike the
            // checklist filters, which keep the old value.
            currentConfiguration = selectFilterConfigurationViewModel.Span;
        }
        return currentConfiguration;
    }
    public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeFiltered, string configurationData)
    {
        _componentAttributes = DataProviderManagerBC.Instance.GetComponentAttributesByItemId(itemsToBeFiltered);
    }
    #endregion
  }
}
