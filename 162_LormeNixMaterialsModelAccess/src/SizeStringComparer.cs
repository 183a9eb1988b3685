/*
 * Orders size-bearing material names, from odd-size sources or material displays, by parsed size
 * first and by leftover words last. Each name is split on spaces once into a SortData. Its first
 * token that parses as a width-by-depth pair supplies the size and priority, and the remaining
 * tokens are kept for a final word-by-word tie-break. Parsed results are cached per name in a
 * dictionary the instance owns, so a name keeps the width and depth from its first comparison for
 * as long as that instance is used.
 */
namespace LormeNix.Materials.ModelAccess
{
  using System;
  using System.Collections.Generic;
  using Common;
  using Model;

  /// <summary>
  /// Sorts strings containing width and depth values together based on best practices for that type of data.
  /// </summary>
  public sealed class SizeStringComparer
  {
    public SizeStringComparer()
    {
      _sortData = new Dictionary<string, SortData>();
    }

    public int Compare(OddSizeSourceHandle x, OddSizeSourceHandle y)
    {
      return Compare(
        x.Name.Text, x.Width.Value, x.Depth.Value,
        y.Name.Text, y.Width.Value, y.Depth.Value);
    }

    public int Compare(MaterialDisplayHandle x, MaterialDisplayHandle y)
    {
      return Compare(
        x.Name.Text, x.Width.Value, x.Depth.Value,
        y.Name.Text, y.Width.Value, y.Depth.Value);
    }

    /// <summary>
    /// Equal names, including two nulls, return 0 before any parsing, and a null or empty name
    /// sorts before every other name.
    /// </summary>
    private int Compare(string aName, float aWidth, float aDepth, string bName, float bWidth, float bDepth)
    {
      if (aName == bName)
      {
        return 0;
      }
      else if (String.IsNullOrEmpty(aName))
      {
        return -1;
      }
      else if (String.IsNullOrEmpty(bName))
      {
        return 1;
      }
      else
      {
        SortData aData;
        // The cache key is the name alone, so a later call with the same name but a different
        // width or depth reuses the first entry.
        if (_sortData.TryGetValue(aName, out aData) == false)
        {
          aData = new SortData(aName, aWidth, aDepth);
          _sortData.Add(aName, aData);
        }
        SortData bData;
        if (_sortData.TryGetValue(bName, out bData) == false)
        {
          bData = new SortData(bName, bWidth, bDepth);
          _sortData.Add(bName, bData);
        }

        int ret;
        // Whitespace-only names parse as IsNull and sort after real names, since
        // false.CompareTo(true) is -1. Two IsNull entries stop here with 0, so their unset
        // Substrings are never read.
        ret = aData.IsNull.CompareTo(bData.IsNull);
        if (ret != 0 || aData.IsNull)
        {
          return ret;
        }

        // The reversed subtraction puts priority 1 first: "2x4" (whole numbers, 2 ≤ 4) outranks
        // "4x2" or "2.5x4", which both have priority 0.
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

        // When the size matches on both sides, the non-dimension words decide the order.
        return CompareSubstrings(aData, bData, 0);
      }
    }

    private int CompareSubstrings(SortData xData, SortData yData, int offset)
    {
      return CompareSubstrings(xData, yData, offset, Math.Max(xData.Substrings.Length, yData.Substrings.Length) - offset);
    }

    /// <summary>
    /// Compares the words position by position from offset. If every shared position matches, the
    /// shorter list sorts first, e.g. ["Pine"] before ["Pine", "KD"].
    /// </summary>
    private int CompareSubstrings(SortData xData, SortData yData, int offset, int numberOfSubstrings)
    {
      if (numberOfSubstrings <= 0)
      {
        return 0;
      }

      // These two guards only matter for a positive offset; the shown caller passes 0, which no
      // length is below.
      if (xData.Substrings.Length < offset)
      {
        if (yData.Substrings.Length >= offset)
        {
          return -1;
        }
        return 0;
      }

      if (yData.Substrings.Length < offset)
      {
        return 1;
      }

      // switchPoint stops the loop at whichever comes first, the end of the shorter list or the
      // requested end.
      int end = offset + numberOfSubstrings;
      int subLength = Math.Min(xData.Substrings.Length, yData.Substrings.Length);
      int switchPoint = Math.Min(subLength, end);
      for (int i = offset; i < switchPoint; ++i)
      {
        int ret = xData.Substrings[i].CompareTo(yData.Substrings[i]);
        if (ret != 0)
        {
          return ret;
        }
      }
      if (subLength < end)
      {
        return xData.Substrings.Length.CompareTo(yData.Substrings.Length);
      }
      return 0;
    }


    /// <summary>
    /// Parsed form of one name: the size from its first dimension token, or the passed width and
    /// depth if no token parses.
    /// </summary>
    private class SortData
    {
      private readonly double _width;
      private readonly double _depth;
      private readonly int _priority;
      private readonly string[] _substrings;
      private readonly bool _isNull;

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

      public string[] Substrings
      {
        get { return _substrings; }
      }

      public bool IsNull
      {
        get { return _isNull; }
      }

      public SortData(string s, float width, float depth)
      {
        _priority = 0;
        _width = width;
        _depth = depth;
        if (string.IsNullOrWhiteSpace(s))
        {
          _isNull = true;
          return;
        }

        List<String> subStrings = new List<string>();
        bool foundDim = false;
        // Only the first token that parses as dimensions is consumed; later ones, such as a second
        // "2x4", stay as ordinary words.
        foreach (string c in s.Split(' '))
        {
          if (foundDim == false)
          {
            double val;
            double val2;
            int priority;
            foundDim = SpecialNameComparer.TryParseDimensions(c, width, depth, out val, out val2, out priority);
            if (foundDim)
            {
              _priority = priority;
              _width = val;
              _depth = val2;
              continue;
            }
          }
          subStrings.Add(c);
        }
        _substrings = subStrings.ToArray();
      }
    }

    private readonly Dictionary<string, SortData> _sortData;
  }
}
