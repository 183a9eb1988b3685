/*
 * Provides a base for sorters that order parts by a user-arranged list of names. EditConfiguration
 * and Prepare both arrange SelectableItems with the derived ListSorter, using the stored names in
 * order, and fill orderedObjects with the resulting names. EditConfiguration also shows an
 * ItemSortingView for drag-and-drop reordering and saves the new order on OK. Compare ranks two
 * parts by the position of their GetObjectName result in orderedObjects, so Prepare or an accepted
 * edit must come first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;

using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;
using LormeNix.Reporting.Panel.OfsDataProvide.View;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.ViewModel;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Sorters
{
  public abstract class BaseListSorter : DataSort
  {
    public BaseListSorter(System.Guid id, string name, DataContextType type)
      : base(id, name, type, true)
    {
      ;
    }

    #region "DataSort Implementation"

    public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
    {
      var dragAndDropObjects = new List<ViewableObject>(this.SelectableItems);
      // The stored configuration is a delimiter-separated list of names, passed to ListSorter in
      // order so the dialog opens in the saved order.
      dragAndDropObjects.Sort(ListSorter(new List<string>(currentConfiguration.Split(new string[]{OfsContextManager.ConfigurationDelimiter}, StringSplitOptions.RemoveEmptyEntries))));

      ItemSortingViewModel viewModel = new ItemSortingViewModel(dragAndDropObjects, ConfigurationName);
      ItemSortingView sortingWindow = new ItemSortingView();
      WindowHelper.MakeDialogWindow(sortingWindow);

      sortingWindow.DataContext = viewModel;

      if (true == sortingWindow.ShowDialog())
      {
        // orderedObjects is refreshed together with the configuration, so later comparisons follow
        // the dialog's order even before Prepare runs again.
        orderedObjects.Clear();
        currentConfiguration = string.Empty;
        foreach (ViewableObject item in viewModel.ViewableItems)
        {
          orderedObjects.Add(item.Name);
          currentConfiguration += item + OfsContextManager.ConfigurationDelimiter;
        }
      }

      return currentConfiguration;
    }

    public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
    {
      var dragAndDropObjects = new List<ViewableObject>(this.SelectableItems);
      // Rebuilds the order from configurationData alone, replacing any order left by an earlier
      // edit.
      dragAndDropObjects.Sort(ListSorter(new List<string>(configurationData.Split(new string[] { OfsContextManager.ConfigurationDelimiter }, StringSplitOptions.RemoveEmptyEntries))));

      orderedObjects.Clear();
      foreach( var entry in dragAndDropObjects)
      {
        orderedObjects.Add(entry.Name);
      }
    }

    public override int Compare(DataContextPart part1, DataContextPart part2)
    {
      // IndexOf is -1 for a name not in the list, so with order [X, Y] a part named Z ranks before
      // X.
      int index1 = orderedObjects.IndexOf(GetObjectName(part1.ApplicationData));
      int index2 = orderedObjects.IndexOf(GetObjectName(part2.ApplicationData));
      return index1.CompareTo(index2);
    }

    #endregion

    // has to be supplied by the derived class
    protected abstract List<ViewableObject> SelectableItems { get; }

    // has to be supplied by the derived class
    protected abstract string ConfigurationName { get; }

    /// <summary>
    /// Receives the stored names in order and must return a comparer that arranges SelectableItems
    /// to match them.
    /// </summary>
    protected abstract IComparer<ViewableObject> ListSorter(List<string> configuredList);

    // has to be supplied by the derived class
    protected abstract string GetObjectName(object applicationData);

    // private data
    private BaseListSorter() { }
    /// <summary>
    /// Order shared by EditConfiguration, Prepare and Compare.
    /// </summary>
    private List<string> orderedObjects = new List<string>();
  }
}
