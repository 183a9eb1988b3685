/*
 * Base for type editors that always report painted-value support, so each subclass must draw its
 * value in PaintValue.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace LormeNix.DisplayProperties
{
    [Serializable]
    public abstract class DialogCompatibleUITypeEditor : UITypeEditor
    {
        public abstract override void PaintValue(PaintValueEventArgs e);
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
