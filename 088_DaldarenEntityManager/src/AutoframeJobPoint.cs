/*
 * Pairs one job point with its per-type candidate lines and builds every combined assignment of
 * template line names to that point's lines. Each type list first generates its own permutations,
 * and these are then merged type by type into linePermutations by cross product, each result also
 * recording this point in JobPoints.
 */
using System.Collections;
using System.Collections.Generic;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager
{
  internal class AutoframeJobPoint
  {
    private PointContainer point;
    private List<AccumulatedLinePermutation> linePermutations = new List<AccumulatedLinePermutation>();
    private List<AutoframeJobPointTypeLineList> linesMatchingTypes = new List<AutoframeJobPointTypeLineList>();

    public List<AccumulatedLinePermutation> LinePermutations => linePermutations;

    public PointContainer Point
    {
      get => point;
      set => point = value;
    }

    public List<AutoframeJobPointTypeLineList> LinesMatchingTypes
    {
      get => linesMatchingTypes;
      set => linesMatchingTypes = value;
    }

    public AutoframeJobPoint(PointContainer jPoint, List<AutoframeJobPointTypeLineList> lineTypeList)
    {
      point = jPoint;
      // A null list leaves the field's own empty list in place; otherwise the caller's list is
      // kept by reference, not copied.
      if (lineTypeList == null)
      {
        linesMatchingTypes.Clear();
      }
      else
      {
        linesMatchingTypes = lineTypeList;
      }
    }

    /// <summary>
    /// Copies the point reference and makes a new copy of each type list, but starts with no
    /// permutations, so GenerateLinePermutations must be run again on the copy.
    /// </summary>
    public AutoframeJobPoint(AutoframeJobPoint ajp)
    {
      point = ajp.point;
      linesMatchingTypes.Clear();
      foreach (AutoframeJobPointTypeLineList linesMatchingType in ajp.linesMatchingTypes)
        linesMatchingTypes.Add(new AutoframeJobPointTypeLineList(linesMatchingType));
    }

    /// <summary>
    /// Example: two type lists giving 2 and 3 permutations yield 2 after the first pass and 2 × 3 =
    /// 6 after the second. Each later pass copies a permutation that already lists this point and
    /// adds it again, so JobPoints holds the point once per type list.
    /// </summary>
    public void GenerateLinePermutations()
    {
      foreach (AutoframeJobPointTypeLineList matchingType in linesMatchingTypes)
      {
        matchingType.GeneratePermutations();
        List<AccumulatedLinePermutation> permutations = new List<AccumulatedLinePermutation>();
        // For the first type, each of its permutations is copied and tagged with this point; later
        // types take the cross-product branch.
        if (linePermutations.Count == 0)
        {
          foreach (AccumulatedLinePermutation linePermutation in matchingType.LinePermutations)
          {
            AccumulatedLinePermutation accumulatedLinePermutation = new AccumulatedLinePermutation(linePermutation);
            accumulatedLinePermutation.JobPoints.Add(point);
            permutations.Add(accumulatedLinePermutation);
          }
        }
        else
        {
          foreach (Hashtable linePermutation1 in matchingType.LinePermutations)
          {
            foreach (AccumulatedLinePermutation linePermutation2 in linePermutations)
            {
              AccumulatedLinePermutation accumulatedLinePermutation = new AccumulatedLinePermutation(linePermutation2);
              foreach (DictionaryEntry dictionaryEntry in linePermutation1)
                accumulatedLinePermutation.Add(dictionaryEntry.Key, dictionaryEntry.Value);
              accumulatedLinePermutation.JobPoints.Add(point);
              permutations.Add(accumulatedLinePermutation);
            }
          }
        }
        linePermutations = permutations;
      }
    }
  }
}
