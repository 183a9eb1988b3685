/*
 * Orders trusses by a truss grouping that the user picks as either the production or the delivery
 * category. Prepare must run before Compare. It stores the chosen category string and builds
 * trussList from the grouping entity whose name equals that string: group by group, each group's
 * contained trusses in order. Compare puts trusses counted as in the configuration first, ranked
 * by their position in trussList. All other trusses follow, sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Foundation.Utilities.Comparers;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.UniversalTrussGrouping;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using Daldaren.ServiceInterfaces.Truss;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Sorters
{
  internal class TrussGroupsSorter : BaseSingleItemSelectorSorter
  {
    #region Member Variables
    private static string sorterName = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_TrussGroups_Name);
    /// <summary>
    /// Null until Prepare runs, so Compare throws if two in-configuration trusses are compared
    /// before that.
    /// </summary>
    private List<IEntity> trussList;
    private string selectedConfiguration = string.Empty;
    #endregion

    #region Protected Properties
    protected override string ConfigurationName { get { return sorterName; } }
    /// <summary>
    /// These two labels are both the selectable choices and the values IsTrussInConfiguration
    /// compares the configuration against.
    /// </summary>
    private static string groupCategoryProduction = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_TrussGroups_Production);
    private static string groupCategoryDelivery = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_TrussGroups_Delivery);
    private List<ViewableObject> _selectableItems;
    protected override List<ViewableObject> SelectableItems
    {
      get
      {
        // Built once with production first, then delivery; not rebuilt while it has items.
        if (_selectableItems == null || _selectableItems.Count == 0)
        {
          ViewableObject production = new ViewableObject(groupCategoryProduction, Guid.Empty, null);
          ViewableObject delivery = new ViewableObject(groupCategoryDelivery, Guid.Empty, null);
          this._selectableItems = new List<ViewableObject>();
          this._selectableItems.Add(production);
          this._selectableItems.Add(delivery);
        }
        return _selectableItems;
      }
    }
    #endregion

    #region Constructors
    public TrussGroupsSorter()
      : base(new Guid("5F6548EE-C406-4BB7-ADAB-25A47C14D9E8"), sorterName, LormeNix.Reporting.ReportEngine.DataContext.DataContextType.Truss)
    {
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// The casts throw if a part does not hold an IBasicTruss.
    /// </summary>
    public override int Compare(DataContextPart part1, DataContextPart part2)
    {
      //NOTE: Any trusses that were not contained anywhere are dumped into the end and are sorted alphabetically.
      IBasicTruss truss1 = (IBasicTruss)part1.ApplicationData;
      IBasicTruss truss2 = (IBasicTruss)part2.ApplicationData;

      bool truss1InConfig = IsTrussInConfiguration(truss1, this.selectedConfiguration);
      bool truss2InConfig = IsTrussInConfiguration(truss2, this.selectedConfiguration);
      // A truss counted as in the configuration but absent from trussList gets index -1 and so
      // sorts ahead of the ones found.
      if (truss1InConfig && truss2InConfig)
      {
        //Both trusses were found in the provided configuration, sort by the order found in the report's provided configuration
        return trussList.IndexOf(truss1).CompareTo(trussList.IndexOf(truss2));
      }
      else if (truss1InConfig)
      {
        return -1;
      }
      else if (truss2InConfig)
      {
        return 1;
      }
      else
      {
        //Neither truss was found to be contained by the configuration.  Order just by it's name.
        return IntelligentStringComparer.Compare(truss1.EntityName, truss2.EntityName, StringComparison.CurrentCultureIgnoreCase);
      }
    }
    /// <summary>
    /// configurationData is expected to be one of the two category labels, and it must also match a
    /// grouping entity's name for trussList to be filled.
    /// </summary>
    public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
    {
      // These two fields are all the state Compare reads; each Prepare replaces both, so a reused
      // sorter follows the latest configuration.
      this.selectedConfiguration = configurationData;
      this.trussList = GetOrderedTrussList(configurationData);
      base.Prepare(itemsToBeSorted, configurationData);
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// A truss with both a delivery and a production parent counts as in any configuration. One
    /// with a single parent counts only when the configuration names that parent's category. One
    /// with no parent never counts.
    /// </summary>
    private bool IsTrussInConfiguration(IBasicTruss truss, string configuration)
    {
      if (truss.ParentDeliveryTrussGroup != null && truss.ParentProductionTrussGroup != null)
      {
        return true;
      }
      if (truss.ParentDeliveryTrussGroup != null)
      {
        if (configuration == groupCategoryDelivery)
          return true;
        return false;
      }
      if (truss.ParentProductionTrussGroup != null)
      {
        if (configuration == groupCategoryProduction)
          return true;
        return false;
      }
      return false;
    }
    /// <summary>
    /// Returns an empty list when the model service is missing, the model is dynamic, or no
    /// grouping has the given name. The local trussList shadows the field; Prepare assigns the
    /// result to the field.
    /// </summary>
    private List<IEntity> GetOrderedTrussList(string name)
    {
      List<IEntity> trussGroupsContainer = new List<IEntity>();
      List<IEntity> trussList = new List<IEntity>();

      OfsModelService model;
      if (OutputServiceBroker.TryFindService<OfsModelService>(out model))
      {
        if (!model.IsDynamic)
        {
          trussGroupsContainer.AddRange(model.JobPortal.Job.TrussGroupingContainer.Entities);
        }
      }

      ITrussGroupingEntity myGroupEntity = null;
      // No break, so if several groupings share the name, the last one wins; every entity in the
      // container must be an ITrussGroupingEntity or the loop's cast throws.
      foreach (ITrussGroupingEntity ge in trussGroupsContainer)
      {
        if (ge.EntityName == name)
        {
          myGroupEntity = ge;
        }
      }


      if (myGroupEntity != null)
      {
        foreach (IEntity entity in myGroupEntity.Entities)
        {
          // Every child of the grouping must be an ITrussGroupEntity; the cast throws otherwise.
          ITrussGroupEntity myTruss = (ITrussGroupEntity)entity;
          trussList.AddRange(myTruss.ContainedTrusses);
        }
      }
      return trussList;
    }
    #endregion
  }
}
