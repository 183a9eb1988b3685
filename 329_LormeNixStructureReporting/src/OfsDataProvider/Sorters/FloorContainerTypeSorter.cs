/*
 * Lets a report order floor containers by a configured ranking of two localized categories, joist
 * and truss. SelectableItems offers the two labels for configuration. GetObjectName maps each
 * container to one of those labels. ListSorter wraps the configured label order in a comparer that
 * ranks listed labels by their position and puts unlisted ones after them. Both the list and
 * GetObjectName take their text from the same string IDs, so the names match exactly.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Comparers;
using Daldaren.ServiceInterfaces;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Sorters
{
  public class FloorContainerTypeSorter : BaseListSorter
  {
    #region Member Variables
    /// <summary>
    /// Static, so it can be used in the base constructor call, where instance fields are not
    /// available; it also serves as ConfigurationName.
    /// </summary>
    private static string sorterName = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_FloorContainerTypeSorter_Name);
    #endregion

    #region Constructors
    public FloorContainerTypeSorter()
      : base(new Guid("6808544C-0582-4700-8CC7-1E73B80F4103"),sorterName, LormeNix.Reporting.ReportEngine.DataContext.DataContextType.FloorPanel)
    {
    }
    #endregion

    #region Protected Properties
    private List<ViewableObject> selectableItems;
    protected override List<ViewableObject> SelectableItems
    {
      get
      {
        // Built on first read; once it holds two items the branch is skipped, so one instance
        // keeps the same list.
        if (selectableItems == null || selectableItems.Count == 0)
        {
          this.selectableItems = new List<ViewableObject>();
          this.selectableItems.Add(new ViewableObject(joistType, Guid.Empty, null));
          this.selectableItems.Add(new ViewableObject(trussType, Guid.Empty, null));

        }
        return selectableItems;
      }
    }
    protected override string ConfigurationName
    {
      get
      {
        return sorterName;
      }
    }
    #endregion

    #region Protected Methods
    protected override IComparer<ViewableObject> ListSorter(List<string> configuredList)
    {
      return new FloorContainerTypeViewableObjectSorter(configuredList);
    }
    /// <summary>
    /// Truss is checked first, so a container flagged as both gets the truss label; anything that
    /// is not an IFloorContainer, or is neither kind, yields an empty string.
    /// </summary>
    protected override string GetObjectName(object applicationData)
    {
      string result = string.Empty;
      IFloorContainer container = applicationData as IFloorContainer;
      if(container != null)
      {
        if(container.IsTrussContainer)
        {
          return ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_FloorContainerTypeSorter_Truss);
        }
        else if (container.IsJoistContainer)
        {
          return ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_FloorContainerTypeSorter_Joist);
        }
      }
      return result;
    }
    #endregion

    #region Member Variables
    private readonly string joistType = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_FloorContainerTypeSorter_Joist);
    private readonly string trussType = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_FloorContainerTypeSorter_Truss);
    #endregion

    #region Classes
    private class FloorContainerTypeViewableObjectSorter : IComparer<ViewableObject>
    {
      private readonly List<string> existingConfig;
      private FloorContainerTypeViewableObjectSorter()
      {
      }
      public FloorContainerTypeViewableObjectSorter(List<string> config)
      {
        existingConfig = config;
      }
      #region IComparer<ViewableObject> Members

      /// <summary>
      /// Example with config ["Truss", "Joist"]: Truss vs Joist gives 0.CompareTo(1) = -1, so truss
      /// comes first; a listed name vs an unlisted one gives -1; two unlisted names tie at 0. A
      /// null config list throws here.
      /// </summary>
      public int Compare(ViewableObject x, ViewableObject y)
      {
        if (existingConfig.Contains(x.Name))
        {
          if (existingConfig.Contains(y.Name))
          {
            return existingConfig.IndexOf(x.Name).CompareTo(existingConfig.IndexOf(y.Name));
          }
          return -1;
        }
        else
        {
          if (existingConfig.Contains(y.Name))
            return 1;
          return 0;
        }

      }

      #endregion
    }
    #endregion
  }
}
