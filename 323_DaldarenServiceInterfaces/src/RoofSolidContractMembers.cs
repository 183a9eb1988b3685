namespace Daldaren.ServiceInterfaces
{
    public partial interface IConnectionObject
    {
        /// <summary>
        /// The connector's centroid in the model (world) coordinates.
        /// </summary>
        Daldaren.Geometry.Point3D WorldCentroid();
    }

    public partial interface IPlane
    {
        /// <summary>
        /// The plane's pitch (its slope angle).
        /// </summary>
        float Pitch { get; }
    }
}
