/*
 * Small Windows Forms helpers: a combo box item that displays its Text, and a tree node carrying
 * its own combo box.
 */
using Daldaren.Hangers;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System.Windows.Forms;

namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting
{
  internal class ComboBoxItem
  {
    public string Text { get; set; }
    public object Value { get; set; }

    public override string ToString()
    {
      return Text;
    }
  }

  public class DropDownTreeNode : TreeNode
  {
    private ComboBox _comboBox = new ComboBox();
    public DropDownTreeNode() : base()
    {
    }

    public ComboBox ComboBox 
    {
      get
      {
        // The style is set to DropDown on every read, so the box stays editable.
        _comboBox.DropDownStyle = ComboBoxStyle.DropDown;
        return _comboBox;
      }
    }
  }

}
