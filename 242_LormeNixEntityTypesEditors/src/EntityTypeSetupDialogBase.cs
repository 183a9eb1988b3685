/*
 * A base XtraForm for entity-type setup dialogs that a presenter drives. Begin shows the dialog
 * modally only once a presenter is set. Finish closes it and flags the close so that
 * CheckIfFormCanClose does not ask the presenter. An initialization flag, toggled by
 * BeginInitialization and FinishInitialization, makes ShouldNextCommandBePrevented block commands
 * while the form is being filled. Derived forms call the protected helpers from their event
 * handlers to commit or cancel pending grid or tree-node edits before acting, and to adjust caret
 * movement while a grid cell editor is open.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Windows.Forms;

namespace LormeNix.EntityTypes.Editors
{
    public abstract class EntityTypeSetupDialogBase : XtraForm
    {
        private bool _formBeingClosedByPresenter;
        private IEntityTypeSetupPresenterBase _presenter;
        /// <summary>
        /// Starts true, so commands stay blocked until FinishInitialization is first called.
        /// </summary>
        private bool _initializing = true;

        protected IEntityTypeSetupPresenterBase BasePresenter
        {
            get { return _presenter; }
            set { _presenter = value; }
        }

        protected bool IsInInitialization
        {
            get { return _initializing; }
        }

        public EntityTypeSetupDialogBase()
            : base()
        {
        }

        /// <summary>
        /// Before starting an initialization or change
        /// </summary>
        public virtual void BeginInitialization()
        {
            _initializing = true;
        }

        /// <summary>
        /// End of our initialization
        /// </summary>
        public virtual void FinishInitialization()
        {
            _initializing = false;
        }

        public virtual void Begin()
        {
            if (HasPresenterBeenAssigned())
            {
                ShowDialog();
            }
        }

        public virtual void Finish()
        {
            // The flag is true only during Close, so the FormClosing raised inside this call is
            // not vetoed. Resetting it lets later user closes be checked again.
            _formBeingClosedByPresenter = true;
            Close();
            _formBeingClosedByPresenter = false;
        }

        public bool ConfirmOKToCancelChanges()
        {
            return (XtraMessageBox.Show(LormeNix.EntityTypes.UI.Properties.Resources.ETTypesSetup_OKToCancel_Message.ToString(),
                                        LormeNix.EntityTypes.UI.Properties.Resources.ETTypesSetup_OKToCancel_Caption.ToString(),
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Exclamation,
                                        MessageBoxDefaultButton.Button2) == DialogResult.Yes);
        }

        /// <summary>
        /// Begin relies on this; with a null presenter it returns false and the dialog is never
        /// shown.
        /// </summary>
        protected bool HasPresenterBeenAssigned()
        {
            if (_presenter == null)
            {
                String.Format("The reference to the 'presenter' interface for the {0} has not been set.", GetType().ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Because of short-circuiting, while initializing this returns true without touching any
        /// editor. Otherwise it reports whether a pending edit could not be committed.
        /// </summary>
        protected bool ShouldNextCommandBePrevented(GridView gridView = null, Aga.Controls.Tree.NodeControls.NodeTextBox textNode = null, bool forceCancelEditing = false)
        {
            return (_initializing || InEditModeAndValidationFailed(gridView, textNode, forceCancelEditing));
        }

        protected void HandleKeyDownMessage(GridView gridView, KeyEventArgs e)
        {
            if (gridView.ActiveEditor == null)
            {
                return;
            }

            // While an editor is active, arrow and page keys are marked handled so the grid does
            // not move to another cell. Home and End are not marked, but they still move the caret
            // below.
            e.Handled = (e.KeyCode == Keys.Right) || (e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Up) || (e.KeyCode == Keys.Down)
                        || (e.KeyCode == Keys.PageUp) || (e.KeyCode == Keys.PageDown);

            if (!e.Shift)
            {
                var activeEditor = gridView.ActiveEditor as TextEdit;
                // When the whole text is selected, as on entering a cell, the key collapses the
                // selection. Left, Up, Home and PageUp go to the start, and Right, Down, End and
                // PageDown go to the end. With Shift held, the selection is left alone.
                if (activeEditor != null && activeEditor.SelectionLength == activeEditor.Text.Length)
                {
                    activeEditor.DeselectAll();
                    if ((e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Up) || (e.KeyCode == Keys.Home) || (e.KeyCode == Keys.PageUp))
                    {
                        activeEditor.SelectionStart = 0;
                    }
                    else if ((e.KeyCode == Keys.Right) || (e.KeyCode == Keys.Down) || (e.KeyCode == Keys.End) || (e.KeyCode == Keys.PageDown))
                    {
                        activeEditor.SelectionStart = activeEditor.Text.Length;
                    }
                }
            }
        }

        protected void CheckIfFormCanClose(FormClosingEventArgs e)
        {
            // Only user-initiated closes that Finish did not start are sent to the presenter.
            // Other close reasons, such as a Windows shutdown, pass through.
            if (!_formBeingClosedByPresenter && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = !_presenter.CanUserCloseForm();
            }
        }

        /// <summary>
        /// With forceCancelEditing, the grid editor is hidden and the tree edit is discarded, and
        /// the method returns false. Otherwise a rejected PostEditor returns true and leaves the
        /// cell editor open.
        /// </summary>
        private bool InEditModeAndValidationFailed(GridView gridView, Aga.Controls.Tree.NodeControls.NodeTextBox textNode, bool forceCancelEditing)
        {
            if (gridView != null && gridView.ActiveEditor != null)
            {
                if (forceCancelEditing == true)
                {
                    gridView.HideEditor();
                    if (textNode != null && textNode.EditEnabled == true)
                    {
                        textNode.EndEdit(false);
                    }
                    return false;
                }

                if (!gridView.PostEditor())
                {
                    return true;
                }

                gridView.CloseEditor();
            }

            if (textNode != null && textNode.EditEnabled == true)
            {
                if (forceCancelEditing)
                {
                    textNode.EndEdit(false);
                    return false;
                }

                textNode.EndEdit(true);

                // If EndEdit(true) leaves the node still editable, the value was not accepted, so
                // this counts as a failed validation.
                if (textNode.EditEnabled == true)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
