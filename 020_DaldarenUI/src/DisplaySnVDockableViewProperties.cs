/*
 * Wraps one dockable view for the property grid, with a name kept unique within its parent
 * container and an auto-expand flag. Both values start from the given group key, which is kept as
 * passed and read back through GroupKey.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;
using System;

namespace Daldaren.UI
{
  internal class DisplaySnVDockableViewProperties : DisplayPropertiesBase
  {
    private ModelDataGroupKey _groupKey;
    private DisplaySnVDockableViewContainer _parent;
    private string _name;
    private bool _autoExpandGroups;

    [System.ComponentModel.Browsable(false)]
    public ModelDataGroupKey GroupKey { get { return _groupKey; } }

    public DisplaySnVDockableViewProperties(ModelDataGroupKey groupKey, DisplaySnVDockableViewContainer parent)
    {
      _groupKey = groupKey;
      _name = groupKey.GroupName;
      _autoExpandGroups = groupKey.AutoExpandGroupRows;
      _parent = parent;
    }

    [SortHint((ushort)0)]
    [LocCategory(Strings.ID.DisplaySnVCategory_General)]
    [LocDescription(Strings.ID.DisplaySnVDescription_DockableView)]
    public string Name
    {
      get { return _name; }
      set
      {
        string oldValue = _name;

        // Input that is empty after trimming is ignored. Otherwise the name is made unique among
        // the parent's non-deleted names, which include this view's own current name. The change
        // event gets the new name first, then the old.
        string newValue = value.ToString();
        newValue = newValue.Trim();
        if (newValue.Length > 0)
        {
          newValue = UniqueNameHelper.MakeUniqueNewName(newValue, _parent.GetAllPropertyNames());

          _name = newValue;

          TriggerNameChanged(newValue, oldValue);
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
        // Stored only in this wrapper; nothing here writes it back into the group key.
        _autoExpandGroups = value;
      }
    }

    #region IDisplayProperties

    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return Strings.Text(Strings.ID.DisplaySnVDisplayType_DockableView); }
    }

    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyName
    {
      get { return Name; }
    }

    #endregion
  }
}
