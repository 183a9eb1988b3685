using System;
using System.Collections.Generic;


namespace LormeNix.DisplayProperties.Filters
{
  //whether the category is expanded or collapsed stays the same while we are looking at that filtered view. if the user switches
  // to another view they can expand or collapse differently.
  public interface IDisplayPropertyModifierCollection
  {
    /// <summary>
    /// Dictionary is categoryName->Filter.  
    /// </summary>
    Dictionary<string, IDisplayPropertyModifier> ModifierCollection { get; }
    
    /// <summary>
    /// Boolean to check before calling modify expanded value and then calling get expanded value
    /// </summary>
    bool OverrideCategoryExpandedState { get; }
    /// <summary>
    /// Only meaningful when OverrideCategoryExpandedState is true; callers check that flag first.
    /// </summary>
    bool IsCategoryExpanded(IDisplayProperties props, string categoryName);
    
    /// <summary>
    /// Doesn't care what is already in the dictionary.  If it's in the list it gets overridden with the given expanded value.  If it's not in the list when change the value otherwise ignored.
    /// </summary>
    /// <param name="props"></param>
    /// <param name="categoryName"></param>
    /// <param name="expanded"></param>
    void UpdateCategoryList(IDisplayProperties props, string categoryName, bool expanded);
  }
}
