using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace LormeNix.PlugIn.PanelExportShared.Forms
{
    /// <summary>
    /// A dialog that serves as the editor service of a picker (the output dialogs' distance
    /// calculator): <see cref="DropDownControl"/> shows the picker in the dialog until the picker
    /// calls <see cref="CloseDropDown"/> or the dialog is closed.
    /// </summary>
    public class PropertyEditorForm : Form, IWindowsFormsEditorService
    {
        public PropertyEditorForm()
        {
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
        }

        public void DropDownControl(Control control)
        {
            if (control is Form form)
            {
                form.TopLevel = false;
                form.FormBorderStyle = FormBorderStyle.None;
            }
            control.Location = new System.Drawing.Point(0, 0);
            Controls.Add(control);
            ClientSize = control.Size;
            control.Visible = true;
            ShowDialog();
            Controls.Remove(control);
        }

        public void CloseDropDown()
        {
            Close();
        }

        public DialogResult ShowDialog(Form dialog)
        {
            return dialog.ShowDialog(this);
        }
    }
}
