/*
 * Wraps one search-and-view filter for the property grid. Its name starts as the filter's own name
 * and stays unique among the parent's filters. The filter object is kept as given and read back
 * through Filter; renaming changes only this wrapper's name.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.UI
{
  internal class DisplaySnVFilterProperties : DisplayPropertiesBase
  {
    private SearchAndViewFilter _filter;
    private DisplaySnVFilterContainer _parent;
    private string _name;

    [System.ComponentModel.Browsable(false)]
    public SearchAndViewFilter Filter { get { return _filter; } }

    public DisplaySnVFilterProperties(SearchAndViewFilter filter, DisplaySnVFilterContainer parent)
    {
      // Subscribes to this item's own ItemMoved event before any field is set.
      Initialize();
      _filter = filter;
      _name = filter.FilterName;
      _parent = parent;
    }

    [SortHint((ushort)0)]
    [LocCategory(Strings.ID.DisplaySnVCategory_General)]
    [LocDescription(Strings.ID.DisplaySnVDescription_Filter)]
    public string Name
    {
      get { return _name; }
      set
      {
        string oldValue = _name;

        // Blank input after trimming is ignored. The helper checks the new name against the
        // parent's non-deleted names, so typing "Main" while another filter is "Main" stores a
        // different name.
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

    private void Initialize()
    {
      ItemMoved += ItemMovedHandler;
    }

    #region IDisplayProperties

    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyName
    {
      get { return Name; }
    }

    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return Strings.Text(Strings.ID.DisplaySnVDisplayType_Filter); }
    }

    #endregion

    private bool ItemMovedHandler(IDisplayProperties props, int fromIndex, int toIndex)
    {
      // Reorders this item's children and returns ReOrderChild's result.
      return ReOrderChild(props, fromIndex, toIndex);
    }
  }
}
