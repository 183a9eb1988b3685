/*
 * Provides a base for report filters whose configuration is the name of one option picked from a
 * combo box. EditConfiguration preselects the item whose name equals the stored string, shows a
 * ComboSelectorView dialog, and on OK stores the chosen item's name. IsValid hands the part's
 * ApplicationData and that name to the derived ValidItem, which decides what the name means.
 */
using System.Collections.Generic;
using System.Windows;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;

using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;
using LormeNix.Reporting.Panel.OfsDataProvide.View;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Infrastructure.Resources;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Filters
{
  public abstract class BaseSingleSelectionFilter : DataFilter
  {
    public BaseSingleSelectionFilter(System.Guid ID, string filterName, DataContextType typeUsing)
      : base(ID, filterName, typeUsing, DataFilterRelationship.And, true)
    {
      ;
    }

    #region "DataFilter Implementation"

    public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
    {
      // With no selectable items no dialog is shown and the configuration is returned unchanged.
      if (this.SelectableItems.Count > 0)
      {
        // Falls back to the first item when the stored name matches none, as with an empty
        // configuration on a new filter.
        ViewableObject current = this.SelectableItems[0];
        foreach (var item in this.SelectableItems)
        {
          if (currentConfiguration == item.Name)
          {
            current = item;
            // Stops at the first match, so among items sharing a name the earliest one is
            // preselected.
            break;
          }
        }

        ComboSelectorViewModel viewModel = new ComboSelectorViewModel(current, this.SelectableItems, ConfigurationName, ComboLabel);
        ComboSelectorView joinView = new ComboSelectorView();
        WindowHelper.MakeDialogWindow(joinView);

        joinView.DataContext = viewModel;

        if (true == joinView.ShowDialog())
        {
          currentConfiguration = viewModel.CurrentObject.Name;
        }
      }

      return currentConfiguration;
    }

    public override bool IsValid(DataContextPart item, string configuredValue)
    {
      return ValidItem(item.ApplicationData, configuredValue);
    }
    #endregion

    // has to be supplied by the derived class
    protected abstract List<ViewableObject> SelectableItems { get; }

    // has to be supplied by the derived class
    protected abstract string ConfigurationName { get; }

    protected abstract bool ValidItem( object applicationData,  string configuredValue);

    /// <summary>
    /// Label shown beside the combo box; empty unless a derived class overrides it.
    /// </summary>
    protected virtual string ComboLabel
    {
      get { return string.Empty; }
    }

    // private data
    private BaseSingleSelectionFilter() { }
  }
}
