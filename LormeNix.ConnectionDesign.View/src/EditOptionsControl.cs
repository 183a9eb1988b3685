using System.Collections;
using System.Windows.Forms;

namespace LormeNix.ConnectionDesign.View
{
    /// <summary>
    /// Edits a list of option objects: the list on the left, the selected object's properties on the right.
    /// </summary>
    public class EditOptionsControl : UserControl
    {
        private readonly ListBox _itemList = new ListBox();
        private readonly PropertyGrid _propertyGrid = new PropertyGrid();

        public EditOptionsControl()
        {
            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
            _itemList.Dock = DockStyle.Fill;
            _propertyGrid.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(_itemList);
            split.Panel2.Controls.Add(_propertyGrid);
            Controls.Add(split);
            _itemList.SelectedIndexChanged += (sender, e) => _propertyGrid.SelectedObject = _itemList.SelectedItem;
        }

        /// <summary>
        /// Lists the objects to edit and selects the first.
        /// </summary>
        public void ShowItems(IEnumerable items)
        {
            _itemList.Items.Clear();
            foreach (object item in items)
            {
                _itemList.Items.Add(item);
            }
            _itemList.SelectedIndex = _itemList.Items.Count > 0 ? 0 : -1;
            _propertyGrid.SelectedObject = _itemList.SelectedItem;
        }
    }
}
