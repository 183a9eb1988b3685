using System;
using System.Collections.Generic;
using System.Drawing;

// The pens and brushes made for one drawing target (part 020's drawing view and its pan/zoom
// bitmap), released after each full draw of that target (written from part 020's callers; no part
// declares them).
namespace Daldaren.Shared.GraphicsCache
{
    /// <summary>
    /// What a drawing is made for; each target keeps its own pens and brushes.
    /// </summary>
    public enum GraphicsTarget
    {
        // No target (a flush for every target).
        Invalid,
        DrawingView,
        DrawingViewPanZoomBitmap
    }

    /// <summary>
    /// A pen owned by a resource cache (its user does not dispose of it).
    /// </summary>
    public sealed class CachedPen : CachedResource<Pen, CachedPenInfo>
    {
        public CachedPen(Pen pen) : base(pen)
        {
        }

        public Pen Pen
        {
            get { return Resource; }
        }
    }

    /// <summary>
    /// The keys of cached pens: color, width and dash pattern.
    /// </summary>
    public static class PenCache
    {
        public struct Key
        {
            public Key(Color color, float width, float[] dashPattern)
            {
                Color = color;
                Width = width;
                DashPattern = dashPattern;
            }

            public Color Color { get; }

            public float Width { get; }

            public float[] DashPattern { get; }
        }

        public sealed class KeyComparer : IEqualityComparer<Key>
        {
            public bool Equals(Key x, Key y)
            {
                if (x.Color.ToArgb() != y.Color.ToArgb() || x.Width != y.Width)
                    return false;
                float[] a = x.DashPattern, b = y.DashPattern;
                if (a == null || a.Length == 0)
                    return b == null || b.Length == 0;
                if (b == null || a.Length != b.Length)
                    return false;
                for (int i = 0; i < a.Length; i++)
                {
                    if (a[i] != b[i])
                        return false;
                }
                return true;
            }

            public int GetHashCode(Key key)
            {
                int hash = key.Color.ToArgb() * 31 + key.Width.GetHashCode();
                if (key.DashPattern != null)
                {
                    foreach (float f in key.DashPattern)
                        hash = hash * 31 + f.GetHashCode();
                }
                return hash;
            }
        }

        /// <summary>
        /// The pen of the key, made once for the target until the target's resources are reset.
        /// </summary>
        public static CachedPen GetPen(GraphicsTarget target, Key key)
        {
            return ResourceCache<Pen, CachedPenInfo, CachedPen, Key, KeyComparer>.GetResource(target, key, k =>
            {
                Pen pen = new Pen(k.Color, k.Width);
                if (k.DashPattern != null && k.DashPattern.Length > 0)
                    pen.DashPattern = k.DashPattern;
                return new CachedPen(pen);
            });
        }
    }

    /// <summary>
    /// The keys of cached brushes: their color.
    /// </summary>
    public static class BrushCache
    {
        public struct Key
        {
            public Key(Color color)
            {
                Color = color;
            }

            public Color Color { get; }
        }

        public sealed class KeyComparer : IEqualityComparer<Key>
        {
            public bool Equals(Key x, Key y)
            {
                return x.Color.ToArgb() == y.Color.ToArgb();
            }

            public int GetHashCode(Key key)
            {
                return key.Color.ToArgb();
            }
        }

        /// <summary>
        /// The solid brush of the key, made once for the target until the target's resources are reset.
        /// </summary>
        public static CachedBrush GetBrush(GraphicsTarget target, Key key)
        {
            return ResourceCache<Brush, CachedBrushInfo, CachedBrush, Key, KeyComparer>.GetResource(target, key, k => new CachedBrush(new SolidBrush(k.Color)));
        }
    }

    /// <summary>
    /// The drawing resources of one kind made for each target, by key. A target's resources live
    /// until ResetAndClearResources disposes of them (after each full draw of the target).
    /// </summary>
    public static class ResourceCache<TResource, TInfo, TCached, TKey, TKeyComparer>
        where TResource : IDisposable
        where TCached : CachedResource<TResource, TInfo>
        where TKeyComparer : IEqualityComparer<TKey>, new()
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<GraphicsTarget, Dictionary<TKey, TCached>> resources = new Dictionary<GraphicsTarget, Dictionary<TKey, TCached>>();

        /// <summary>
        /// The resource of the key for the target, made with create on first use.
        /// </summary>
        public static TCached GetResource(GraphicsTarget target, TKey key, Func<TKey, TCached> create)
        {
            lock (sync)
            {
                Dictionary<TKey, TCached> ofTarget;
                if (!resources.TryGetValue(target, out ofTarget))
                {
                    ofTarget = new Dictionary<TKey, TCached>(new TKeyComparer());
                    resources.Add(target, ofTarget);
                }
                TCached cached;
                if (!ofTarget.TryGetValue(key, out cached))
                {
                    cached = create(key);
                    ofTarget.Add(key, cached);
                }
                return cached;
            }
        }

        /// <summary>
        /// The number of resources held for the target.
        /// </summary>
        public static int Count(GraphicsTarget target)
        {
            lock (sync)
            {
                Dictionary<TKey, TCached> ofTarget;
                return resources.TryGetValue(target, out ofTarget) ? ofTarget.Count : 0;
            }
        }

        /// <summary>
        /// Disposes of the resources made for the target (for Invalid, of every target's) and
        /// forgets them; the next use makes them anew.
        /// </summary>
        public static void ResetAndClearResources(GraphicsTarget target)
        {
            lock (sync)
            {
                List<GraphicsTarget> targets = new List<GraphicsTarget>();
                if (target == GraphicsTarget.Invalid)
                    targets.AddRange(resources.Keys);
                else if (resources.ContainsKey(target))
                    targets.Add(target);
                foreach (GraphicsTarget t in targets)
                {
                    foreach (TCached cached in resources[t].Values)
                        cached.Resource.Dispose();
                    resources.Remove(t);
                }
            }
        }
    }
}
