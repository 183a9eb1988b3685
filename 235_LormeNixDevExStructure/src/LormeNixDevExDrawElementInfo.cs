/*
 * Builds a DevExpress DrawElementInfo from a LormeNix skin editor button painter and its
 * arguments, and returns the resulting painter and info as fresh LormeNix wrappers on each read.
 */
using DevExpress.Utils.Drawing;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExDrawElementInfo
    {
        private DevExpress.Utils.Drawing.DrawElementInfo _wrappedDrawElementInfo;

        internal DevExpress.Utils.Drawing.DrawElementInfo WrappedDrawElementInfo
        {
            get { return _wrappedDrawElementInfo; }
        }

        public LormeNixDevExDrawElementInfo(LormeNixDevExSkinEditorButtonPainter painter, LormeNixDevExEditorButtonObjectInfoArgs args)
        {
            // Both arguments are unwrapped immediately, so neither may be null.
            _wrappedDrawElementInfo = new DevExpress.Utils.Drawing.DrawElementInfo(painter.WrappedSkinEditor, args.WrappedArgs);
        }

        public LormeNixDevExObjectPainter ElementPainter
        {
            get { return new LormeNixDevExObjectPainter(_wrappedDrawElementInfo.ElementPainter); }
        }

        public LormeNixDevExObjectInfoArgs ElementInfo
        {
            get { return new LormeNixDevExObjectInfoArgs(_wrappedDrawElementInfo.ElementInfo); }
        }
    }
}
