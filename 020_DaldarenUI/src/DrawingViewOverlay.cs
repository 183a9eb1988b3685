using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// The overlays of a drawing view: small pictures drawn over a corner of the view (the plan's north
// overview, the advanced zoom's overview), their settings and collections (written from the
// drawing view's and the zoom and visibility handlers' calls; no part declares them).
namespace Daldaren.UI
{
    /// <summary>
    /// Where an overlay sits and how big it is, and the per-overlay settings the view keeps.
    /// </summary>
    [Serializable]
    public class OverlaySettings
    {
        public enum OverlayPosition
        {
            TopLeft,
            TopRight,
            BottomLeft,
            BottomRight,
            WholeScreen
        }

        /// <summary>
        /// The overlay's size in percent of the view (Size100 is the whole view at the overlay's
        /// own scaling factor).
        /// </summary>
        public enum OverlaySize
        {
            Size25 = 25,
            Size50 = 50,
            Size75 = 75,
            Size100 = 100
        }

        public OverlaySettings(string name, bool visible, OverlayPosition position, OverlaySize size)
        {
            Name = name;
            Visible = visible;
            Position = position;
            Size = size;
        }

        public string Name { get; private set; }

        public bool Visible { get; set; }

        public OverlayPosition Position { get; set; }

        public OverlaySize Size { get; set; }
    }

    /// <summary>
    /// The settings of the overlays by name, shared by all drawing views.
    /// </summary>
    [Serializable]
    public class OverlaySettingsCollection
    {
        private readonly Dictionary<string, OverlaySettings> settings = new Dictionary<string, OverlaySettings>(StringComparer.Ordinal);

        /// <summary>
        /// Adds the overlay's settings with these values the first time; later calls keep what
        /// is set.
        /// </summary>
        public void OverlayInit(string name, bool visible, OverlaySettings.OverlayPosition position, OverlaySettings.OverlaySize size)
        {
            if (name == null || settings.ContainsKey(name))
                return;
            settings[name] = new OverlaySettings(name, visible, position, size);
        }

        /// <summary>
        /// True when the named overlay is to be drawn (false for one never set up).
        /// </summary>
        public bool OverlaysVisible(string name)
        {
            OverlaySettings s;
            return name != null && settings.TryGetValue(name, out s) && s.Visible;
        }

        public void SetOverlaysVisible(string name, bool visible)
        {
            if (name == null)
                return;
            OverlaySettings s;
            if (settings.TryGetValue(name, out s))
                s.Visible = visible;
            else
                settings[name] = new OverlaySettings(name, visible, OverlaySettings.OverlayPosition.TopRight, OverlaySettings.OverlaySize.Size100);
        }

        public OverlaySettings.OverlayPosition OverlayPosition(string name)
        {
            OverlaySettings s;
            return name != null && settings.TryGetValue(name, out s) ? s.Position : OverlaySettings.OverlayPosition.TopRight;
        }

        public OverlaySettings.OverlaySize OverlaySize(string name)
        {
            OverlaySettings s;
            return name != null && settings.TryGetValue(name, out s) ? s.Size : OverlaySettings.OverlaySize.Size100;
        }
    }

    /// <summary>
    /// A picture drawn over a corner of a drawing view, at ScalingFactor of the view's size: its
    /// own primitives, in its own world, best fit into its rectangle.
    /// </summary>
    public abstract class DrawingViewOverlay
    {
        // The overlay's own transform state, set by the view (passed by ref to its transform code).
        public float DrawingScale = 1f;
        public float DrawingZoom = 0f;
        public PointF DrawingLookAt = PointF.Empty;
        public PointF DrawingPan = PointF.Empty;

        private readonly PrimitiveBuffer overlayPrimitives = new PrimitiveBuffer();

        protected DrawingViewOverlay(string name, DrawingView view, float scalingFactor, ViewType viewType, object viewedEntity,
            OverlaySettings.OverlayPosition position, OverlaySettings.OverlaySize size)
        {
            Name = name;
            View = view;
            ViewType = viewType;
            ViewedEntity = viewedEntity;
            CurrentPosition = position;
            // The size setting scales the overlay's own factor (Size100 keeps it).
            ScalingFactor = scalingFactor * ((int)size / 100f);
            BackgroundBrush = SystemBrushes.Window;
        }

        public string Name { get; private set; }

        public DrawingView View { get; private set; }

        public ViewType ViewType { get; private set; }

        public object ViewedEntity { get; private set; }

        /// <summary>
        /// The part of the view the overlay covers (0..1).
        /// </summary>
        public float ScalingFactor { get; set; }

        public OverlaySettings.OverlayPosition CurrentPosition { get; set; }

        /// <summary>
        /// A temporary overlay is drawn whatever the settings say (the zoom overview).
        /// </summary>
        public bool Temporary { get; set; }

        public Brush BackgroundBrush { get; set; }

        /// <summary>
        /// What the overlay draws over the view's picture.
        /// </summary>
        public PrimitiveBuffer OverlayPrimitives { get { return overlayPrimitives; } }

        /// <summary>
        /// Draws the overlay into the view (the view's visible world is topLeft..bottomRight).
        /// </summary>
        public virtual void Draw(Graphics grfx, PointF topLeft, PointF bottomRight)
        {
            View.DrawOverlay(this, grfx, true);
        }

        /// <summary>
        /// Draws the overlay's own primitives with the transform the view set up.
        /// </summary>
        public virtual void DrawOverlayPrimitives(Graphics grfx)
        {
            DrawingInfo info = new DrawingInfo(grfx, new Daldaren.Shared.DrawingPrimitives.GraphicsCache(), false, Mask.MinusOne);
            foreach (Primitive primitive in overlayPrimitives)
                primitive.Draw(info);
        }

        /// <summary>
        /// A click in the overlay; true when the overlay took it.
        /// </summary>
        public virtual bool MouseButton(Daldaren.Shared.UserInput info)
        {
            return false;
        }

        public virtual void MouseMove(Point devicePoint, MouseButtons buttons)
        {
        }

        /// <summary>
        /// The world rectangle the overlay stands for (its own primitives' bounds).
        /// </summary>
        public virtual RectangleF Bounds
        {
            get { return overlayPrimitives.WorldBounds; }
        }
    }

    /// <summary>
    /// The overlays of a view, in drawing order.
    /// </summary>
    public class OverlayCollection : IEnumerable<DrawingViewOverlay>
    {
        private readonly List<DrawingViewOverlay> items = new List<DrawingViewOverlay>();

        public int Count { get { return items.Count; } }

        public DrawingViewOverlay this[int index] { get { return items[index]; } }

        public void Add(DrawingViewOverlay overlay)
        {
            if (overlay != null)
                items.Add(overlay);
        }

        public bool Remove(DrawingViewOverlay overlay)
        {
            return items.Remove(overlay);
        }

        public void Clear()
        {
            items.Clear();
        }

        public IEnumerator<DrawingViewOverlay> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
