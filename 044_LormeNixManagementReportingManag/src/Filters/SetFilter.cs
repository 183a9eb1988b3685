/*
 * Filters set context parts by set type. Prepare loads the set reporting data for the items to be
 * filtered. IsValid extracts the item's Id through ContextHelper and accepts the item when a set
 * row with that Id has a Type listed in the comma-joined configuration. EditConfiguration fills
 * the checklist dialog with the active set type names and seeds it from the current configuration.
 * On OK it stores the checked names joined by commas. When Prepare has not run, or the data set is
 * not an IList<SetData>, _listOfSets is null and every item is rejected.
 */
using LormeNix.Management.Reporting.Entities;
using LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters.ConfigurationUI;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Filters
{
  public class SetFilter : DataFilter
  {
    #region Private members

    /// <summary>
    /// Null until Prepare runs, and still null afterwards if the as cast fails.
    /// </summary>
    private IList<SetData> _listOfSets;

    #endregion
    /// <summary>
    /// Constructs a DataFilter that filters Set against type.
    /// </summary>
    public SetFilter() : base(new Guid("221D425F-79B0-49F9-BA46-FEDA5691C67B"), ResourceHelper.GetResourceString("FilterName_SetType"), DataContextType.Set, DataFilterRelationship.All, true)
    {
    }
    #region Overrides Methods
    public override bool IsValid(DataContextPart item, string configuredValue)
    {

      IEnumerable<string> SetIds = null;
      // The Id is extracted before the context type is checked, so this runs for every item passed
      // in.
      ContextHelper.GetContextIdsInfo(new DataContextPart[] { item }, item.ContextType, out SetIds);
      if (item.ContextType == SupportedContextType && _listOfSets != null && _listOfSets.Any())
      {
        for (int i = 0; i < _listOfSets.Count; i++)
        {
          // SingleOrDefault throws if more than one Id comes back for the item, and returns null
          // when there is none, which matches no row.
          if (SetIds.SingleOrDefault() == _listOfSets[i].Id.ToString())
          {
            var type = _listOfSets[i].Type;
            // Exact match against each entry of the comma-joined configuration.
            if (configuredValue.Split(',').Contains(type))
            {
              // Returns at the first match, so later rows with the same Id are not examined.
              return true;
            }
          }
        }
      }
      return false;
    }

    public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
    {
      var selectFilterConfiguration = new SelectFilterConfiguration();
      var selectFilterConfigurationViewModel = new SelectFilterConfiguartionViewModel(selectFilterConfiguration,
                                                                                      GetSetTypes(), FilterType.Set, currentConfiguration, ResourceHelper.GetResourceString("FilterWindowTitle_SetTypes"), ResourceHelper.GetResourceString("FilterHeader_SetTypes"));
      selectFilterConfiguration.DataContext = selectFilterConfigurationViewModel;
      selectFilterConfiguration.Owner = ownerWindow;
      if (selectFilterConfiguration.ShowDialog() == true)
      {
        List<string> selectedItems = new List<string>();
        foreach (var i in selectFilterConfigurationViewModel.FiltersValuesList)
        {
          if (i.IsSelected == true)
          {
            selectedItems.Add(i.Name);
          }
        }
        // With nothing checked, the previous configuration is returned unchanged.
        if (selectedItems != null && selectedItems.Count > 0)
        {
          currentConfiguration = string.Join(",", selectedItems.ToArray());
        }
      }
      return currentConfiguration;
    }
    public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeFiltered, string configurationData)
    {
      // Only the sets for itemsToBeFiltered are loaded, so IsValid can accept only items from that
      // collection.
      _listOfSets = DataProviderManagerBC.Instance.GetReportingDataSet(ReportingDataSetsEnum.Set, itemsToBeFiltered) as IList<SetData>;
    }

    #region Private methods 
    private static List<FilterItem> GetSetTypes()
    {
      List<FilterItem> setTypes = new List<FilterItem>();
      // Unlike the skill list, no duplicates are removed: each active entry becomes one unchecked
      // item.
      foreach (var ids in
          new Collection<IdValuePair>(ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>().GetActiveApplicationSelectionListItemNamesByCategory(ApplicationSelectionListCategoryType.SetType).ToList()))
      {
        FilterItem sinfo = new FilterItem(ids.Value, false);
        setTypes.Add(sinfo);
      }
      return setTypes;
    }
    #endregion

    #endregion
  }
}
