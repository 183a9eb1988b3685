using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The property grid's editor of a truss mod file's path (planes and trusses): a file dialog
    /// that starts at the current file and gives the file picked, or the path unchanged when the
    /// user cancels (328's type map puts it in Shared).
    /// </summary>
    public class TModFileNameEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.CheckFileExists = true;
                dialog.FileName = value as string ?? string.Empty;
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : value;
            }
        }
    }
}
