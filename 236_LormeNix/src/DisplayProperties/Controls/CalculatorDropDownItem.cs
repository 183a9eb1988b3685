/*
 * Represents one row of the calculator drop-down, either a value row (standard or user) or a
 * command row with an image. The value constructor sets the standard and user flags as opposites
 * and adds the pin and remove cells. The command constructor stores a command order, and IsCommand
 * tests that order. TopPosition marks the rows that the list keeps above the rest.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LormeNix.DisplayProperties.Controls {
  internal class CalculatorDropDownItem : ListViewItem {
    private int _commandOrder = -1;
    private Image _image;
    private bool _isStandardValue;
    private bool _isUserValue;
    private bool _pinned;
    private float _value;

    public CalculatorDropDownItem(float value, string text, bool isPinned = false, bool isStandardValue = false) {
      this.Text = text;
      this._value = value;
      this._isStandardValue = isStandardValue;
      this._isUserValue = !isStandardValue;
      // Standard values always start unpinned, whatever isPinned says; the Pinned setter can still
      // change this later.
      this._pinned = isPinned && !isStandardValue;
      this._commandOrder = -1;
      // Two empty subitems give the row cells in the pin and remove columns, which the owner-draw
      // code paints with icons.
      this.SubItems.AddRange(new String[] { "", "" });
    }

    /// <summary>
    /// Command rows get no subitems and keep Value at zero; a commandOrder of -1 or lower would
    /// stop the row from counting as a command.
    /// </summary>
    public CalculatorDropDownItem(String text, Image image, int commandOrder) {
      this._image = image;
      this._commandOrder = commandOrder;
      this.Text = text;
    }

    public Boolean IsCommand {
      get {
        return this._commandOrder > -1;
      }
    }

    public Int32 CommandOrder {
      get {
        return _commandOrder;
      }
    }

    public Image Image {
      get {
        return this._image;
      }
    }

    public Boolean IsStandardValue {
      get { return this._isStandardValue; }
      set { this._isStandardValue = value; }
    }

    public Boolean IsUserValue {
      get { return this._isUserValue; }
      set { this._isUserValue = value; }
    }

    public Boolean Pinned {
      get { return this._pinned; }
      set { this._pinned = value; }
    }

    /// <summary>
    /// Pinned, standard and command rows all belong to the top block; an unpinned user value gives
    /// false and sorts below the boundary line.
    /// </summary>
    public Boolean TopPosition {
      get { return (this._pinned || this._isStandardValue || this.IsCommand); }
    }

    public Single Value {
      get { return this._value; }
      set { this._value = value; }
    }
  }
}
