/*
 * Filters component items by product category, where the configured value is one of the category
 * names from GetValues. IsValid chooses a data source by which category resource string the value
 * matches, ignoring case. Roof, floor and wall ask the data provider for the component's product
 * type. Individual, manufactured, composite, manufactured-composite and manual read Product from
 * the first row of the sort-and-filter item data. Service reads the first row of the service
 * reporting data set. An item passes only when the fetched product equals the configured value,
 * again ignoring case. The data provider can be injected; the parameterless constructor uses the
 * shared instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Management.Reporting.Entities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters
{
  public class ItemProductFilter : FilterSelectorDataFilter
  {
    private readonly IDataProviderManagerBC _dataProviderManagerBC;

    public ItemProductFilter() : this(DataProviderManagerBC.Instance)
    {
    }

    public ItemProductFilter(IDataProviderManagerBC dataProviderManagerBC) : base(new Guid("CF269268-D746-4060-A316-DD00981BAB86"), ResourceHelper.GetResourceString("FilterName_ItemProductType"), DataContextType.ComponentType, DataFilterRelationship.All, true)
    {
      // Stored without a null check and used only inside IsValid.
      _dataProviderManagerBC = dataProviderManagerBC;
    }

    public override bool IsValid(DataContextPart item, string configuredValue)
    {
      bool isValid = false;
      if (item.ContextType == SupportedContextType)
      {
        // The provider calls take a list, so the single item is wrapped in a one-element list.
        List<DataContextPart> items = new List<DataContextPart>() { item };
        string Product = null;
        // Every comparison ignores case, so a stored value with different casing still selects the
        // same branch.
        if (string.Compare(ResourceHelper.GetResourceString("ItemProductCategory_Roof"), configuredValue, StringComparison.OrdinalIgnoreCase) == 0 ||
          string.Compare(ResourceHelper.GetResourceString("ItemProductCategory_Floor"), configuredValue, StringComparison.OrdinalIgnoreCase) == 0 ||
          string.Compare(ResourceHelper.GetResourceString("ItemProductCategory_Wall"), configuredValue, StringComparison.OrdinalIgnoreCase) == 0)
        {
          Product = _dataProviderManagerBC.GetComponentProductTypeByItemId(item);
        }
        else if (string.Compare(ResourceHelper.GetResourceString("ItemProductCategory_Individual"), configuredValue, StringComparison.OrdinalIgnoreCase) == 0 ||
                  string.Compare(ResourceHelper.GetResourceString("ItemProductCategory_Manufactured"), configuredValue, StringComparison.OrdinalIgnoreCase) == 0 ||
                  string.Compare(ResourceHelper.GetResourceString("ItemProductCategory_Composite"), configuredValue, StringComparison.OrdinalIgnoreCase) == 0 ||
                  string.Compare(ResourceHelper.GetResourceString("ItemProductCategory_ManufacturedComposite"), configuredValue, StringComparison.OrdinalIgnoreCase) == 0 ||
                  string.Compare(ResourceHelper.GetResourceString("ItemProductCategory_Manual"), configuredValue, StringComparison.OrdinalIgnoreCase) == 0)
        {
          // Only the first returned row counts; a null or empty result leaves Product null, and
          // the item fails.
          IList<ItemInfo> listOfItems = _dataProviderManagerBC.GetItemDataForSortAndFilter(items);
          if (listOfItems != null && listOfItems.Any())
          {
            Product = listOfItems[0].Product;
          }
        }
        else if (string.Compare(ResourceHelper.GetResourceString("ItemProductCategory_Service"), configuredValue, StringComparison.OrdinalIgnoreCase) == 0)
        {
          // The as cast yields null when the data set is not an IList<ServiceItemData>, which also
          // leaves Product null.
          IList<ServiceItemData> listOfItems = _dataProviderManagerBC.GetReportingDataSet(ReportingDataSetsEnum.Service, items) as IList<ServiceItemData>;
          if (listOfItems != null && listOfItems.Any())
          {
            Product = listOfItems[0].Product;
          }
        }
        // An unrecognized configured value reaches here with Product still null and fails without
        // fetching any data.
        if (Product != null && string.Compare(Product, configuredValue, StringComparison.OrdinalIgnoreCase) == 0)
        {
          isValid = true;
        }
      }
      return isValid;
    }

    protected override string Header
    {
      get { return ResourceHelper.GetResourceString("FilterHeader_Item"); }
    }

    /// <summary>
    /// Each value listed here has a matching branch in IsValid.
    /// </summary>
    protected override IEnumerable<string> GetValues()
    {
      return new List<string> { ResourceHelper.GetResourceString("ItemProductCategory_Roof"),
                                        ResourceHelper.GetResourceString("ItemProductCategory_Floor"),
                                        ResourceHelper.GetResourceString("ItemProductCategory_Wall"),
                                        ResourceHelper.GetResourceString("ItemProductCategory_Individual"),
                                        ResourceHelper.GetResourceString("ItemProductCategory_Manufactured"),
                                        ResourceHelper.GetResourceString("ItemProductCategory_Composite"),
                                        ResourceHelper.GetResourceString("ItemProductCategory_ManufacturedComposite"),
                                        ResourceHelper.GetResourceString("ItemProductCategory_Manual"),
                                        ResourceHelper.GetResourceString("ItemProductCategory_Service") };
    }
  }
}
