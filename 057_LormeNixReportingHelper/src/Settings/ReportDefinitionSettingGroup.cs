/*
 * Holds the settings of one report item path as a named group, keeps them ordered by definition
 * sequence and links each setting to the setting that controls it. Settings come in through
 * AddSetting, through merging or inheriting from another group matched on definition Id, or
 * through cloning, and can be narrowed by shared definition id or by name. Compile sorts the list,
 * sets every setting's Parent to this group and resolves each ControllingSettingId against the Ids
 * in the group. Cloning and both filters call Compile themselves; AddSetting, Update and the
 * combine methods do not.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Linq;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Enums;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Helper.Helpers;
using LormeNix.Reporting.ReportEngine.Core.DataPlugins;
using LormeNix.Reporting.SystemHelper;
using CoreBase = LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.Helper.Settings
{
  public class ReportDefinitionSettingGroup : ICloneable
  {
    #region Fields
    public const string ReportSettingGroupType = "Report Settings";
    public const string SharedSettingGroupType = "Shared Settings";
    public const string PrerequisiteSettingsGroupType = "ProcessingCommand";

    private string _reportItemPath;
    private string _description;
    private string _groupType;
    private List<ReportDefinitionSetting> _settings;
    private CoreBase.SettingAndParameterMode _settingAndParameterMode;
    private string _displayName;
    private int _sortOrder;
    #endregion Fields

    #region Properties
    public string ReportItemPath
    {
      get => _reportItemPath;
      internal set => _reportItemPath = value;
    }

    public string Description
    {
      get => _description;
      set => _description = value;
    }

    public bool IsSharedSettings => _groupType == SharedSettingGroupType;
    public string GroupType
    {
      get { return _groupType;}
      // Blank or null input falls back to ReportSettingGroupType, but the constructors write
      // _groupType directly, so a null passed there stays null and IsSharedSettings is then false.
      set { _groupType = string.IsNullOrWhiteSpace(value) ? ReportSettingGroupType : value; }
    }

    /// <summary>
    /// Stops at the first initialised setting; an empty group gives false.
    /// </summary>
    public bool HasInitialisedSettings
    {
      get
      {
        foreach (ReportDefinitionSetting setting in _settings)
        {
          if (setting.IsInitialised)
          {
            return true;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Counts only initialised settings, not list entries: five settings with two initialised give
    /// 2.
    /// </summary>
    public int Count
    {
      get
      {
        int initialisedCount = 0;
        foreach (ReportDefinitionSetting setting in _settings)
        {
          if (setting.IsInitialised)
          {
            initialisedCount++;
          }
        }

        return initialisedCount;
      }
    }

    /// <summary>
    /// Returns the live list typed as IEnumerable, so callers see later adds, removals and sorting.
    /// </summary>
    public IEnumerable<ReportDefinitionSetting> Settings => _settings;
    public string DisplayName => _displayName;

    public int SortOrder
    {
      get { return _sortOrder; }
      set { _sortOrder = value; }
    }

    public CoreBase.SettingAndParameterMode SettingAndParameterMode => _settingAndParameterMode;
    #endregion Properties

    #region Construction
    /// <summary>
    /// DisplayName is already resolved here, so passing it through keeps it unless it is blank.
    /// Each setting is cloned, and Compile then re-parents the clones and points ControllingSetting
    /// at clones inside this group instead of at settings of the source group.
    /// </summary>
    private ReportDefinitionSettingGroup(ReportDefinitionSettingGroup groupToClone) :
      this(groupToClone.ReportItemPath, groupToClone.GroupType, groupToClone.DisplayName) //NOT SortOrder
    {
      _description = groupToClone._description;
      _sortOrder = groupToClone._sortOrder;

      _settingAndParameterMode = groupToClone.SettingAndParameterMode;
      foreach (ReportDefinitionSetting setting in groupToClone.Settings)
      {
        _settings.Add(setting.Clone() as ReportDefinitionSetting);
      }

      Compile();
    }

    public ReportDefinitionSettingGroup(string reportItemPath) : this(reportItemPath, ReportSettingGroupType, null)
    {
    }

    public ReportDefinitionSettingGroup(string reportItemPath, string groupType) : this(reportItemPath, groupType, null)
    {
    }

    /// <summary>
    /// A null displayName becomes a symbol made from reportItemPath. SettingAndParameterMode keeps
    /// its default until one of the InitialiseSettingAndParameterMode overloads runs.
    /// </summary>
    public ReportDefinitionSettingGroup(string reportItemPath, string groupType, string displayName)
    {
      _reportItemPath = reportItemPath;
      _description = string.Empty;
      _groupType = groupType;
      _settings = new List<ReportDefinitionSetting>();

      UpdateDisplayName(displayName);
    }
    #endregion Construction

    #region Groups
    /// <summary>
    /// Only sets Parent and appends; the list is not re-sorted, controlling references are not
    /// wired and a duplicate Id is not rejected until Compile runs.
    /// </summary>
    public void AddSetting(ReportDefinitionSetting setting)
    {
      setting.Parent = this;
      _settings.Add(setting);
    }

    /// <summary>
    /// True when at least one matched setting's Merge reported a change.
    /// </summary>
    public bool MergeSettings(ReportDefinitionSettingGroup groupToMerge)
    {
      return CombineSettings(groupToMerge, true);
    }


    public void InheritSettings(ReportDefinitionSettingGroup groupToInherit)
    {
      CombineSettings(groupToInherit, false);
    }

    /// <summary>
    /// Keeps only settings whose SharedDefinitionId is in the set; settings without one are always
    /// removed. The index advances only on a keep, because RemoveAt shifts the next item into slot
    /// i. Example: [A(g1), B(none), C(g2)] with {g1}: A kept, i=1; B removed; C moves to 1 and is
    /// removed; result [A].
    /// </summary>
    public void FilterSettings(HashSet<Guid> allowedSettingIds)
    {
      for (var i = 0; i < _settings.Count;)
      {
        var setting = _settings[i];
        
        if (setting.Definition.SharedDefinitionId.HasValue &&
            allowedSettingIds.Contains(setting.Definition.SharedDefinitionId.Value))
        {
          i++;
          continue;
        }

        // Remove, do not increment iterator
        _settings.RemoveAt(i);
      }

      Compile();
    }

    /// <summary>
    /// Walks backwards so RemoveAt never shifts an unvisited item. Keeps only settings with no
    /// SharedDefinitionId whose definition Id is in the set.
    /// </summary>
    public void FilterSettings(HashSet<string> allowedSettingNames)
    {
      for (var i = _settings.Count - 1; i >= 0; i--)
      {
        var setting = _settings[i];

        if (setting.Definition.SharedDefinitionId.HasValue ||
            !allowedSettingNames.Contains(setting.Definition.Id))
        {
          _settings.RemoveAt(i);
        }
      }

      Compile();
    }

    /// <summary>
    /// Matched settings take the update's value when it is initialised and are reset otherwise. The
    /// list is not recompiled afterwards.
    /// </summary>
    public void Update(ReportDefinitionSettingGroup updateGroup)
    {
      IEnumerable<KeyValuePair<ReportDefinitionSetting, ReportDefinitionSetting>> map =
        MergeHelper.Match<ReportDefinitionSetting>(_settings, updateGroup._settings, ReportDefinitionSettingIdComparer.Instance);
      foreach (KeyValuePair<ReportDefinitionSetting, ReportDefinitionSetting> setting in map)
      {
        if (setting.Value.IsInitialised)
        {
          setting.Key.Value = setting.Value.Value;
        }
        else
        {
          setting.Key.Reset();
        }
      }
    }

    /// <summary>
    /// Run after the list changes, so that order, Parent and controlling references agree with the
    /// current contents.
    /// </summary>
    public void Compile()
    {
      // Sort settings prior to compile
      _settings.Sort(ReportDefinitionSettingComparer.Instance);

      // Create the dictionary for the fast source lookups
      var settingIdMap = new SortedDictionary<string, ReportDefinitionSetting>();
      foreach (ReportDefinitionSetting setting in _settings)
      {
        setting.Parent = this;
        // With duplicate Ids the later one in sorted order overwrites the earlier, so it becomes
        // the controlling source.
        settingIdMap[setting.Definition.Id] = setting;
      }

      // Wire up references
      foreach (ReportDefinitionSetting setting in _settings)
      {
        // A setting with no ControllingSettingId keeps whatever ControllingSetting it already had.
        if (!string.IsNullOrEmpty(setting.Definition.ControllingSettingId))
        {
          if (settingIdMap.TryGetValue(setting.Definition.ControllingSettingId, out ReportDefinitionSetting source))
          {
            setting.ControllingSetting = source;
          }
          else
          {
            // An Id naming a setting outside this group clears the reference; it is not kept
            // pointing at an old object.
            setting.ControllingSetting = null;
          }
        }
      }
    }

    public static string DefineDisplayName(string displayName, string name)
    {
      return string.IsNullOrWhiteSpace(displayName)
        ? SymbolHelper.MakeDisplaySymbol(name)
        : displayName;
    }

    public void UpdateDisplayName(string newDisplayName)
    {
      _displayName = DefineDisplayName(newDisplayName, _reportItemPath);
    }

    public void InitialiseUiLocalization(CoreBase.ReportDefn reportDefinition)
    {
      foreach (ReportDefinitionSetting setting in _settings)
      {
        setting.InitialiseUiLocalization(reportDefinition);
      }
    }

    public void ClearUiLocalization()
    {
      foreach (ReportDefinitionSetting setting in _settings)
      {
        setting.ClearUiLocalization();
      }
    }

    public void InitialiseSettingAndParameterMode(CoreBase.ReportDefn reportDefinition)
    {
      // Only stores the mode; the settings are not touched.
      _settingAndParameterMode = reportDefinition.SettingAndParameterMode;
    }

    public void InitialiseSettingAndParameterMode(CoreBase.SettingAndParameterMode settingAndParameterMode)
    {
      _settingAndParameterMode = settingAndParameterMode;
    }
    #endregion Groups

    #region Common
    /// <summary>
    /// Merge reports true only if some Merge call changed something. Inherit reports true whenever
    /// at least one pair matched, so false there means no Ids matched.
    /// </summary>
    public bool CombineSettings(ReportDefinitionSettingGroup groupToCombine, bool isMerge)
    {
      bool combined = false;
      IEnumerable<KeyValuePair<ReportDefinitionSetting, ReportDefinitionSetting>> map =
        MergeHelper.Match<ReportDefinitionSetting>(_settings, groupToCombine._settings, ReportDefinitionSettingIdComparer.Instance);
      foreach (KeyValuePair<ReportDefinitionSetting, ReportDefinitionSetting> setting in map)
      {
        if (isMerge)
        {
          combined |= setting.Key.Merge(setting.Value);
        }
        else
        {
          setting.Key.Inherit(setting.Value);
          combined = true;
        }
      }

      return combined;
    }

    public override string ToString()
    {
      return _reportItemPath;
    }
    #endregion Common

    #region ICloneable Members

    /// <summary>
    /// Deep copy: a new group holding cloned settings, wired among themselves.
    /// </summary>
    public object Clone()
    {
      return new ReportDefinitionSettingGroup(this);
    }

    #endregion

    /// <summary>
    /// Orders by Definition.Sequence ascending. List.Sort is not stable, so settings with equal
    /// sequence may change relative order on every Compile.
    /// </summary>
    private class ReportDefinitionSettingComparer : IComparer<ReportDefinitionSetting>
    {
      public static readonly ReportDefinitionSettingComparer Instance = new ReportDefinitionSettingComparer();
      private ReportDefinitionSettingComparer()
      {
      }

      public int Compare(ReportDefinitionSetting lhs, ReportDefinitionSetting rhs)
      {
        int left = lhs.Definition.Sequence;
        int right = rhs.Definition.Sequence;
        if (left == right)
        {
          return 0;
        }
        else if (left >= right)
        {
          return 1;
        }
        else
        {
          return -1;
        }
      }
    }

    private class ReportDefinitionSettingIdComparer : IComparer<ReportDefinitionSetting>
    {
      public static readonly ReportDefinitionSettingIdComparer Instance = new ReportDefinitionSettingIdComparer();
      private ReportDefinitionSettingIdComparer()
      {
      }

      private static string GetId(ReportDefinitionSetting setting)
      {
        // A null setting or a null Definition is treated as an empty Id, which sorts before any
        // other Id.
        return setting?.Definition == null ? string.Empty : setting.Definition.Id;
      }

      public int Compare(ReportDefinitionSetting lhs, ReportDefinitionSetting rhs)
      {
        string left = GetId(lhs);
        string right = GetId(rhs);
        // Uses culture-sensitive comparison under the current culture, so Ids are matched by that
        // ordering rather than ordinal bytes.
        return string.Compare(left, right);
      }
    }
  }
}
