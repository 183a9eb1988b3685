// Stand-in for DevExpress.Utils.Drawing.SortedShapeObjectPainter (DevExpress.Utils.v22.1): the painter of a column header's sort glyph.

namespace DevExpress.Utils.Drawing
{
    public class SortedShapeObjectPainter : ObjectPainter
    {
    }
}
