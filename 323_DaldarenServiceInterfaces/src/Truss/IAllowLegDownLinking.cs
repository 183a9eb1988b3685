namespace Daldaren.ServiceInterfaces.Truss
{
    using ServiceInterfaces;
    using System.Linq;
    using Daldaren.Geometry;
    using Daldaren.Shared.BOM;
    using Daldaren.Shared;
    using Daldaren.Shared.DrawingPrimitives;
    using Daldaren.Shared.Entities;
    using Daldaren.Shared.DisplayProperties.Trusses;
    using Daldaren.Shared.Entities.Trusses;
        
    /// <summary>
    /// Interface provided by an item that has a leg-down at it's end and provides
    /// a list of material data based on the position and intersection of those 
    /// leg downs.
    /// </summary>
    public interface IAllowLegDownLinking : IEntity
    {
        /// <summary>
        /// Return the list of leg down related material data based on how this leg down intersects the polygon.
        /// </summary>
        /// <param name="poly">Polygon that the leg down intersects on which the material data will be added</param>
        /// <returns>True if the leg-down needs to be updated, otherwise false</returns>
        bool LegDownIntersects(PolygonN poly);

        /// <summary>
        /// Determine intersection with this leg-down element based on the specified segment (slope semi-infinite
        /// segment of an end) profile and resulting polygon.
        /// </summary>
        /// <param name="seg">LineSeg of the top or bottom chord profile</param>
        /// <param name="otherPoly">The poly of the other level of chord</param>
        /// <returns>True if this leg-down intersects the specified segment, otherwise false</returns>
        bool IsFlush(LineSeg seg, PolygonN otherPoly);

        /// <summary>
        /// Whether or not this leg-down should be checked for flush linking or not
        /// </summary>
        /// <returns>True if this leg-down should be checked for flush linking</returns>
        bool AllowFlushLink {get;}

        /// <summary>
        /// An element may implement a method to query it's upperbound (top) from a central intersection point
        /// based on the slope of one of it's interfacing bottom chord.
        /// </summary>
        /// <param name="intersectionPoint">the point of an outward slope, "e", where elevation "Y" is to be queried</param>
        /// <returns>The elevation forming the upper bound of this leg-down element</returns>
        float LegDownTop( Daldaren.Geometry.Point3D intersectionPoint);

        /// <summary>
        /// An element may implement a method to query it's lowerbound (bottom) from a central intersection point
        /// based on the slope of one of it's interfacing bottom chord.
        /// </summary>
        /// <param name="intersectionPoint">the point of an outward slope, "e", where elevation "Y" is to be queried</param>
        /// <returns>The elevation forming the upper bound of this leg-down element</returns>
        float LegDownBottom(Daldaren.Geometry.Point3D intersectionPoint);
    }
}
