using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Resources;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;

namespace LormeNix.Reporting.UI.WinFormsUI
{
  /// <summary>
  /// Class to take categories in the system and present a UI from it
  /// </summary>
  public class CategoryUIDescriptor : BaseUIDescriptor
  {
    private int _sequence;
    private List<ItemUIDescriptor> _items;

    /// <summary>
    /// Attempt to get the category from the category identifier.
    /// </summary>
    /// <param name="categoryId">ID of the category that we want to get descriptor for</param>
    /// <param name="uiDescriptor">If operation succeeds then this guid is set</param>
    /// <param name="error">Outcome message of the operation</param>
    /// <returns>True if valid Guid passed in and category found for that id, false otherwise</returns>
    public static bool TryGetCategoryUIData(
      Guid categoryId, 
      out CategoryUIDescriptor uiDescriptor,
      out string error)
    {
      // Guid.Empty is rejected before any lookup takes place.
      if (categoryId == Guid.Empty)
      {
        uiDescriptor = null;
        error = ReportingResourceHelper.GetResourceString("WinFormsUI_Error_MustHaveId");
        return false; // must have a value for guid
      }

      // Scheme categories are searched first, so an id found in both stores resolves to the scheme
      // category.
      SchemeCategory schemeCategory = 
        ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC,SchemeCategory>().Get(categoryId);
      if (schemeCategory != null)
      {
        uiDescriptor = new CategoryUIDescriptor(schemeCategory);
        // The error out-parameter also carries a message on success, so callers should go by the
        // return value.
        error = ReportingResourceHelper.GetResourceString("WinFormsUI_SchemeCategoryLoaded");
        return true; // found the category
      }

      ReportDefinitionCategory reportCategory = 
        ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC,ReportDefinitionCategory>().Get(categoryId);
      if (reportCategory != null)
      {
        uiDescriptor = new CategoryUIDescriptor(reportCategory);
        error = ReportingResourceHelper.GetResourceString("WinFormsUI_ReportCategoryLoaded");
        return true; // found the category
      }

      uiDescriptor = null;
      error = 
        ReportingResourceHelper.GetResourceString("WinFormsUI_Error_MissingId");
      return false;
    }

    internal CategoryUIDescriptor(SchemeCategory schemeCategory)
      : base(
        // Check the UIName and Description fields of the SchemeCateogry BC object
        // when the client has called LoadDataViewItems
      schemeCategory.Id,
      schemeCategory.UiName,
      schemeCategory.UiDescription,
      schemeCategory.SharedImage?.ThumbnailBytes,
       schemeCategory.GetType())
    {
      _sequence = schemeCategory.Sequence;
      // Items starts empty and is filled only by AddItems.
      _items = new List<ItemUIDescriptor>();
    }

    internal CategoryUIDescriptor(ReportDefinitionCategory reportCategory)
      : base(
        // Check the UIName and Description fields of the ReportDefinitionCategory  
        // BC object when the client has called LoadDataViewItems
        reportCategory.Id,
        reportCategory.UiName,
        reportCategory.UiDescription,
        reportCategory.SharedImage?.ThumbnailBytes,
        reportCategory.GetType())
    {
      _sequence = reportCategory.Sequence;
      _items = new List<ItemUIDescriptor>();
    }

    /// <summary>
    /// Gets the Sequence of the category
    /// </summary>
    public int Sequence
    {
      get { return _sequence; }
    }

    /// <summary>
    /// Get list of items in this item
    /// </summary>
    public IList<ItemUIDescriptor> Items
    {
      get { return _items; }
    }

    /// <summary>
    /// AddItems replaces the current contents. Each element must be a ReportingItemDescriptor, or
    /// the foreach cast throws. An entry with both a Scheme and a Report becomes a scheme item, and
    /// one with neither is skipped.
    /// </summary>
    internal void AddItems(IList itemsInCategory)
    {
      _items.Clear();
      foreach (ReportingItemDescriptor reportingItemDescriptor in itemsInCategory)
      {
        if (reportingItemDescriptor.Scheme != null)
        {
          _items.Add(new ItemUIDescriptor(reportingItemDescriptor.Scheme));
        }
        else if (reportingItemDescriptor.Report != null)
        {
          _items.Add(new ItemUIDescriptor(reportingItemDescriptor.Report));
        }
      }
    } // AddItems
  } // CategoryUIDescriptor
} // namespace LormeNix.Reporting.UI.WinFormsUI
