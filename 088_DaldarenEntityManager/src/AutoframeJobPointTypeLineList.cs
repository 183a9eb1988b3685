/*
 * Holds the job lines of one roof line type together with the template names of that type, and
 * generates every assignment of distinct lines to those names. With a single name, one permutation
 * is built per line directly. With several names, a recursion binds one name per level to each
 * line not yet used.
 */
using Daldaren.Entity;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Daldaren.EntityManager
{
  [Serializable]
  internal class AutoframeJobPointTypeLineList : TrussSetGeometricLineCollection
  {
    private RoofLineType lineType;
    private List<string> lineNames = new List<string>();
    private List<AccumulatedLinePermutation> linePermutations = new List<AccumulatedLinePermutation>();

    public RoofLineType LineType
    {
      get => lineType;
      set => lineType = value;
    }

    public List<string> LineNames
    {
      get => lineNames;
      set => lineNames = value;
    }

    public List<AccumulatedLinePermutation> LinePermutations => linePermutations;

    /// <summary>
    /// The names list is kept by reference; Clear on the new collection changes nothing.
    /// </summary>
    public AutoframeJobPointTypeLineList(RoofLineType type, List<string> names)
    {
      Clear();
      lineType = type;
      lineNames = names;
    }

    /// <summary>
    /// Copies the type, names and lines into fresh lists but not the permutations, which must be
    /// regenerated on the copy.
    /// </summary>
    public AutoframeJobPointTypeLineList(AutoframeJobPointTypeLineList toCopy)
    {
      lineType = toCopy.lineType;
      lineNames.Clear();
      foreach (string lineName in toCopy.lineNames)
        lineNames.Add(lineName);
      Clear();
      foreach (TrussSetGeometricLine setGeometricLine in toCopy)
        Add(setGeometricLine);
    }

    public void GeneratePermutations()
    {
      if (lineNames.Count == 1)
      {
        string lineName = lineNames[0];
        List<AccumulatedLinePermutation> permutations = new List<AccumulatedLinePermutation>();
        if (linePermutations.Count == 0)
        {
          foreach (TrussSetGeometricLine geometricLine in List)
          {
            AccumulatedLinePermutation accumulatedLinePermutation = new AccumulatedLinePermutation();
            accumulatedLinePermutation.Add((object) lineName, (object) geometricLine);
            permutations.Add(accumulatedLinePermutation);
          }
        }
        else
        {
          foreach (TrussSetGeometricLine geometricLine in List)
          {
            foreach (AccumulatedLinePermutation linePermutation in linePermutations)
            {
              // Existing permutations that already bind this name are dropped rather than
              // extended.
              if (!linePermutation.ContainsKey((object) lineName))
              {
                AccumulatedLinePermutation other = new AccumulatedLinePermutation(linePermutation);
                other.Add((object) lineName, (object) geometricLine);
                permutations.Add(other);
              }
            }
          }
        }
        linePermutations = permutations;
      }
      else
        GenerateLinePermutations(lineNames, this, ref linePermutations);
    }

    /// <summary>
    /// Binds names[0] to each line, or to each line not yet used by an existing permutation, then
    /// recurses on the remaining names. Example: names a and b with lines L1, L2 and L3 give 3 and
    /// then 3 × 2 = 6 ordered permutations. With one line and two names, the second level yields
    /// none, so the result is empty.
    /// </summary>
    private void GenerateLinePermutations(
      List<string> names,
      TrussSetGeometricLineCollection lines,
      ref List<AccumulatedLinePermutation> permutations)
    {
      // With no lines or no names left, the list is left unchanged, which ends the recursion after
      // the last name.
      if (((CollectionBase) lines).Count == 0 || names.Count == 0)
        return;
      List<AccumulatedLinePermutation> permutations1 = new List<AccumulatedLinePermutation>();
      string name = names[0];
      List<string> names1 = new List<string>();
      for (int index = 1; index < names.Count; ++index)
        names1.Add(names[index]);
      if (permutations.Count == 0)
      {
        foreach (TrussSetGeometricLine line in (CollectionBase) lines)
        {
          AccumulatedLinePermutation accumulatedLinePermutation = new AccumulatedLinePermutation();
          accumulatedLinePermutation.Add((object) name, (object) line);
          permutations1.Add(accumulatedLinePermutation);
        }
      }
      else
      {
        foreach (AccumulatedLinePermutation permutation in permutations)
        {
          foreach (TrussSetGeometricLine line in (CollectionBase) lines)
          {
            if (!permutation.LinesUsed.ContainsKey((object) line))
            {
              AccumulatedLinePermutation other = new AccumulatedLinePermutation(permutation);
              other.Add((object) name, (object) line);
              permutations1.Add(other);
            }
          }
        }
      }
      permutations = permutations1;
      this.GenerateLinePermutations(names1, lines, ref permutations);
    }
  }
}
