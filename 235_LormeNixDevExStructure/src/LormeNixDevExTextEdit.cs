/*
 * Wraps an existing text editor. It forwards selection, text and caret scrolling, and offers a
 * caller-supplied parse hook. The constructor subscribes to the editor's ParseEditValue event.
 * Each parse then calls CustomParseEditValue, if set, with this wrapper as sender and the event
 * arguments wrapped.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using LormeNix.DevEx.Structure.EventArgs;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExTextEdit : LormeNixDevExBaseEdit
	{
        #region Class Members
        private LormeNixDevExCustomFormatEditValueEventHandler _customParseEditValue;
        #endregion

        #region Properties
        internal TextEdit WrappedTextEdit { get { return (TextEdit)WrappedBaseEdit; } }
        #endregion

        public LormeNixDevExTextEdit(TextEdit edit)
            : base(edit)
		{
            edit.ParseEditValue += InternalParseEditValue;
		}

        public LormeNixDevExCustomFormatEditValueEventHandler CustomParseEditValue { get { return _customParseEditValue; } set { _customParseEditValue = value; } }

        #region Event Handlers

		private void InternalParseEditValue(object sender, ConvertEditValueEventArgs e)
		{
            // With no hook set, the editor's own parsing is left untouched.
            if (CustomParseEditValue != null)
            {
                CustomParseEditValue(this, new LormeNixDevExConvertEditValueEventArgs(e));
            }
        }

        #endregion
		
		#region Properties

		public int SelectionStart { get { return WrappedTextEdit.SelectionStart; } set { WrappedTextEdit.SelectionStart = value; } }
		public int SelectionLength { get { return WrappedTextEdit.SelectionLength; } set { WrappedTextEdit.SelectionLength = value; } }
		public void ScrollToCaret()
		{
			WrappedTextEdit.ScrollToCaret();
		}

		/// <summary>
		/// Each read builds a new wrapper around the editor's current mask box.
		/// </summary>
		public LormeNixDevExTextBoxMaskBox MaskBox { get { return new LormeNixDevExTextBoxMaskBox(WrappedTextEdit.MaskBox); } }

        public string Text { get { return WrappedTextEdit.Text; } set { WrappedTextEdit.Text = value; } }
		#endregion
	}
}
