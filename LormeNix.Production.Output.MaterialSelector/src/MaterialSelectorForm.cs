using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Materials;

namespace LormeNix.Production.Output.MaterialSelector
{
    /// <summary>
    /// Picks materials for an output scheme from the materials loaded in the library: the names of
    /// those checked when OK is pressed (the inventory names, which the job's members give as
    /// IMaterial.ProductName).
    /// </summary>
    public class MaterialSelectorForm : Form
    {
        private readonly CheckedListBox _materialList = new CheckedListBox();

        public MaterialSelectorForm()
        {
            Text = "Select Materials";
            Width = 360;
            Height = 480;
            StartPosition = FormStartPosition.CenterParent;

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;

            _materialList.Dock = DockStyle.Fill;
            _materialList.CheckOnClick = true;
            _materialList.Items.AddRange(Storage.AllMaterials.Select(m => m.Name)
                .Where(n => !string.IsNullOrWhiteSpace(n)).Distinct().OrderBy(n => n).Cast<object>().ToArray());

            Controls.Add(_materialList);
            Controls.Add(buttons);
        }

        public List<string> SelectedMaterials
        {
            get { return _materialList.CheckedItems.Cast<string>().ToList(); }
        }
    }
}
