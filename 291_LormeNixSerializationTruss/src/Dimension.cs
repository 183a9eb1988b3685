/*
 * Holds a dimension with start and end points, direction and measurement kinds as plain int?
 * codes, an offset, an input type, a Rect2D and two MLine arrays. Values are set through the
 * properties or by the ten-argument constructor, which stores each argument unchanged.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class Dimension
    {
        public Dimension()
        {

        }

        public Dimension(bool? complete, int? dirType, int? measType, float? offset, InputType? inpType, Rect2D rect, MLine[] mlinePt1, MLine[] mlinePt2, Point2D startPoint, Point2D endPoint)
        {
            Complete = complete;
            DirType = dirType;
            MeasType = measType;
            Offset = offset;
            InpType = inpType;
            Rect = rect;
            // Both MLine arrays are stored by reference and may differ in length; nothing here
            // checks them.
            MlinePt1 = mlinePt1;
            MlinePt2 = mlinePt2;
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public bool? Complete { get; set; }
        public int? DirType { get; set; }
        public int? MeasType { get; set; }
        public float? Offset { get; set; }
        public InputType? InpType { get; set; }
        public Rect2D Rect { get; set; }
        public MLine[] MlinePt1 { get; set; }
        public MLine[] MlinePt2 { get; set; }
        public Point2D StartPoint { get; set; }
        public Point2D EndPoint { get; set; }
    }
}
