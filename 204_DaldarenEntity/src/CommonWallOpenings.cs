using Daldaren.Geometry;

namespace Daldaren.Entity
{
    /// <summary>
    /// The openings of a common wall as part 204's framing finds them (the opening assemblies are
    /// this part's, so the lookup stands beside them rather than on the wall).
    /// </summary>
    public static class CommonWallOpenings
    {
        /// <summary>
        /// The wall's opening assembly whose framing spans the elevation point along the wall (from
        /// its one king stud's outer face to the other's), or null. An assembly's framing runs the
        /// wall's height (cripples above and below), so only the point's place along the wall is
        /// tested.
        /// </summary>
        public static IOpeningAssembly OpeningFromPoint(this CommonWall wall, FPoint point)
        {
            if (wall == null || point == null)
                return null;
            foreach (IOpeningAssembly opening in wall.GetAllEntitiesOfType(typeof(IOpeningAssembly), false))
            {
                float start, end;
                opening.GetCompleteKingStudExtents(out start, out end);
                if (point.X > System.Math.Min(start, end) && point.X < System.Math.Max(start, end))
                    return opening;
            }
            return null;
        }
    }
}
