/*
 * Wraps a grid column's options object and passes each setting through to it. Reads show the live
 * DevExpress values, and writes go to the wrapped object at once. Most settings are plain
 * booleans. AllowSort and AllowGroup instead use the library's DefaultBoolean enum and are
 * converted to and from DevExpress's DefaultBoolean by extension methods.
 */
using LormeNix.DevEx.Structure.Enums;
using DevExpress.XtraGrid.Columns;

namespace LormeNix.DevEx.Structure
{
  public class LormeNixDevExOptionsColumn
  {
    private OptionsColumn _wrappedOptionsColumn;

    /// <summary>
    /// The wrapper keeps the given options object for its whole life and never replaces it.
    /// </summary>
    public LormeNixDevExOptionsColumn(OptionsColumn options)
    {
      _wrappedOptionsColumn = options;
    }

    public bool ShowInCustomizationForm
    {
      get => _wrappedOptionsColumn.ShowInCustomizationForm;
      set => _wrappedOptionsColumn.ShowInCustomizationForm = value;
    }

    public bool ReadOnly
    {
      get => _wrappedOptionsColumn.ReadOnly;
      set => _wrappedOptionsColumn.ReadOnly = value;
    }

    public bool AllowSize
    {
      get => _wrappedOptionsColumn.AllowSize;
      set => _wrappedOptionsColumn.AllowSize = value;
    }

    public bool FixedWidth
    {
      get => _wrappedOptionsColumn.FixedWidth;
      set => _wrappedOptionsColumn.FixedWidth = value;
    }

    public LormeNixDevExDefaultBoolean AllowSort
    {
      get => _wrappedOptionsColumn.AllowSort.ConvertFromDevExpress();
      set => _wrappedOptionsColumn.AllowSort = value.ConvertFromLormeNix();
    }

    public bool AllowShowHide
    {
      get => _wrappedOptionsColumn.AllowShowHide;
      set => _wrappedOptionsColumn.AllowShowHide = value;
    }

    public bool AllowMove
    {
      get => _wrappedOptionsColumn.AllowMove;
      set => _wrappedOptionsColumn.AllowMove = value;
    }

    public bool AllowEdit
    {
      get => _wrappedOptionsColumn.AllowEdit;
      set => _wrappedOptionsColumn.AllowEdit = value;
    }

    public bool AllowFocus
    {
      get => _wrappedOptionsColumn.AllowFocus;
      set => _wrappedOptionsColumn.AllowFocus = value;
    }

    /// <summary>
    /// AllowGroup is converted the same way as AllowSort, through the DefaultBoolean extension
    /// methods in each direction.
    /// </summary>
    public LormeNixDevExDefaultBoolean AllowGroup
    {
      get => _wrappedOptionsColumn.AllowGroup.ConvertFromDevExpress();
      set => _wrappedOptionsColumn.AllowGroup = value.ConvertFromLormeNix();
    }
  }
}
