using System;
using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.Shared.DesignedDialogs
{
    /// <summary>
    /// Where an editor form belongs: with any view of the kind it was made for, or only with the
    /// one view whose viewed entity it edits.
    /// </summary>
    public enum BaseEditorFormTypes
    {
        GeneralView,
        SpecificView
    }

    /// <summary>
    /// A small tool form that a view router lends a drawing view (IViewRouter.UIEditorForms): the
    /// view shows a copy of it inside itself, the form runs commands by ID through ExecuteCommand,
    /// and remembers where the user left it.
    /// </summary>
    public class BaseEditorForm : Form
    {
        // Where each kind of editor form was last left, so a copy reopens there.
        private static readonly System.Collections.Generic.Dictionary<Type, Point> _lastLocations =
            new System.Collections.Generic.Dictionary<Type, Point>();

        public BaseEditorForm()
        {
            ControlType = BaseEditorFormTypes.GeneralView;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
        }

        /// <summary>Runs the command of the ID in the main window.</summary>
        public event Action<int> ExecuteCommand;

        public BaseEditorFormTypes ControlType { get; set; }

        /// <summary>The view the copy is shown in.</summary>
        public object ParentView { get; set; }

        /// <summary>The view router whose job the form edits now.</summary>
        public object CurrentView { get; set; }

        /// <summary>
        /// Whether the form edits the entity a view shows; a general form fits every view.
        /// </summary>
        public virtual bool IsEditorValidForView(object viewedEntity)
        {
            return ControlType == BaseEditorFormTypes.GeneralView || viewedEntity != null;
        }

        /// <summary>
        /// A new form of the same type that edits the same kind (a view shows a copy, so the one
        /// the router lends is never re-parented).
        /// </summary>
        public virtual BaseEditorForm Copy(BaseEditorForm form)
        {
            BaseEditorForm copy = (BaseEditorForm)Activator.CreateInstance(form.GetType());
            copy.ControlType = form.ControlType;
            copy.Text = form.Text;
            copy.Size = form.Size;
            return copy;
        }

        /// <summary>Shows the form inside the control (a drawing view) rather than on its own.</summary>
        public void SetParent(Control parent)
        {
            TopLevel = false;
            Parent = parent;
        }

        /// <summary>Brings the form's controls up to date with what it edits.</summary>
        public virtual void UpdateControls()
        {
            Refresh();
        }

        /// <summary>Puts the form where the last form of its kind was left.</summary>
        public void RestoreLastLocation()
        {
            Point location;
            if (_lastLocations.TryGetValue(GetType(), out location))
                Location = location;
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            if (Visible)
                _lastLocations[GetType()] = Location;
        }

        /// <summary>Has the main window run the command of the ID.</summary>
        protected void OnExecuteCommand(int commandID)
        {
            ExecuteCommand?.Invoke(commandID);
        }
    }
}
