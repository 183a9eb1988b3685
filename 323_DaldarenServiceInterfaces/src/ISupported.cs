using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A supported entity that gives the plane it bears on (a roof beam on a wall: part 204's
    /// WoodWall reads the plane's heights at both wall faces). Null when it has no plane.
    /// </summary>
    public partial interface ISupported
    {
        Plane3D SupportedPlane { get; }
    }
}
