/*
 * Filters trusses by fabrication type with a single-selection combo offering two localized labels,
 * floor truss and roof truss. The base class stores the chosen label, and ValidItem passes a truss
 * profile only when that label corresponds to its ProductType.
 */
using System;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;


using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Filters
{
  using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;
  class TrussFabricationTypeFilter : BaseSingleSelectionFilter
  {
    public TrussFabricationTypeFilter() 
      : base(new Guid("97F38BCC-5A53-4AA7-AFD3-B57547E9A82F"), 
             TrussFabricationTypeFilter.filterName,
             DataContextType.Truss)
    { ; }

    #region "IDataFilter Implementation"

    protected override bool ValidItem(object applicationData, string configuredValue)
    {
      // Parts that are not ITrussProfile, other product types, and stored strings matching neither
      // label all fail.
      if (applicationData is ITrussProfile && 
         ((configuredValue == floorTruss && (applicationData as ITrussProfile).ProductType == Daldaren.SuiteHelpers.Costing.MaterialProductType.FloorTruss) || 
          (configuredValue == roofTruss && (applicationData as ITrussProfile).ProductType == Daldaren.SuiteHelpers.Costing.MaterialProductType.RoofTruss)))
          return true;
      return false;
    }
    #endregion


    protected override List<LormeNix.Reporting.Panel.OfsDataProvide.ViewModel.ViewableObject> SelectableItems
    {
      get
      {
        if (selectableItems == null || selectableItems.Count == 0)
        {
          // The items carry only names because the base class stores just the Name.
          ViewableObject objectOne = new ViewableObject(floorTruss, Guid.Empty, null);
          ViewableObject objectTwo = new ViewableObject(roofTruss, Guid.Empty, null);
          selectableItems = new List<ViewableObject>();
          selectableItems.Add(objectOne);
          selectableItems.Add(objectTwo);
        }


        return selectableItems;
      }
    }

    protected override string ConfigurationName
    {
      get { return filterName; }
    }

    /// <summary>
    /// Labels compared with == in ValidItem, which is an ordinal match against the stored name.
    /// </summary>
    string floorTruss = ReportingStrings.Text(ReportingStrings.ID.ReportIntegration_Filters_TrussFabricationType_FloorTruss);
    string roofTruss = ReportingStrings.Text(ReportingStrings.ID.ReportIntegration_Filters_TrussFabricationType_RoofTruss);
    private List<LormeNix.Reporting.Panel.OfsDataProvide.ViewModel.ViewableObject> selectableItems;


    /// <summary>
    /// Static so it can be passed to the base constructor.
    /// </summary>
    private static string filterName = ReportingStrings.Text(ReportingStrings.ID.ReportIntegration_Filters_TrussFabricationType_Name);
  }
}
