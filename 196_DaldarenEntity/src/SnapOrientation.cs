/*
 * Says whether a dimension snaps vertically, horizontally or not at all. IDimensionEntity exposes
 * it as OrientationSnap.
 */
using System.Security.Permissions;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Utilities;


namespace Daldaren.Entity
{
    public enum SnapOrientation { None, Vertical, Horizontal };
}
