/*
 * Orders materials named with species, size and grade: first by species text, then by the size
 * parsed from the name, then by grade, and finally by the full name. Size comes from a SortData
 * that takes the first space-separated token of the form "<number>x<number>". Whole-number pairs
 * whose width is no greater than their depth rank ahead of other sizes. SizeStringComparer also
 * calls TryParseDimensions, so changing its parsing or priority rule changes both orderings.
 */
namespace LormeNix.Materials.ModelAccess
{
  using System;
  using Common;
  using Model;

  public static class SpecialNameComparer
  {
    public static int Compare(ISpecialNameItem x, ISpecialNameItem y)
    {
      // Reference equality catches the same item and two nulls; a null item sorts first.
      if (x == y)
      {
        return 0;
      }
      if (x == null)
      {
        return -1;
      }
      if (y == null)
      {
        return 1;
      }

      return Compare(
        x.SortData, x.Species, x.Name.Text, x.Grade,
        y.SortData, y.Species, y.Name.Text, y.Grade);
    }

    public static int Compare(TimberHandle x, TimberHandle y)
    {
      return Compare(
        x.NameSortData, x.SpeciesAbbr, x.OriginalName, new GradeCell(x.Grade),
        y.NameSortData, y.SpeciesAbbr, y.OriginalName, new GradeCell(y.Grade));
    }

    public static int Compare(SortData xSortData, string xSpecies, string xName, GradeCell xGrade,
                              SortData ySortData, string ySpecies, string yName, GradeCell yGrade)
    {
      // If they're the exact same name, bail.
      if (xName == yName)
      {
        // Matching names return 0 even when species, size or grade differ.
        return 0;
      }

      int sortValue;

      // Sort by species first.
      sortValue = String.Compare(xSpecies, ySpecies);
      if (sortValue != 0)
      {
        return sortValue;
      }

      // Then by size.
      sortValue = CompareSize(xSortData, ySortData);
      if (sortValue != 0)
      {
        return sortValue;
      }

      // Then by grade.
      sortValue = xGrade.CompareTo(yGrade);
      if (sortValue != 0)
      {
        return sortValue;
      }

      // Then by anything else.
      sortValue = String.Compare(xName, yName);
      return sortValue;
    }

    /// <summary>
    /// Missing size data (a null or whitespace name) sorts after parsed sizes. Otherwise higher
    /// priority comes first, then smaller width, then smaller depth, and two IsNull entries compare
    /// equal.
    /// </summary>
    public static int CompareSize(SortData aData, SortData bData)
    {
      int ret;
      ret = aData.IsNull.CompareTo(bData.IsNull);
      if (ret != 0 || aData.IsNull)
      {
        return ret;
      }

      ret = bData.Priority - aData.Priority;
      if (ret != 0)
      {
        return ret;
      }

      ret = aData.Width.CompareTo(bData.Width);
      if (ret != 0)
      {
        return ret;
      }

      ret = aData.Depth.CompareTo(bData.Depth);
      if (ret != 0)
      {
        return ret;
      }
      return 0;
    }

    public static bool TryParseDimensions(string s, float w, float d, out double x, out double y, out int priority)
    {
      // The search ignores case, so "2X4" parses too. An index of 0 (a token starting with x) or
      // -1 (no x) fails, and an empty right side such as "2x" fails in TryParseDimensionValue.
      int separatorIdx = s.IndexOf("x", StringComparison.InvariantCultureIgnoreCase);
      bool isWidthWhole;
      bool isDepthWhole;
      if (separatorIdx > 0 && separatorIdx < s.Length
        && TryParseDimensionValue(s.Substring(0, separatorIdx), w, out x, out isWidthWhole)
        && TryParseDimensionValue(s.Substring(separatorIdx + 1), d, out y, out isDepthWhole))
      {
        // Example: "2x4" gives x=2 and y=4, both whole and 2 ≤ 4, so priority is 1; "4x2" and
        // "1.5x4" get 0.
        priority = (isWidthWhole && isDepthWhole && Math.Round(x) <= Math.Round(y)) ? 1 : 0;
        return true;
      }

      // On failure the outputs fall back to the caller's width and depth, so callers can use them
      // unchanged.
      x = w;
      y = d;
      priority = 0;
      return false;
    }

    private static bool TryParseDimensionValue(string s, float v, out double value, out bool isWhole)
    {
      if (string.IsNullOrWhiteSpace(s) == false)
      {
        int d;
        // Integer parsing is tried first, so only whole-number text sets isWhole. "3.5" falls
        // through to double parsing, which follows the current culture's number format.
        if (Int32.TryParse(s, out d))
        {
          value = d;
          isWhole = true;
          return true;
        }
        if (Double.TryParse(s, out value))
        {
          isWhole = false;
          return true;
        }
      }
      value = v;
      isWhole = false;
      return false;
    }

    /// <summary>
    /// Holds the size parsed from a material name; Size is the matched token text, or empty when no
    /// token parses.
    /// </summary>
    public class SortData
    {
      private readonly string _size;
      private readonly double _width;
      private readonly double _depth;
      private readonly int _priority;
      private readonly bool _isNull;

      public string Size
      {
        get { return _size; }
      }

      public double Width
      {
        get { return _width; }
      }

      public double Depth
      {
        get { return _depth; }
      }

      public int Priority
      {
        get { return _priority; }
      }

      public bool IsNull
      {
        get { return _isNull; }
      }

      public SortData(string materialName, float width, float depth)
      {
        _size = string.Empty;
        _priority = 0;
        _width = width;
        _depth = depth;
        if (string.IsNullOrWhiteSpace(materialName))
        {
          _isNull = true;
          return;
        }

        foreach (string c in materialName.Split(' '))
        {
          double val;
          double val2;
          int priority;
          if (TryParseDimensions(c, width, depth, out val, out val2, out priority))
          {
            _size = c;
            _priority = priority;
            _width = val;
            _depth = val2;
            return;
          }
        }
      }
    }
  }
}
