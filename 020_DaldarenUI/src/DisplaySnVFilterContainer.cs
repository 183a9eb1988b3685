/*
 * Holds the dialog's filters, one properties item per filter in input order. It handles its own
 * ItemMoved event so items can be reordered. It also lists live names for the uniqueness check
 * made on rename.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;
using System.Collections;
using System.Collections.Generic;

namespace Daldaren.UI
{
  internal class DisplaySnVFilterContainer : PropertyGridListContainer
  {
    public DisplaySnVFilterContainer(IEnumerable<SearchAndViewFilter> filters)
    {
      Initialize();

      foreach (SearchAndViewFilter filter in filters)
      {
        DisplaySnVFilterProperties filterProps = new DisplaySnVFilterProperties(filter, this);
        Add(filterProps);
      }
    }

    private void Initialize()
    {
      // Subscribing here lets a move request reorder the children through ReOrderChild.
      ItemMoved += ItemMovedHandler;
    }

    public ArrayList GetAllPropertyNames()
    {
      ArrayList nameList = new ArrayList();
      // Items marked deleted are skipped, so their names can be reused.
      foreach (DisplayPropertiesBase filterProp in this)
      {
        if (filterProp.PropertyState != LormeNix.DisplayProperties.DisplayPropertiesState.Deleted)
          nameList.Add(filterProp.DisplayPropertyName);
      }
      return nameList;
    }

    #region IDisplayProperties

    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      get { return DisplayPropertyName; }
    }

    [System.ComponentModel.Browsable(false)]
    public override string DisplayPropertyName
    {
      get { return Strings.Text(Strings.ID.DisplaySnVCategory_Filters); }
    }

    #endregion

    private bool ItemMovedHandler(IDisplayProperties props, int fromIndex, int toIndex)
    {
      // The flag returned is ReOrderChild's result, passed back to whoever raised the move.
      return ReOrderChild(props, fromIndex, toIndex);
    }
  }
}
