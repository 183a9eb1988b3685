/*
 * Type editor that offers no edit control, so a property grid shows these values without an
 * editor.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace LormeNix.DisplayProperties
{
    public class PropertiesBaseTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.None;
        }
    }
}
