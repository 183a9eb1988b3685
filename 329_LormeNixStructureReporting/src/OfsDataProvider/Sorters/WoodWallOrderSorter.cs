/*
 * Orders wood wall parts either in a standard stacking order or alphanumerically, chosen by the
 * configuration string. Prepare must run before Compare. It records the choice and, for anything
 * other than the standard-order label, creates and prepares an inner BaseAlphaNumericSorter for
 * Compare to delegate to. In standard order, Compare ranks each wall by a key that GetBundleOrder
 * builds from the wall's bundle position and elevation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Foundation.Utilities.Comparers;
using Daldaren.ServiceInterfaces;
using Daldaren.Entity;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces.Stacking;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Sorters
{
  public class WoodWallOrderSorter : BaseSingleItemSelectorSorter
  {
    #region Member Variables
    private static string filterName = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_WoodWallOrder_Name);
    private readonly string standardOrder = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_WoodWallOrder_StandardOrder);
    private readonly string alphaOrder = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_WoodWallOrder_AlphaNumeric);
    #endregion

    #region Constructors
    public WoodWallOrderSorter()
      : base(new Guid("73AC1325-72F3-4F79-BCCD-29661D37C764"), filterName, LormeNix.Reporting.ReportEngine.DataContext.DataContextType.WoodWall)
    {
    }
    #endregion

    #region Protected Properties
    /// <summary>
    /// Empty until Prepare runs; Compare then takes the alphanumeric branch, where alphaSorter is
    /// still null.
    /// </summary>
    private string selectedOrder = string.Empty;
    private List<ViewableObject> selectableItems;
    protected override List<ViewableObject> SelectableItems
    {
      get
      {
        if (selectableItems == null || selectableItems.Count == 0)
        {
          this.selectableItems = new List<ViewableObject>();
          this.selectableItems.Add(new ViewableObject(standardOrder, Guid.Empty, null));
          this.selectableItems.Add(new ViewableObject(alphaOrder, Guid.Empty, null));

        }
        return selectableItems;
      }
    }
    protected override string ConfigurationName
    {
      get
      {
        return filterName;
      }
    }
    #endregion

    #region Member Variables
    /// <summary>
    /// Set only by a Prepare call with a non-standard configuration.
    /// </summary>
    private BaseAlphaNumericSorter alphaSorter;
    #endregion

    #region Public Methods
    public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
    {
      selectedOrder = configurationData;
      if (configurationData != standardOrder)
      {
        //The default is  alphanumeric if nothing is selected to be backwards compatible
        alphaSorter = new BaseAlphaNumericSorter(Guid.NewGuid(), string.Empty, LormeNix.Reporting.ReportEngine.DataContext.DataContextType.WoodWall);
        // The inner sorter gets a fresh identifier, an empty name and the WoodWall context type,
        // and is prepared with the same items and configuration.
        alphaSorter.Prepare(itemsToBeSorted, configurationData);
      }
    }
    public override int Compare(DataContextPart part1, DataContextPart part2)
    {
      if (this.selectedOrder == standardOrder)
      {
        // Each part must hold an IWoodWall; otherwise the as cast gives null and GetBundleOrder
        // throws on IsStacked.
        return GetBundleOrder(part1.ApplicationData as IWoodWall).CompareTo(GetBundleOrder(part2.ApplicationData as IWoodWall));
      }
      else
      {
        return alphaSorter.Compare(part1, part2);
      }
    }
    #endregion

    #region Private Methods
    private int GetBundleOrder(IWoodWall panel)
    {
      if (panel.IsStacked)
      {
        IStackedPanelEx associatedStack = panel.AssociatedStackedPanel;
        // Position of the stack's parent among its bundle's internal entities; it is -1 if not
        // found.
        int bundleIndex = associatedStack.ParentBundleEx.InternalEntities.IndexOf(associatedStack.Parent as IEntity);
        // The elevation's right end is converted to feet and rounded to a whole number with
        // Math.Round's default rounding to even, so 2.5 becomes 2.
        int bundleElevationIndex = (int)Math.Round(UnitsFactory.DefaultInstance.InternalToDistance(associatedStack.BundleElevationLocation.Right(), Daldaren.Shared.Units.LengthUnits.Feet), 0);
        
        // Example: bundle index 1 at 12 feet gives 1012, and bundle index 2 at 3.4 feet gives
        // 2003, so bundle order comes first as long as the rounded elevation stays below 1000.
        // Non-stacked walls get 0, tie with each other, and sort ahead of stacked walls in bundles
        // at index 1 or higher.
        return 1000 * bundleIndex + bundleElevationIndex;
      }
      //Usually we would never get here if the panel is not "stacked" but to avoid crash just return 0
      return 0;
    }
    #endregion
  }
}
