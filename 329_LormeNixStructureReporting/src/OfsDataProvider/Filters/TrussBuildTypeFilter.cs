/*
 * Filters trusses by their entity type, using the multi-selection base where the stored
 * configuration lists the excluded type names. The candidate types are the defined entity types of
 * the Truss and Component usage categories, loaded once per instance from the EntityTypeManager of
 * DataContextBuilder.DefaultContext. ValidItem removes the excluded names from a copy of those
 * types and passes a part when its own type name equals one that remains.
 */
using System;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Collections.Generic;
using LormeNix.EntityTypes;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;


using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Filters
{
  using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;
  using EntityType = LormeNix.EntityTypes.EntityType;
  class TrussBuildTypeFilter : BaseMultiSelectionFilter
  {
    private List<EntityType> existingTypes = null;
    /// <summary>
    /// Loads truss types followed by component types on first access and keeps them for this
    /// instance's lifetime, so types defined afterwards are not seen.
    /// </summary>
    private List<EntityType> ExitingTypes
    {
      get
      {
        if (existingTypes == null)
        { 
          EntityTypeManager etManager = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);
          existingTypes = new List<EntityType>( etManager.GetDefinedEntityTypes(EntityTypeUsageCategory.Truss));
          existingTypes.AddRange(etManager.GetDefinedEntityTypes(EntityTypeUsageCategory.Component));
        }
        return existingTypes;
      }
    }

    public TrussBuildTypeFilter() :
      base(new Guid("73859B42-7114-425B-BBA0-25ACE2E564A4"),
        filterName,
        DataContextType.Truss)
    { ; }

    #region "IDataFilter Implementation"

    protected override bool ValidItem(object applicationData, string configuredValue)
    {
      // Works on a copy so removing excluded types leaves the cached list intact for later parts.
      List<EntityType> availableTypes = new List<EntityType>(ExitingTypes);

      // Each stored name removes at most one type of that name; the break is needed because
      // removing during the foreach would make the loop throw.
      foreach (var selectedItem in configuredValue.Split(new string[] { OfsContextManager.ConfigurationDelimiter }, StringSplitOptions.RemoveEmptyEntries))
      {
        foreach(var existingItem in availableTypes)
        {
          if(existingItem.Name == selectedItem)
          {
            availableTypes.Remove(existingItem);
            break;
          }
        }
      }  

      // For types A, B and C with configuration "B" plus delimiter, A and C remain, so a part of
      // type C passes and one of type B does not.
      foreach (var ndxItem in availableTypes)
      {
        if (ndxItem.Name == GetTrussType(applicationData))
        {
          return true;
        }
      }

      return false;
    }
    #endregion

    /// <summary>
    /// Returns the name of the part's entity type, looked up by EntityTypeID, or an empty string
    /// for data without a dynamic type.
    /// </summary>
    private string GetTrussType(object applicationData)
    {
      string trussType = string.Empty;

      if (applicationData is IDynamicTypedEntity)
      {
        EntityType type = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityType((applicationData as IDynamicTypedEntity).EntityTypeID);
        trussType = type.Name;
      }

      return trussType;
    }
    protected override List<LormeNix.Reporting.Panel.OfsDataProvide.ViewModel.ViewableObject> SelectableItems
    {
      get
      {
        // One item per cached type, carrying its name, ID and the type itself; the list is rebuilt
        // if it is empty.
        if (viewableTypes == null || 0 == viewableTypes.Count)
        {
          viewableTypes = new List<ViewableObject>();
          foreach (var item in this.ExitingTypes)
          {
            viewableTypes.Add(new ViewableObject(item.Name, item.ID, item));
          }
        }
        return viewableTypes;
      }
    }

    protected override string ConfigurationName
    {
      get { return filterName; }
    }


    private List<ViewableObject> viewableTypes;

    /// <summary>
    /// Static so the constructor can pass it to the base constructor, where instance members are
    /// not available.
    /// </summary>
    private static string filterName = ReportingStrings.Text(ReportingStrings.ID.ReportIntegration_Filters_TrussBuildType_Name);
    
  }
}
