/*
 * Carries one text annotation: the text, a 2D anchor point, its alignment to that point and a
 * rotation angle.
 */
using System.Drawing;

namespace LormeNix.ProductionShared.DataTransferObjects
{
    public class AnnotationDTO
    {
        public string TextPlain { get; set; }
        public PointF TextLocation { get; set; }
        public AnnotationAlignment TextAlignment { get; set; }
        public float TextAngle { get; set; }
    }
}
