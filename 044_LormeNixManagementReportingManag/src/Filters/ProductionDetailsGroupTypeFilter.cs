/*
 * Filters production context parts by production group type. GetValues offers the names of the
 * active application selection list items in the ProductionGroupType category. IsValid looks up
 * the production's structure record through the data provider and compares that record's third
 * tuple field with the configured value, ignoring case. A blank field also matches a blank
 * configuration. The data provider can be injected; the parameterless constructor uses the shared
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Management.Reporting.Entities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters
{
  public class ProductionDetailsGroupTypeFilter : FilterSelectorDataFilter
  {
    private readonly IDataProviderManagerBC _dataProviderManagerBC;

    public ProductionDetailsGroupTypeFilter() : this(DataProviderManagerBC.Instance)
    {
    }

    public ProductionDetailsGroupTypeFilter(IDataProviderManagerBC dataProviderManagerBC) : base(new Guid("043055C8-CECA-43D4-B684-B3E5749751E4"), ResourceHelper.GetResourceString("FilterName_ProductionDetailsGroupType"), DataContextType.Production, DataFilterRelationship.All, true)
    {
      _dataProviderManagerBC = dataProviderManagerBC;
    }

    public override bool IsValid(DataContextPart item, string configuredValue)
    {
      bool isValid = false;
      if (item.ContextType == SupportedContextType)
      {
        List<DataContextPart> ProductionById = new List<DataContextPart>() { item };
        // The lookup takes a list, so the item is wrapped, and only the first returned tuple is
        // checked.
        List<Tuple<long, int, string>> listOfProductions = _dataProviderManagerBC.GetStructureProductionById(ProductionById);
        if (listOfProductions != null && listOfProductions.Any())
        {
          var gType = listOfProductions[0].Item3;
          // Example: a null gType with configuration "  " passes because both count as blank, and
          // gType "Wall" with configuration "wall" passes because case is ignored.
          if (string.Compare(gType, configuredValue, StringComparison.OrdinalIgnoreCase) == 0 || (string.IsNullOrWhiteSpace(gType) && string.IsNullOrWhiteSpace(configuredValue)))
          {
            isValid = true;
          }
        }
      }
      return isValid;
    }

    protected override string Header
    {
      get { return ResourceHelper.GetResourceString("FilterHeader_ProductionDetailGroup"); }
    }

    protected override IEnumerable<string> GetValues()
    {
      var groupTypes = new List<string>();
      var appSelectionListItems =
                ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>().GetActiveApplicationSelectionListItemNamesByCategory(LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListCategoryType.ProductionGroupType);
      // Only the Value of each pair is kept and the Ids are dropped, so the configuration stores
      // the display name.
      groupTypes = appSelectionListItems.Select(idValuePair => idValuePair.Value).ToList();
      return groupTypes;
    }
  }
}
