/*
 * Lets a report order trusses by a configured ranking of their entity types. The types come from
 * EntityTypeManager for the default data context, truss types then girder types, and are cached.
 * SelectableItems turns each type into a ViewableObject named after it. GetObjectName looks up
 * each dynamically typed entity's type by ID and returns its name. ListSorter's comparer ranks
 * those names by their position in the configured list, unlisted ones last.
 */
using System;
using System.Collections.Generic;
using LormeNix.EntityTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities.Comparers;
using Daldaren.ServiceInterfaces;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Sorters
{
  using EntityType = LormeNix.EntityTypes.EntityType;
  internal class TrussTypeSorter : BaseListSorter
  {
    #region Member Variables
    private static string sorterName = ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_TrussType_Name);
    #endregion

    #region Constructors
    public TrussTypeSorter() :
      base(new Guid("418CCC5B-3628-4170-885C-FF80B22B8AEC"), sorterName, LormeNix.Reporting.ReportEngine.DataContext.DataContextType.Truss)
    {
    }
    #endregion

    #region Protected Properties
    private List<EntityType> existingTypes;
    private List<EntityType> ExitingTypes
    {
      get
      {
        // Cached only on null, so an empty result is kept and not looked up again.
        if (existingTypes == null)
        {
          EntityTypeManager manager = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);
          this.existingTypes = new List<EntityType>(manager.GetDefinedEntityTypes(EntityTypeUsageCategory.Truss));
          this.existingTypes.AddRange(manager.GetDefinedEntityTypes(EntityTypeUsageCategory.Girder));
        }
        return existingTypes;
      }
    }
    private List<ViewableObject> selectableItems;
    protected override List<ViewableObject> SelectableItems
    {
      get
      {
        // Rebuilt whenever empty, but it draws on the cached type list above, so an empty type
        // list keeps yielding an empty selection.
        if (selectableItems == null || selectableItems.Count == 0)
        {
          this.selectableItems = new List<ViewableObject>();
          foreach (EntityType et in ExitingTypes)
          {
            this.selectableItems.Add(new ViewableObject(et.Name, et.ID, et));
          }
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
      return new EntityTypeSorter(configuredList);
    }
    /// <summary>
    /// Uses EntityType.Name, the same text SelectableItems shows, so the comparer can match by
    /// name; other objects yield an empty string.
    /// </summary>
    protected override string GetObjectName(object applicationData)
    {
      string result = string.Empty;
      if (applicationData is IDynamicTypedEntity)
      {
        result = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityType((applicationData as IDynamicTypedEntity).EntityTypeID).Name;
      }
      return result;
    }
    #endregion

    #region Classes
    private class EntityTypeSorter : IComparer<ViewableObject>
    {
      private readonly List<string> existingConfig;
      private EntityTypeSorter()
      {
      }
      public EntityTypeSorter(List<string> config)
      {
        existingConfig = config;
      }
      #region IComparer<ViewableObject> Members

      /// <summary>
      /// Matching is by name only, so two types with the same name share one rank. Example with
      /// config ["Girder", "Common"]: Common vs Girder gives 1, so girders come first; unlisted
      /// names go after listed ones and tie with each other at 0.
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
