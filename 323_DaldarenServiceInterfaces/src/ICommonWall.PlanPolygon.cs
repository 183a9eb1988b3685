namespace Daldaren.ServiceInterfaces
{
    /// <summary>A common wall is a structural and a wall, and both give its outline in plan: one
    /// outline (parts 058, 170 and 171 read it through the common wall to mark the walls above a
    /// floor panel).</summary>
    public partial interface ICommonWall
    {
        /// <summary>
        /// The wall's outline in plan (a wall's and a structural's outline are one).
        /// </summary>
        new Daldaren.Geometry.PolygonN PlanPolygon { get; }
    }
}
