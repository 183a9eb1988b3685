/*
 * Pairs one hanger design sort criterion with the sort order chosen for it, and persists the pair
 * through the shared serialization helper. The criterion is fixed when the pair is built, while
 * the order can be changed later through its setter.
 */
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting
{
  [Serializable]
  public class HangerDesignCriteriaSubCategoryPair : IPersist
  {
    private HangerDesignSortOrder _selectedSortOrder;
    private HangerDesignListSortCriteria _sortCriteria;

    public HangerDesignCriteriaSubCategoryPair(HangerDesignSortOrder selectedSortOrder,HangerDesignListSortCriteria sortCriteria)
    {
      _selectedSortOrder = selectedSortOrder;
      _sortCriteria = sortCriteria;
    }

    public HangerDesignListSortCriteria SortCriteria => _sortCriteria;
    public HangerDesignSortOrder SelectedSortOrder { get => _selectedSortOrder; set => _selectedSortOrder = value; }

    #region Serialization Methods
    /// <summary>
    /// Restores the fields through SerializeHelper.DataIn, which pairs with the DataOut call in
    /// GetObjectData.
    /// </summary>
    private HangerDesignCriteriaSubCategoryPair(SerializationInfo info, StreamingContext context)
    {
      SerializeHelper.DataIn(this, info, context);
    }
    
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      SerializeHelper.DataOut(this, info, context);
    }
    #endregion

  }
}
