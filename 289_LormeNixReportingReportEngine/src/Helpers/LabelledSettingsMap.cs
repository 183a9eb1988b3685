/*
 * Keeps settings keyed by dotted names, sorted with string.Compare so lookups can use binary
 * search. FilterSettings builds a child map for one segment: the setting named exactly for it
 * moves to the empty key, and settings under it are re-keyed with the segment and separator
 * removed. Example: R01=0 and R01.text1=foo filtered by R01 and . give an empty key=0 and
 * text1=foo.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
  // Maps a set of settings to a key where that key is a dotted name that is expected to mirror a path in a layout.
  // For example, { "R01", 0 }, { "R01.text1", "foo" }, { "1_a.2_b.son_w_a_c", true } arranged along a layout hierarchy.
  // Could be... "MainReport" = true, "MainReport.MicrogramDescription" = 4.5
  public class LabelledSettingsMap<T> : IEnumerable<KeyValuePair<string, T>>
  {
    private List<KeyValuePair<string, T>> _sortedSettings;

    /// <summary>
    /// Compares keys only, so searches can pass a pair holding a default value.
    /// </summary>
    private static IComparer<KeyValuePair<string, T>> _indexComparer = new SettingComparer();

    /// <summary>
    /// Builds a new array of values in sorted key order on each read.
    /// </summary>
    public T[] Settings
    {
      get
      {
        int i = 0;
        var settings = new T[_sortedSettings.Count];
        foreach (var kvp in _sortedSettings)
          settings[i++] = kvp.Value;
        return settings;
      }
    }

    public IEnumerator<KeyValuePair<string, T>> GetEnumerator()
    {
      return _sortedSettings.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _sortedSettings.GetEnumerator();
    }

    public LabelledSettingsMap(IEnumerable<KeyValuePair<string, T>> settings)
    {
      if (settings != null)
      {
        _sortedSettings = new List<KeyValuePair<string, T>>(settings);
        _sortedSettings.Sort(_indexComparer);
      }
      else
        _sortedSettings = new List<KeyValuePair<string, T>>();
    }

    /// <summary>
    /// Entries are appended in the parent's sorted order and the list is not re-sorted afterwards.
    /// </summary>
    private LabelledSettingsMap(LabelledSettingsMap<T> parentMap, string subreportName, string pathSeparator)
    {
      _sortedSettings = new List<KeyValuePair<string, T>>();

      T exactMatch;
      if (parentMap.TryGetSetting(subreportName, out exactMatch))
        _sortedSettings.Add(new KeyValuePair<string, T>(string.Empty, exactMatch));

      int matchIndex;
      // Appending the separator keeps R01 from matching a sibling such as R010.
      var subreportPath = (subreportName + pathSeparator);
      if (parentMap.TryFindFirstMatching(subreportPath, out matchIndex))
      {
        // Add all remaining items with the specific path segment removed.
        for (; matchIndex < parentMap._sortedSettings.Count; ++matchIndex)
        {
          var origRow = parentMap._sortedSettings[matchIndex];
          if (!origRow.Key.StartsWith(subreportPath))
            break;

          var strippedSegment = origRow.Key.Substring(subreportPath.Length);
          _sortedSettings.Add(new KeyValuePair<string, T>(strippedSegment, origRow.Value));
        }
      }
    }

    /// <summary>
    /// With duplicate keys, the binary search may return the value of any one of them.
    /// </summary>
    public bool TryGetSetting(string settingName, out T setting)
    {
      if (_sortedSettings != null)
      {
        // Binary search it
        var matchIndex = _sortedSettings.BinarySearch(new KeyValuePair<string, T>(settingName, default(T)), _indexComparer);
        if (matchIndex >= 0)
        {
          setting = _sortedSettings[matchIndex].Value;
          return true;
        }
      }

      setting = default(T);
      return false;
    }

    public LabelledSettingsMap<T> FilterSettings(string subreportName, string pathSeparator)
    {
      return new LabelledSettingsMap<T>(this, subreportName, pathSeparator);
    }

    /// <summary>
    /// A missing prefix gives the complement of the insertion point, which is the first key sorting
    /// after it; the filtering constructor scans on from there while keys keep the prefix.
    /// </summary>
    private bool TryFindFirstMatching(string prefix, out int index)
    {
      if (_sortedSettings != null)
      {
        index = _sortedSettings.BinarySearch(new KeyValuePair<string, T>(prefix, default(T)), _indexComparer);
        if (index < 0)
          index = ~index; // Not found, get the complement.

        if (index < _sortedSettings.Count)
        {
          return _sortedSettings[index].Key.StartsWith(prefix);
        }
      }

      index = 0;
      return false;
    }

    class SettingComparer : IComparer<KeyValuePair<string, T>>
    {
      #region IComparer<KeyValuePair<T,D>> Members

      public int Compare(KeyValuePair<string, T> lhs, KeyValuePair<string, T> rhs)
      {
        // Culture-sensitive comparison using the current culture, not ordinal.
        return string.Compare(lhs.Key, rhs.Key);
      }

      #endregion
    }

    public override string ToString()
    {
      if (_sortedSettings == null || _sortedSettings.Count < 1)
      {
        return "No Settings.";
      }
      return string.Format("{0} Labelled Settings.", _sortedSettings.Count);
    }
  }
}
