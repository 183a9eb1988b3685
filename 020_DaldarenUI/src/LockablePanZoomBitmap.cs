using System;
using System.Drawing;
using System.Threading;

// The picture a drawing view pans and zooms quickly (drawn in the background, shown scaled while
// the user moves the view), guarded by a lock so it is never read half drawn (written from the
// drawing view's calls; no part declares it).
namespace Daldaren.UI
{
    using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
    public class LockablePanZoomBitmap
    {
        private readonly object sync = new object();
        private Bitmap bitmap = new Bitmap(1, 1);
        private bool isDefault = true;

        /// <summary>
        /// Holds the bitmap's lock until disposed; cast to Bitmap for the picture.
        /// </summary>
        public sealed class Locked : IDisposable
        {
            private LockablePanZoomBitmap owner;

            internal Locked(LockablePanZoomBitmap owner)
            {
                this.owner = owner;
                Monitor.Enter(owner.sync);
            }

            public static explicit operator Bitmap(Locked locked)
            {
                return locked.owner.bitmap;
            }

            public void Dispose()
            {
                if (owner != null)
                {
                    Monitor.Exit(owner.sync);
                    owner = null;
                }
            }
        }

        /// <summary>
        /// Takes the lock (the caller disposes it).
        /// </summary>
        public Locked LockedObject { get { return new Locked(this); } }

        /// <summary>
        /// True while the picture is being drawn.
        /// </summary>
        public bool IsDrawing { get; set; }

        /// <summary>
        /// True when the picture is out of date.
        /// </summary>
        public bool IsDirty { get; set; }

        /// <summary>
        /// True until the picture is first sized (and again after Clear).
        /// </summary>
        public bool IsDefault
        {
            get { lock (sync) return isDefault; }
        }

        /// <summary>
        /// Gives the picture the size (in pixels, at least 1), making a new bitmap when it changes.
        /// </summary>
        public void ReSize(float width, float height)
        {
            int w = Math.Max(1, (int)Math.Ceiling(width));
            int h = Math.Max(1, (int)Math.Ceiling(height));
            lock (sync)
            {
                if (bitmap.Width != w || bitmap.Height != h)
                {
                    bitmap.Dispose();
                    bitmap = new Bitmap(w, h);
                }
                isDefault = false;
            }
        }

        /// <summary>
        /// Drops the picture (back to the default).
        /// </summary>
        public void Clear()
        {
            lock (sync)
            {
                bitmap.Dispose();
                bitmap = new Bitmap(1, 1);
                isDefault = true;
                IsDirty = true;
            }
        }
    }
}
