using Daldaren.Geometry;

namespace Daldaren.Entity.SheetZones
{
    /// <summary>
    /// A sheet as a piece a material layer carries over the wall's corner when it is rebuilt (a
    /// "short plus"): its outline in the elevation, and whether it can be cut back at the corner
    /// (it is carried over at its start or end).
    /// </summary>
    public partial class SheetMember : IShortPlus
    {
        public PolygonN ElevationPolygon
        {
            get { return Poly; }
        }

        public bool IsShortable
        {
            get { return IsAttachedStart || IsAttachedEnd; }
        }
    }
}

namespace Daldaren.Entity
{
    /// <summary>
    /// A strap as a piece a material layer carries over the wall's corner when it is rebuilt: its
    /// outline in the elevation, the ends at which it is carried over the corner, and whether it can
    /// be cut back there (a loose end strap can).
    /// </summary>
    public partial class StrappingEntity : IShortPlus
    {
        private bool isAttachedStart;
        private bool isAttachedEnd;

        public bool IsAttachedStart
        {
            get { return isAttachedStart; }
            set { isAttachedStart = value; }
        }

        public bool IsAttachedEnd
        {
            get { return isAttachedEnd; }
            set { isAttachedEnd = value; }
        }

        public PolygonN ElevationPolygon
        {
            get { return Poly; }
        }

        public bool IsShortable
        {
            get { return IsLooseEndMember; }
        }
    }
}
