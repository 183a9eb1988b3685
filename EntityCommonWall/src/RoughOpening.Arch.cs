using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    public partial class RoughOpening
    {
        /// <summary>
        /// The arch across the top of an arched opening, in the wall's elevation; null for a
        /// rectangular one. The settings hold no rise, so the arch is taken as round: a full arch
        /// (jack studs) a half circle across the opening's width, its crown at the opening's top; a
        /// half arch (king studs) a quarter circle as wide as the opening, rising from its low side
        /// to its top at the side it is justified to.
        /// </summary>
        public ArcSeg GetOpeningArch(CommonWall parentWall)
        {
            if (parentWall == null || Properties == null || Properties.Shape == RoughOpeningProperties.OpeningShape.Rectangle)
            {
                return null;
            }
            Polygon4 hole = CalcAbsoluteOpeningHoleExtents(parentWall);
            float left = hole.Left();
            float right = hole.Right();
            float top = hole.Top();
            float width = right - left;
            if (width <= 0f)
            {
                return null;
            }
            if (Properties.Shape == RoughOpeningProperties.OpeningShape.Arch1)
            {
                float radius = width / 2f;
                FPoint centre = new FPoint(left + radius, top - radius);
                return new ArcSeg(new FPoint(left, centre.Y), new FPoint(centre.X, top), new FPoint(right, centre.Y));
            }
            bool highOnLeft = Properties.HalfArchJustification == RoughOpeningProperties.HalfArchJustifications.Left;
            float highX = highOnLeft ? left : right;
            float lowX = highOnLeft ? right : left;
            FPoint middle = new FPoint(highX + (lowX - highX) * 0.70710678f, top - width + width * 0.70710678f);
            return new ArcSeg(new FPoint(lowX, top - width), middle, new FPoint(highX, top));
        }
    }
}
