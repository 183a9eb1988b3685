/*
 * Provides a base for sorters whose configuration is the name of one option chosen from a combo
 * box. EditConfiguration preselects the item whose name equals the stored string, falling back to
 * the first item, shows a ComboSelectorView dialog and on OK returns the chosen item's name. No
 * Prepare or Compare is overridden here, so derived classes decide how that name affects the
 * order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;

using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;
using LormeNix.Reporting.Panel.OfsDataProvide.View;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;


namespace LormeNix.Structure.Reporting.OfsDataProvider.Sorters
{
  public abstract class BaseSingleItemSelectorSorter : DataSort
  {
    public BaseSingleItemSelectorSorter(System.Guid id, string name, DataContextType type)
      : base(id, name, type, true)
    {
      ;
    }

    #region "DataSort Implementation"

    public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
    {
      // With no selectable items no dialog is shown and the configuration is returned unchanged.
      if (this.SelectableItems.Count > 0)
      {
        ViewableObject current = this.SelectableItems[0];
        foreach (var item in this.SelectableItems)
        {
          // The loop does not stop at a match, so among items sharing a name the last one is
          // preselected.
          if (item.Name == currentConfiguration)
          {
            current = item;
          }
        }

        ComboSelectorViewModel viewModel = new ComboSelectorViewModel(current, this.SelectableItems, ConfigurationName, ComboLabelName);
        ComboSelectorView joinView = new ComboSelectorView();
        WindowHelper.MakeDialogWindow(joinView);

        joinView.DataContext = viewModel;

        // Cancelling, or a null dialog result, keeps the stored name.
        if (true == joinView.ShowDialog())
        {
          currentConfiguration = viewModel.CurrentObject.Name;
        }
      }

      return currentConfiguration;
    }

    #endregion

    // has to be supplied by the derived class
    protected abstract List<ViewableObject> SelectableItems { get; }

    // has to be supplied by the derived class
    protected abstract string ConfigurationName { get; }

    /// <summary>
    /// Label shown beside the combo box; empty unless overridden.
    /// </summary>
    protected virtual string ComboLabelName
    {
      get { return string.Empty; }
    }

    // private data
    private BaseSingleItemSelectorSorter() { }
  }
}
