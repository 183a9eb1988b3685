/*
 * Wraps one custom group for the property grid: an editable name, a checkbox choice of member
 * groups, and an auto-expand flag. One constructor loads an existing group key and offers only
 * core-group types as choices. The other starts an unsaved group from a display name, with no key,
 * and offers every group type of the given keys. The selection is a list of group values. It
 * passes through display names whenever the grid reads or writes the Groups picker.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.UI
{
  internal class DisplaySnVCustomGroupProperties : DisplayPropertiesBase
  {
    private ModelDataGroupKey _groupKey;
    /// <summary>
    /// Members of this group; when written through Groups it holds only entries found in
    /// _availableGroups.
    /// </summary>
    private List<Shared.ModelDataGroup> _selectedGroups;
    private List<Shared.ModelDataGroup> _availableGroups;
    private DisplaySnVCustomGroupContainer _parent;
    private string _name;
    private bool _autoExpandGroups;

    [System.ComponentModel.Browsable(false)]
    public ModelDataGroupKey GroupKey { get { return _groupKey; } }

    [System.ComponentModel.Browsable(false)]
    public List<Shared.ModelDataGroup> SelectedGroups { get { return _selectedGroups; } }

    public DisplaySnVCustomGroupProperties(ModelDataGroupKey groupKey, IEnumerable<ModelDataGroupKey> coreGroups, DisplaySnVCustomGroupContainer parent)
    {
      _groupKey = groupKey;
      _name = groupKey.GroupName;
      _parent = parent;
      _autoExpandGroups = groupKey.AutoExpandGroupRows;
      
      _availableGroups = new List<Shared.ModelDataGroup>();
      // Only keys flagged as core groups contribute, each adding its single core type.
      foreach (ModelDataGroupKey key in coreGroups)
      {
        if (key.IsCoreGroup)
          _availableGroups.Add(key.CoreGroupType);
      }

      // Copied into a new list, so edits through Groups leave the key's own group types untouched.
      _selectedGroups = new List<Shared.ModelDataGroup>();
      foreach (Shared.ModelDataGroup mdg in _groupKey.GroupTypes)
        _selectedGroups.Add(mdg);
    }

    public DisplaySnVCustomGroupProperties(string displayName, IEnumerable<ModelDataGroupKey> coreGroups, DisplaySnVCustomGroupContainer parent)
    {
      // A null key marks a group not yet saved, which the create-dockable-view handler checks;
      // _autoExpandGroups stays false here.
      _groupKey = null;
      _name = displayName;
      _parent = parent;

      _availableGroups = new List<Shared.ModelDataGroup>();
      // Unlike the other constructor, every group type of every key is offered, with no core-group
      // filter.
      foreach (ModelDataGroupKey key in coreGroups)
      {
        foreach (Shared.ModelDataGroup mdg in key.GroupTypes)
          _availableGroups.Add(mdg);
      }

      _selectedGroups = new List<Shared.ModelDataGroup>();
    }

    [SortHint((ushort)0)]
    [LocCategory(Strings.ID.DisplaySnVCategory_General)]
    [LocDescription(Strings.ID.DisplaySnVDescription_CustomGroup)]
    public string Name
    {
      get { return _name; }
      set
      {
        string oldValue = _name;

        // Input that is empty after trimming is ignored, so the name is unchanged and no event
        // fires.
        string newValue = value.ToString();
        newValue = newValue.Trim();
        if (newValue.Length > 0)
        {
          // The parent's name list decides the final name, so the stored name can differ from what
          // was typed.
          newValue = UniqueNameHelper.MakeUniqueNewName(newValue, _parent.GetAllPropertyNames());

          _name = newValue;

          TriggerNameChanged(newValue, oldValue);
        }
      }
    }

    [SortHint((ushort)5)]
    [LocCategory(Strings.ID.DisplaySnVCategory_General)]
    [LocDescription(Strings.ID.DisplaySnVDescription_Group__Select__which__views__will__be__included__in__this__custom__group)]
    public CheckBoxPicker Groups
    {
      // Builds a fresh picker on each read from the selected and the available display names.
      get { return new CheckBoxPicker(_selectedGroups.Select(s => s.GetDisplayName()).ToList(), _availableGroups.Select(g => g.GetDisplayName()).ToList()); }
      set
      {
        var v = value.Value;
        // The selection is replaced, not merged. Each chosen name maps to the first available
        // group with that display name. With available A, B, C and chosen names B and X, the
        // selection becomes B alone.
        _selectedGroups.Clear();
        foreach (string s in v)
        {
          foreach (Shared.ModelDataGroup mdg in _availableGroups)
          {
            if (mdg.GetDisplayName() == s)
            {
              _selectedGroups.Add(mdg);
              break;
            }
          }
        }
      }
    }

    [SortHint((ushort)10)]
    [LocDisplayName(Strings.ID.DisplaySnVDisplay_AutoExpandAllGroups)]
    [LocCategory(Strings.ID.DisplaySnVCategory_General)]
    [LocDescription(Strings.ID.DisplaySnVDescription_AutoExpandAllGroups)]
    public bool AutoExpandGroups
    {
      get { return _autoExpandGroups; }
      set
      {
        _autoExpandGroups = value;
      }
    }

    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyName
    {
      get { return Name; }
    }

    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return Strings.Text(Strings.ID.DisplaySnVDisplayType_CustomGroup); }
    }
  }
}
