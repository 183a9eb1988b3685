using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The property grid's editor of a truss's notes (engineering, shop): a dialog with the
	/// note's lines, which gives the text typed on OK and the note unchanged on Cancel.
	/// </summary>
	public class NoteEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (Form form = new Form())
			using (TextBox text = new TextBox())
			using (Button ok = new Button())
			using (Button cancel = new Button())
			{
				form.Text = context?.PropertyDescriptor?.DisplayName ?? string.Empty;
				form.ClientSize = new Size(400, 240);
				form.StartPosition = FormStartPosition.CenterParent;
				text.Multiline = true;
				text.AcceptsReturn = true;
				text.ScrollBars = ScrollBars.Vertical;
				text.SetBounds(8, 8, 384, 188);
				text.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				text.Text = value as string ?? string.Empty;
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				ok.SetBounds(236, 204, 75, 23);
				ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				cancel.Text = "Cancel";
				cancel.DialogResult = DialogResult.Cancel;
				cancel.SetBounds(317, 204, 75, 23);
				cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				form.Controls.AddRange(new Control[] { text, ok, cancel });
				form.CancelButton = cancel;
				return form.ShowDialog() == DialogResult.OK ? text.Text : value;
			}
		}
	}
}
