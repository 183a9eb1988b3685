using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// The visual shortcuts a command step puts into a drawing view (small pictures at world points
// that the user clicks to run their action): kept, drawn, hovered and hit here (written from the
// drawing and 3D views' calls; no part declares it).
namespace Daldaren.UI
{
    internal class VisualShortcutHandler
    {
        /// <summary>
        /// A shortcut shown in the view and the screen rectangle it is hit in.
        /// </summary>
        internal class VisualShortcut
        {
            public VisualShortcut(VisualShortcutDetail detail)
            {
                Detail = detail;
            }

            public VisualShortcutDetail Detail { get; private set; }

            /// <summary>
            /// Where the shortcut is hit, in the view's pixels (set when the view draws).
            /// </summary>
            public Rectangle ScreenBounds { get; set; }
        }

        // Half the side of a shortcut's hit square, in pixels.
        private const int HitRadius = 8;

        private readonly DrawingView view;
        private readonly List<VisualShortcut> shortcuts = new List<VisualShortcut>();
        private VisualShortcut hovered;

        public VisualShortcutHandler(DrawingView view)
        {
            this.view = view;
        }

        public IEnumerable<VisualShortcut> Shortcuts
        {
            get { return shortcuts; }
        }

        /// <summary>
        /// Takes the step's shortcuts in place of the ones shown; true when they changed.
        /// </summary>
        public bool Update(IEnumerable<VisualShortcutDetail> details)
        {
            List<VisualShortcutDetail> list = details == null ? new List<VisualShortcutDetail>() : details.Where(d => d != null).ToList();
            if (list.Count == shortcuts.Count && list.Zip(shortcuts, (d, s) => ReferenceEquals(d, s.Detail)).All(same => same))
                return false;
            shortcuts.Clear();
            shortcuts.AddRange(list.Select(d => new VisualShortcut(d)));
            hovered = null;
            return true;
        }

        /// <summary>
        /// Draws the shortcuts' primitives with the view's world transform, and works out where
        /// each is hit on the screen.
        /// </summary>
        public void DrawPrimitives(DrawingInfo drawInfo)
        {
            foreach (VisualShortcut shortcut in shortcuts)
            {
                PrimitiveBuffer buffer = shortcut.Detail.PrimitiveBuffer;
                if (buffer != null)
                    foreach (Primitive primitive in buffer)
                        primitive.Draw(drawInfo);
                shortcut.ScreenBounds = GetScreenBounds(shortcut);
            }
        }

        /// <summary>
        /// Frames the hovered shortcut on the screen.
        /// </summary>
        public void DrawImages(Graphics graphics)
        {
            if (hovered == null || graphics == null)
                return;
            Rectangle r = hovered.ScreenBounds;
            if (r.IsEmpty)
                return;
            using (Pen pen = new Pen(SystemColors.Highlight, 2f))
                graphics.DrawRectangle(pen, r);
        }

        /// <summary>
        /// Marks the shortcut under the mouse; true when there is one (the view then shows no
        /// entity information).
        /// </summary>
        public bool HoverOver(EntityInfo info, Point screenPoint)
        {
            VisualShortcut hit = HitTest(screenPoint);
            if (hit != hovered)
            {
                hovered = hit;
                view.Invalidate();
            }
            return hit != null;
        }

        /// <summary>
        /// Runs the action of the shortcut clicked; true when a shortcut took the click.
        /// </summary>
        public bool MouseButton(Daldaren.Shared.UserInput info)
        {
            VisualShortcut hit = HitTest(new Point((int)info.Point.X, (int)info.Point.Y));
            if (hit == null)
                return false;
            if (hit.Detail.OnHit != null)
                hit.Detail.OnHit();
            return true;
        }

        private VisualShortcut HitTest(Point screenPoint)
        {
            foreach (VisualShortcut shortcut in shortcuts)
            {
                Rectangle r = shortcut.ScreenBounds.IsEmpty ? GetScreenBounds(shortcut) : shortcut.ScreenBounds;
                if (r.Contains(screenPoint))
                    return shortcut;
            }
            return null;
        }

        private Rectangle GetScreenBounds(VisualShortcut shortcut)
        {
            if (shortcut.Detail.Location == null)
                return Rectangle.Empty;
            Point center = view.WPtoDP((PointF)shortcut.Detail.Location);
            return new Rectangle(center.X - HitRadius, center.Y - HitRadius, 2 * HitRadius, 2 * HitRadius);
        }
    }
}
