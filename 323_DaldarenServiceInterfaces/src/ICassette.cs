namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A cassette (a prebuilt group of floor trusses); the beam and the floor truss name it in
    /// this namespace.
    /// </summary>
    public interface ICassette : IEntity
    {
        /// <summary>The cassette's outline in plan (the structure integration finds the floor panels
        /// that share a side with it).</summary>
        Daldaren.Geometry.PolygonN Polygon { get; }
    }
}
