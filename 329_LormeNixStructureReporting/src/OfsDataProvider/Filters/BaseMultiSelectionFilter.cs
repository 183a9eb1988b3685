/*
 * Provides a base for report filters where the user picks which items to include, and the stored
 * configuration lists the excluded item names, each followed by
 * OfsContextManager.ConfigurationDelimiter. EditConfiguration splits that string, moves the
 * matching selectable items into an excluded list, shows an ItemSelectingView dialog, and on OK
 * rebuilds the string from the view model's excluded items. IsValid passes the part's
 * ApplicationData and the raw configured string to the derived ValidItem, so the derived class
 * decides how the stored names are matched. Derived classes supply the selectable items and the
 * dialog title.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;

using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Reporting.Panel.OfsDataProvide.View;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.ViewModel;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Filters
{
  public abstract class BaseMultiSelectionFilter : DataFilter
  {
    /// <summary>
    /// Every filter built on this base uses the And relationship; derived classes choose only the
    /// ID, the name and the context type.
    /// </summary>
    public BaseMultiSelectionFilter(System.Guid ID, string filterName, DataContextType typeUsing)
      : base(ID, filterName, typeUsing, DataFilterRelationship.And, true)
    {
      ;
    }

    #region "DataFilter Implementation"

    public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
    {
      // Copies SelectableItems so the removals below leave the derived class's list, which may be
      // a cached field, untouched.
      List<ViewableObject> availableItems = new List<ViewableObject>(this.SelectableItems);
      List<ViewableObject> excludedItems = new List<ViewableObject>();
      List<ViewableObject> includedItems = new List<ViewableObject>();

      // A configuration with no delimiter, such as the empty string of a new filter, means nothing
      // is excluded and every item starts as included.
      if ( currentConfiguration.Contains(OfsContextManager.ConfigurationDelimiter))
      {
        foreach (var configuration in currentConfiguration.Split(new string[] { OfsContextManager.ConfigurationDelimiter }, StringSplitOptions.RemoveEmptyEntries))
        {
          foreach (var item in availableItems)
          {
            if (configuration == item.Name)
            {
              excludedItems.Add(item);
              // The break is required because removing from availableItems while enumerating it
              // would make the next step of the loop throw; each stored name moves at most one
              // item, and names that match no item are dropped.
              availableItems.Remove(item);
              break;
            }
          }
        }

        // Whatever survives the exclusions is shown as included; for items A, B and C with
        // configuration "B" plus delimiter, A and C are included and B is excluded.
        foreach( var item in availableItems)
        {
          includedItems.Add(item);
        }
      }
      else
      {
        foreach (var item in availableItems)
        {
          includedItems.Add(item);
        }
      }



      ItemSelectingViewModel viewModel = new ItemSelectingViewModel(includedItems, excludedItems, this.ConfigurationName);
      ItemSelectingView selectView = new ItemSelectingView();
      WindowHelper.MakeDialogWindow(selectView);

      selectView.DataContext = viewModel;

      // ShowDialog returns a nullable bool, so cancel and null both keep the original
      // configuration.
      if (true == selectView.ShowDialog())
      {
        // Rebuilds the string as each excluded name followed by the delimiter; excluding nothing
        // saves an empty string.
        currentConfiguration = string.Empty;
        foreach (ViewableObject item in viewModel.ViewableExcludeItems)
        {
          currentConfiguration += item.Name + OfsContextManager.ConfigurationDelimiter;
        }
      }

      return currentConfiguration;
    }

    public override bool IsValid(DataContextPart item, string configuredValue)
    {
      return ValidItem( item.ApplicationData, configuredValue);
    }
    #endregion

    // has to be supplied by the derived class
    protected abstract List<ViewableObject> SelectableItems { get; }

    // has to be supplied by the derived class
    protected abstract string ConfigurationName { get; }

    /// <summary>
    /// Receives the part's application data and the stored exclusion string exactly as saved.
    /// </summary>
    protected abstract bool ValidItem( object applicationData,  string configuredValue);

    // private data
    private BaseMultiSelectionFilter() { }
  }
}
