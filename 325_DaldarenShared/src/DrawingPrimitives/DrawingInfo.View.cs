using System;
using System.Drawing;
using Daldaren.Shared.GraphicsCache;

// What part 020's views hand a drawing besides the graphics: the view's back color, the target,
// how the view is drawn (flags, zoom, pan, rotation, mirror, visible bounds), printing, a
// visibility check of the view's own and a color and line style forced on every primitive
// (written from part 020's callers; no part declares them).
namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class DrawingInfo
    {
        /// <summary>
        /// How a drawing is made.
        /// </summary>
        [Flags]
        public enum DrawModifiers
        {
            None = 0,
            // Fills are drawn solid (no see-through of what is under them).
            Opaque = 0x01,
            // Smoothed lines and text.
            Enhanced = 0x02,
            // Text is drawn as text (not as outlines).
            TextMode = 0x04,
            // Each primitive is checked against the view's switches before it is drawn.
            CheckVisiblity = 0x08,
            // The drawn bounds are gathered while drawing.
            UpdateBoundingRect = 0x10,
            // The drawing has a model space (a layout sheet's viewports).
            HasModelSpace = 0x20,
            // Raster images are drawn in color.
            HasRasterColor = 0x40
        }

        /// <summary>
        /// Drawing info for a view of the back color, with no graphics yet (the view sets Grfx).
        /// </summary>
        public DrawingInfo(Color backColor) : this()
        {
            BackColor = backColor;
        }

        public Color BackColor { get; set; }

        public DrawModifiers DrawFlags { get; set; }

        /// <summary>
        /// The view's own check of whether a primitive shows; when set, IsVisible asks it.
        /// </summary>
        public CheckVisibilityDelegate VisibilityCheckCallback { get; set; }

        /// <summary>
        /// What the drawing is made for (its pens and brushes are released after each full draw).
        /// </summary>
        public GraphicsTarget GraphicsTarget { get; set; }

        /// <summary>
        /// A color and line style every primitive is drawn with instead of its own (highlights);
        /// null for none.
        /// </summary>
        public ColorLineStyleInfo OverrideColorLineStyleWith { get; set; }

        /// <summary>
        /// Whether automatic (background-dependent) colors are drawn in their printed color.
        /// </summary>
        public bool OverrideAutomaticColorSwitchWith { get; set; }

        public bool IsPrintDevice { get; set; }

        public bool IsPrintPreview { get; set; }

        /// <summary>
        /// The view's zoom (a layout sheet's scale).
        /// </summary>
        public float Zoom { get; set; } = 1f;

        /// <summary>
        /// Whether the view is being panned (a drawing may leave detail out meanwhile).
        /// </summary>
        public bool Panning { get; set; }

        /// <summary>
        /// The part of the graphics that is shown.
        /// </summary>
        public RectangleF VisibleBounds { get; set; }

        /// <summary>
        /// Whether the view shows the drawing mirrored (its Y axis not flipped to point up).
        /// </summary>
        public bool MirrorView { get; set; }

        /// <summary>
        /// The view's rotation in degrees.
        /// </summary>
        public float ViewRotation { get; set; }
    }

    public partial class DrawingBuffer
    {
        /// <summary>
        /// Draws the buffer's primitives with the drawing info.
        /// </summary>
        public void Draw(DrawingInfo drawInfo)
        {
            Draw(Primitives, drawInfo);
        }

        /// <summary>
        /// Draws the primitives that are shown (DrawingInfo.IsVisible), then their top-most pass.
        /// </summary>
        public static void Draw(PrimitiveBuffer primitives, DrawingInfo drawInfo)
        {
            if (primitives == null || drawInfo == null || drawInfo.Grfx == null)
                return;
            System.Collections.Generic.List<Primitive> shown = new System.Collections.Generic.List<Primitive>();
            foreach (Primitive primitive in primitives)
            {
                if (drawInfo.IsVisible(primitive))
                {
                    primitive.Draw(drawInfo);
                    shown.Add(primitive);
                }
            }
            foreach (Primitive primitive in shown)
                primitive.DrawTopMost(drawInfo);
        }
    }
}
