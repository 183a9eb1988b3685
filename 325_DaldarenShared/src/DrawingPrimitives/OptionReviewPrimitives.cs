using System;
using System.Drawing;

// What part 324's option review grid draws with (written from its callers; no part declares
// these): a cell's border as a rectangle, and each option's picture as an embedded view of its
// drawing shown at its own scale about a point, following the view's switches and level.
namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// How a view embedded in another shows what lies on levels other than the current one.
    /// </summary>
    public enum NonCurrentLevelAppearance
    {
        Normal,
        Dimmed,
        Hidden
    }

    /// <summary>
    /// A rectangle's outline, closed (a cell's border).
    /// </summary>
    [Serializable]
    public class RectanglePoly : PolyLine
    {
        public RectanglePoly(Mask mask, RectangleF rectangle)
            : base(mask, new[]
            {
                new PointF(rectangle.Left, rectangle.Top),
                new PointF(rectangle.Right, rectangle.Top),
                new PointF(rectangle.Right, rectangle.Bottom),
                new PointF(rectangle.Left, rectangle.Bottom)
            }, true)
        {
        }

        protected RectanglePoly(RectanglePoly source) : base(source)
        {
        }

        public override Primitive CreateCopy()
        {
            return new RectanglePoly(this);
        }
    }

    public partial class EmbeddedView
    {
        [NonSerialized]
        private VisibilityChecker visibilityChecker;

        private float viewScale;

        private PointF viewCenter;

        /// <summary>
        /// The view's drawing placed in the rectangle at the scale (world units of the view per
        /// unit of the placement), its point (centerX, centerY) at the rectangle's center.
        /// </summary>
        public EmbeddedView(Mask mask, RectangleF placement, DrawingBuffer view, float scale, float centerX, float centerY)
            : this(view, placement, 1)
        {
            Mask = mask;
            ColorMask = mask;
            viewScale = scale;
            viewCenter = new PointF(centerX, centerY);
        }

        /// <summary>The scale the view is shown at; 0 where it is fitted to the placement.</summary>
        public float ViewScale => viewScale;

        /// <summary>The view's point shown at the placement's center.</summary>
        public PointF ViewCenter => viewCenter;

        /// <summary>Whether pens keep their width in the view as its scale changes.</summary>
        public bool AdjustPenSizeForDrawing { get; set; } = true;

        /// <summary>How the view shows what lies on levels other than <see cref="CurrentLevel"/>.</summary>
        public NonCurrentLevelAppearance NonCurrentLevelAppearance { get; set; }

        /// <summary>The name of the level the view containing this one is on.</summary>
        public string CurrentLevel { get; set; }

        /// <summary>
        /// Takes the containing view's switches for the embedded drawing; with useVisibility off
        /// the drawing shows everything again. Its picture is made anew.
        /// </summary>
        public void SetVisibilityChecker(VisibilityChecker checker, bool useVisibility)
        {
            visibilityChecker = useVisibility ? checker : null;
            InvalidateCacheBuffer();
        }
    }
}
