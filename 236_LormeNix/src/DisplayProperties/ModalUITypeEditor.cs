/*
 * Gives properties a modal dialog editor in a property grid, but offers no editor when the
 * descriptor reports the property as read-only.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace LormeNix.DisplayProperties
{
    /////////////////////////////////////////////////////////////////
    //                       ModalUITypeEditor
    /////////////////////////////////////////////////////////////////

    public class ModalUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // A null context or a null descriptor is treated as editable, so the modal style is
            // returned.
            if (context != null && context.PropertyDescriptor != null && context.PropertyDescriptor.IsReadOnly)
                return UITypeEditorEditStyle.None;

            return UITypeEditorEditStyle.Modal;
        }
    }
}
