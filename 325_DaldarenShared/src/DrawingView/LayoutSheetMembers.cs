using System;
using System.Drawing;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.GraphicsCache;

// What part 020's layout sheet view reads and sets of its viewports (the views placed on the
// sheet), the sheet's outline and the viewports' switches (written from part 020's callers; no
// part declares these members).
namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class EmbeddedView
    {
        /// <summary>
        /// The viewport's place on the sheet (a negative width or height for a mirrored placement).
        /// </summary>
        public RectangleF Bounds
        {
            get { return _placement; }
            set
            {
                _placement = value;
                InvalidateCacheBuffer();
            }
        }

        /// <summary>
        /// What the viewport shows: its view type, entity, zoom and camera.
        /// </summary>
        public ViewBookmark Bookmark { get; set; } = new ViewBookmark();

        /// <summary>
        /// The viewport's visibility switches (its view type and the switches it shows).
        /// </summary>
        public SwitchInfoCollection SwitchSettings { get; set; } = new SwitchInfoCollection();

        /// <summary>
        /// The entities the viewport hides one by one.
        /// </summary>
        public EntityVisibilitySwitches EntityVisibilitySettings { get; set; } = new EntityVisibilitySwitches();

        /// <summary>
        /// Set when the viewport's switches or camera changed and its picture must be made anew.
        /// </summary>
        public bool ModelNeedsUpdate
        {
            get { return modelNeedsUpdate; }
            set
            {
                modelNeedsUpdate = value;
                if (value)
                    InvalidateCacheBuffer();
            }
        }

        [NonSerialized]
        private bool modelNeedsUpdate;

        /// <summary>
        /// The primitives of the view the viewport shows.
        /// </summary>
        public PrimitiveBuffer ViewPrimitives
        {
            get { return View == null ? new PrimitiveBuffer() : View.Primitives; }
        }
    }

    /// <summary>
    /// The outline of a layout sheet (its paper), filled with the color of its fill mask, which
    /// the layout sheet view takes as its background.
    /// </summary>
    [Serializable]
    public class LayoutSheetPolyLine : PolyLine
    {
        public LayoutSheetPolyLine(Mask mask, Mask fillMask, PointF[] points)
            : base(mask, points, true)
        {
            FillMask = fillMask;
        }

        /// <summary>
        /// The color mask of the sheet's fill.
        /// </summary>
        public Mask FillMask { get; set; }
    }

    public partial class GroupPrimitive
    {
        /// <summary>
        /// Drops the pens and brushes made for the group's primitives, and those made for the
        /// drawing target (for Invalid, for every target), so that they are made anew (a viewport
        /// whose raster or gradient colors were remapped).
        /// </summary>
        public void FlushPenBrushCache(GraphicsTarget target)
        {
            Primitives.FlushAllPenBrushCache();
            ResourceCache<Pen, CachedPenInfo, CachedPen, PenCache.Key, PenCache.KeyComparer>.ResetAndClearResources(target);
            ResourceCache<Brush, CachedBrushInfo, CachedBrush, BrushCache.Key, BrushCache.KeyComparer>.ResetAndClearResources(target);
        }
    }
}

namespace Daldaren.Shared
{
    public partial class VisibilityChecker
    {
        /// <summary>
        /// A checker of the switches of the overall mask and the entities hidden one by one.
        /// </summary>
        public VisibilityChecker(Mask overallMask, EntityVisibilitySwitches entityVisibilitySwitches)
            : this(overallMask)
        {
            EntityVisibilitySwitches = entityVisibilitySwitches;
        }
    }

    public partial class SwitchInfoCollection
    {
        /// <summary>
        /// The lines a viewer limited by collaboration rules may see (the switches are held to
        /// them); Mask.Zero for no limit.
        /// </summary>
        public Mask CustomVisibilityFilterMask { get; set; }
    }
}
