/*
 * Holds the ordered list of criterion and sort order pairs that drives hanger design sorting,
 * built so that every criterion except BlankSorter appears with an order. The default constructor
 * fills the list from the factory method in enum order. The copy constructor keeps the source's
 * pairs in their order and then appends default pairs for any criteria the source lacks. The list
 * is persisted through the shared serialization helper.
 */
using LormeNix.Utilities;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting
{
  [Serializable]
  public class HangerDesignListSortCategorys : IPersist
  {
    private List<HangerDesignCriteriaSubCategoryPair> _sortedCategorys = new List<HangerDesignCriteriaSubCategoryPair>();
    public HangerDesignListSortCategorys()
    {
      // Enum.GetValues returns the values in ascending order of their underlying numbers, so the
      // default list follows that order; BlankSorter is left out.
      var criteriaList = new List<HangerDesignListSortCriteria>(Enum.GetValues(typeof(HangerDesignListSortCriteria)).Cast<HangerDesignListSortCriteria>().Where(x => x != HangerDesignListSortCriteria.BlankSorter));
      foreach(var criteria in criteriaList)
      {
        _sortedCategorys.Add(HangerDesignCriteriaSubCategoryPairFactory(criteria));
      }
    }

    /// <summary>
    /// Each source pair is copied into a new pair object, so changing a sort order in the copy does
    /// not change the source.
    /// </summary>
    public HangerDesignListSortCategorys(HangerDesignListSortCategorys copy)
    {
      var criteriaList = new List<HangerDesignListSortCriteria>(Enum.GetValues(typeof(HangerDesignListSortCriteria)).Cast<HangerDesignListSortCriteria>().Where(x => x != HangerDesignListSortCriteria.BlankSorter));
      foreach(var subCriteria in copy._sortedCategorys)
      {
        // Removing each criterion the source already holds leaves criteriaList with only the
        // missing ones; for example, a source holding only PriceCost keeps PriceCost first and
        // gets every other non-blank criterion appended after it with its default order.
        criteriaList.Remove(subCriteria.SortCriteria);
        _sortedCategorys.Add(new HangerDesignCriteriaSubCategoryPair(subCriteria.SelectedSortOrder, subCriteria.SortCriteria));
      }
      foreach(var criteria in criteriaList)
      {
        _sortedCategorys.Add(HangerDesignCriteriaSubCategoryPairFactory(criteria));
      }
    }
   
    public HangerDesignCriteriaSubCategoryPair HangerDesignCriteriaSubCategoryPairFactory(HangerDesignListSortCriteria sortCriteria)
    {
      // Default orders are Yes for the four yes/no criteria, Standard for FlangeType, Face for
      // MountType and Ascending for PriceCost; any criterion not listed in the switch, such as
      // BlankSorter, yields null.
      HangerDesignCriteriaSubCategoryPair option = null;
      switch (sortCriteria)
      {
        case HangerDesignListSortCriteria.WebStiffener:
          option = new HangerDesignCriteriaSubCategoryPair(HangerDesignSortOrder.Yes, HangerDesignListSortCriteria.WebStiffener);
          break;
        case HangerDesignListSortCriteria.Filler:
          option = new HangerDesignCriteriaSubCategoryPair(HangerDesignSortOrder.Yes, HangerDesignListSortCriteria.Filler);
          break;
        case HangerDesignListSortCriteria.BackerBlocks:
          option = new HangerDesignCriteriaSubCategoryPair(HangerDesignSortOrder.Yes, HangerDesignListSortCriteria.BackerBlocks);
          break;
        case HangerDesignListSortCriteria.MatchSupportedMemberDepth:
          option = new HangerDesignCriteriaSubCategoryPair(HangerDesignSortOrder.Yes, HangerDesignListSortCriteria.MatchSupportedMemberDepth);
          break;
        case HangerDesignListSortCriteria.FlangeType:
          option = new HangerDesignCriteriaSubCategoryPair(HangerDesignSortOrder.Standard, HangerDesignListSortCriteria.FlangeType);
          break;
        case HangerDesignListSortCriteria.MountType:
          option = new HangerDesignCriteriaSubCategoryPair(HangerDesignSortOrder.Face, HangerDesignListSortCriteria.MountType);
          break;
        case HangerDesignListSortCriteria.PriceCost:
          option = new HangerDesignCriteriaSubCategoryPair(HangerDesignSortOrder.Ascending, HangerDesignListSortCriteria.PriceCost);
          break;
      }
      return option;
    }

    public List<HangerDesignCriteriaSubCategoryPair> SortedCategorys { get => _sortedCategorys; set => _sortedCategorys = value; }

    #region Serialization Methods
    private HangerDesignListSortCategorys(SerializationInfo info, StreamingContext context)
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
