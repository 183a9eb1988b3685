namespace LormeNix.DevEx.Structure
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid;
    using System.Windows.Forms;

    public class LormeNixDevExBaseEdit
    {
        /// <summary>
        /// The editor is supplied by the caller and kept; this wrapper only adds handlers.
        /// </summary>
        private DevExpress.XtraEditors.BaseEdit _baseEdit;
        private MouseEventHandler _customMouseUp;
        private LormeNixDevExEventHandler _lormeNixDevExpressEventHandler;

        public bool ReadOnly
        {
            get
            {
                return this._baseEdit.ReadOnly;
            }
            set
            {
                this._baseEdit.ReadOnly = value;
            }
        }

        internal DevExpress.XtraEditors.BaseEdit WrappedBaseEdit
        {
            get
            {
                return this._baseEdit;
            }
        }

        /// <summary>
        /// Handlers are attached once and never removed, so the editor keeps this wrapper reachable
        /// for its lifetime.
        /// </summary>
        internal LormeNixDevExBaseEdit(BaseEdit baseEdit)
        {
            this._baseEdit = baseEdit;
            this._baseEdit.DoubleClick += new System.EventHandler(InternalDoubleClick);
            this._baseEdit.MouseUp += new MouseEventHandler(this.InternalCustomMouseUp);
        }

        /// <summary>
        /// Exposes the MouseUp event.
        /// </summary>
        public MouseEventHandler MouseUp
        {
            get
            {
                return this._customMouseUp;
            }
            set
            {
                this._customMouseUp = value;
            }
        }

        /// <summary>
        /// Method to let the MouseUp event pass.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">MouseEventArgs</param>
        private void InternalCustomMouseUp(object sender, MouseEventArgs e)
        {
            if (this.MouseUp != null)
            {
                // The wrapper, not the editor, is passed as sender.
                this.MouseUp(this, e);
            }
        }

        /// <summary>
        /// Expose the DoubleClick event.
        /// </summary>
        public LormeNixDevExEventHandler DubleClick
        {
            // Single delegate slot; assigning replaces the previous double-click handler.
            get
            {
                return this._lormeNixDevExpressEventHandler;
            }
            set
            {
                this._lormeNixDevExpressEventHandler = value;
            }
        }

        /// <summary>
        /// Method to let the DubleClick event pass.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">EventArgs</param>
        private void InternalDoubleClick(object sender, System.EventArgs e)
        {
            if (this.DubleClick != null)
            {
                // The wrapper is passed as sender and the vendor arguments are forwarded
                // unchanged.
                this.DubleClick(this, e);
            }
        }

        /// <summary>
        /// This property specifies a context menu associated with the control.
        /// </summary>
        public System.Windows.Forms.ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return this._baseEdit.ContextMenuStrip;
            }
            set
            {
                this._baseEdit.ContextMenuStrip = value;
            }
        }

        /// <summary>
        /// This property gets or sets the Object containing the editor's value.
        /// </summary>
        public object EditValue
        {
            get
            {
                return this._baseEdit.EditValue;
            }
            set
            {
                this._baseEdit.EditValue = value;
            }
        }

        /// <summary>
        /// This property gets a grid control that owns the cell editor.
        /// </summary>
        public LormeNixDevExGridControl Parent
        {
            get
            {
                // Casts the parent to GridControl; throws if the editor sits in any other kind of
                // container.
                return ((GridControl)(this._baseEdit.Parent)).ToLormeNix();
            }
            set
            {
                // Throws if value is null.
                this._baseEdit.Parent = value.WrappedGridControl;
            }
        }

        /// <summary>
        /// Returns an object which specifies the settings of the in-place editor displaying cell values.
        /// </summary>
        public virtual LormeNixDevExRepositoryItem Properties
        {
            get
            {
                // A new wrapper over the editor's repository item on each read.
                return this._baseEdit.Properties.ToLormeNix();
            }
        }

        public bool IsTextEdit()
        {
            // Also true for editors derived from TextEdit.
            return this._baseEdit is TextEdit;
        }
    }
}
