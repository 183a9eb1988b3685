/*
 * Orders connector designs through a chain of comparers, one per sort setting, each taken from
 * HangerPropertyComparerFactory when this comparer is built.
 */
using Daldaren.Hangers;
using System.Collections.Generic;

namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting
{
  public class HangerDesignSortComparer : IComparer<ConnectorDesign>
  {
    private List<HangerDesignCriteriaSubCategoryPair> _hangerDesignSortingSettings = new List<HangerDesignCriteriaSubCategoryPair>();
    private List<IComparer<ConnectorDesign>> _sorters = new List<IComparer<ConnectorDesign>>();
    public HangerDesignSortComparer(List<HangerDesignCriteriaSubCategoryPair> settings)
    {
      _hangerDesignSortingSettings = settings;
      var factory = new HangerPropertyComparerFactory();
      foreach (var setting in _hangerDesignSortingSettings)
      {
        _sorters.Add(factory.DetermineSortComparer(setting));
      }
    }

    public int Compare(ConnectorDesign x, ConnectorDesign y)
    {
      int result = 0;
      // Comparers are tried in settings order and the first non-zero result decides, so earlier
      // settings take priority; designs equal under every comparer, or an empty settings list,
      // give 0.
      foreach (var sorter in _sorters)
      {
        result = sorter.Compare(x, y);
        if (result != 0) { return result; };
      }
      return 0;
    }

  }
}
