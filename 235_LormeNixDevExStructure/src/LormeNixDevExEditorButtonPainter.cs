using DevExpress.XtraEditors.Drawing;
using DevExpress.Skins;
using DevExpress.Utils.Drawing;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// The LormeNix wrapper around the DevExpress button painter
    /// </summary>
    public class LormeNixDevExEditorButtonPainter
    {
        EditorButtonPainter _wrappedEditorButtonPainter;

        /// <summary>
        /// Constructor, creates a painter using the painter comming from the passed in LormeNixDevExSkinEditorButtonPainter;
        /// </summary>
        /// <param name="painter"></param>
        public LormeNixDevExEditorButtonPainter(LormeNixDevExSkinEditorButtonPainter painter)
        {
            // The DevExpress painter is built from the skin painter's wrapped skin editor; the
            // result is kept only in this private field.
            _wrappedEditorButtonPainter=new EditorButtonPainter(painter.WrappedSkinEditor);
        }
    }
}
