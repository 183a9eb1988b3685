/*
 * Bundles a material, a Location for the top side, a point list, a position, and nullable grip,
 * doubling and angle values into one record. The two constructors either leave everything unset or
 * copy all eight arguments.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class PosiInfo
    {
        public PosiInfo()
        {
        }

        /// <summary>
        /// TopGrip, BotGrip and ChordAngle are all float?, so the compiler cannot catch a
        /// misordering among them; Poly is stored as the same list instance that was passed in.
        /// </summary>
        public PosiInfo(Material posiMaterial, Location topSide, List<Point2D> poly, Point2D position, float? topGrip, float? botGrip, bool? isDoubled, float? chordAngle)
        {
            PosiMaterial = posiMaterial;
            TopSide = topSide;
            Poly = poly;
            Position = position;
            TopGrip = topGrip;
            BotGrip = botGrip;
            IsDoubled = isDoubled;
            ChordAngle = chordAngle;
        }

        public Material PosiMaterial { get; set; }
        public Location TopSide { get; set; }
        public List<Point2D> Poly { get; set; }
        public Point2D Position { get; set; }
        public float? TopGrip { get; set; }
        public float? BotGrip { get; set; }
        public bool? IsDoubled { get; set; }
        public float? ChordAngle { get; set; }
    }
}
