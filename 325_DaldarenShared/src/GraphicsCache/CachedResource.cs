using System.Drawing;

namespace Daldaren.Shared.GraphicsCache
{
    /// <summary>
    /// A pen, brush or other drawing resource that a cache owns (its user does not dispose of it),
    /// kind of its key info TInfo.
    /// </summary>
    public class CachedResource<TResource, TInfo>
    {
        protected CachedResource(TResource resource)
        {
            Resource = resource;
        }

        public TResource Resource { get; }

        public static implicit operator TResource(CachedResource<TResource, TInfo> cached)
        {
            return cached.Resource;
        }
    }

    /// <summary>
    /// The key kind of a cached pen (its color, width and dash pattern).
    /// </summary>
    public sealed class CachedPenInfo
    {
    }

    /// <summary>
    /// The key kind of a cached brush (its color).
    /// </summary>
    public sealed class CachedBrushInfo
    {
    }

    /// <summary>
    /// A brush owned by the cache.
    /// </summary>
    public sealed class CachedBrush : CachedResource<Brush, CachedBrushInfo>
    {
        public CachedBrush(Brush brush) : base(brush)
        {
        }

        public Brush Brush
        {
            get { return Resource; }
        }
    }
}
