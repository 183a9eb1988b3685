/*
 * Filters floor containers by kind using a single-selection combo with two localized labels, one
 * for truss and one for joist containers. SelectableItems builds those two labels on first use,
 * the base class stores the chosen label as the configuration, and ValidItem checks that label
 * against the container's IsTrussContainer or IsJoistContainer flag.
 */
using System.Collections.Generic;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;


using Daldaren.ServiceInterfaces;
using System;
using LormeNix.Reporting.ReportEngine.DataContext;
using Daldaren.ServiceInterfaces.Stacking;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Filters
{
  using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;
  public class FloorContainerTypeFilter : BaseSingleSelectionFilter
  {
    public FloorContainerTypeFilter() :
      base(new Guid("2A514EC4-9C09-48B8-B9EA-FF8E93A8B95E"),
        ReportingStrings.Text(ReportingStrings.ID.ReportIntegration_Filters_FloorContainerTypeFilter_Name),
        DataContextType.FloorContainer)
    { ; }

    #region "IDataFilter Implementation"

    protected override bool ValidItem(object applicationData, string configuredValue)
    {
      // Data that is not an IFloorContainer never passes.
      if (applicationData is IFloorContainer floorContainer)
      {
        // CompareTo returns 0 only for equal strings under the current culture's rules; a stored
        // label matching neither option lets no container pass.
        if (configuredValue.CompareTo(ReportingStrings.Text(ReportingStrings.ID.ReportIntegration_Filters_FloorContainerTypeFilter_Truss)) == 0 && floorContainer.IsTrussContainer)
          return true;
        else if (configuredValue.CompareTo(ReportingStrings.Text(ReportingStrings.ID.ReportIntegration_Filters_FloorContainerTypeFilter_Joist)) == 0 && floorContainer.IsJoistContainer)
          return true;
      }

      return false;
    }
    #endregion


    protected override List<LormeNix.Reporting.Panel.OfsDataProvide.ViewModel.ViewableObject> SelectableItems
    {
      get
      {
        // Built lazily and rebuilt if emptied; the items carry no ID or payload because the base
        // class stores only the Name.
        if (this.selectableItems == null || this.selectableItems.Count == 0)
        {
          ViewableObject objectOne = new ViewableObject( ReportingStrings.Text(ReportingStrings.ID.ReportIntegration_Filters_FloorContainerTypeFilter_Truss), Guid.Empty, null);
          ViewableObject objectTwo = new ViewableObject(ReportingStrings.Text(ReportingStrings.ID.ReportIntegration_Filters_FloorContainerTypeFilter_Joist), Guid.Empty, null);
          this.selectableItems = new List<ViewableObject>();
          this.selectableItems.Add(objectOne);
          this.selectableItems.Add(objectTwo);
        }

        return this.selectableItems;
      }
    }

    /// <summary>
    /// The dialog title reuses the filter's display name.
    /// </summary>
    protected override string ConfigurationName
    {
      get { return ReportingStrings.Text(ReportingStrings.ID.ReportIntegration_Filters_FloorContainerTypeFilter_Name); }
    }

    /// <summary>
    /// Cache for the two combo items, filled by SelectableItems.
    /// </summary>
    private List<LormeNix.Reporting.Panel.OfsDataProvide.ViewModel.ViewableObject> selectableItems;
  }
}
