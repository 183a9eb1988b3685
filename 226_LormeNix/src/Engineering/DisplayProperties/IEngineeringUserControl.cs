using System.Windows.Forms.Design;
using System.ComponentModel;

namespace LormeNix.Engineering.DisplayProperties
{
    /// <summary>
    /// Specifies the methods and properties that must be implemented by a user control that is associated with a
    /// <see cref="EngineeringUITypeEditor{TData, TProperty, TControl}"/> class. This interface enables you to access data and 
    /// functionality in a user control in a type-safe manner.
    /// </summary>
    /// <typeparam name="TData">The type of class that holds the data to be edited.</typeparam>
    public interface IEngineeringUserControl<TData>
    {
        /// <summary>
        /// Gets or sets the data associated with this user control.
        /// </summary>
        /// <value>The data associated with this user control.</value>
        TData Data { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Forms.Design.IWindowsFormsEditorService" /> instance that is used to dismiss
        /// the drop-down UI.
        /// </summary>
        /// <value>Service editor that created this control.</value>
        IWindowsFormsEditorService EditorService { get; set; }

        /// <summary>
        /// Gets or sets the object representing the old value shown on the properties screen before the edit screen was opened.
        /// </summary>
        /// <value>The old value of the property being edited.</value>
        object OldValue { get; set; }

        /// <summary>
        /// Performs a series of tasks after validation when leaving a form field.
        /// </summary>
        void SetOnLeaveFlags();

        /// <summary>
        /// This method is called after the control has been associated with the control editor.  It should be
        /// used to set up the UI for the specified <see cref="ITypeDescriptorContext"/>.
        /// </summary>
        /// <param name="context">The context which owns this control.</param>
        void Initialize(ITypeDescriptorContext context);
    }
}
