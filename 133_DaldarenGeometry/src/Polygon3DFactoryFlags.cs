using System;

namespace Daldaren.Geometry
{
    /// <summary>
    /// Options of Polygon3DFactory.CreateCylinderPolygons.
    /// </summary>
    [Flags]
    public enum Polygon3DFactoryFlags
    {
        None = 0,
        /// <summary>The corners, rather than the side midpoints, lie at the requested size.</summary>
        Circumscribed = 1,
        /// <summary>A side, rather than a corner, is centred on the start angle.</summary>
        FirstFlat = 2,
        /// <summary>Faces that fail Polygon3DImmutable's checks are left out.</summary>
        ValidatePolygons = 4,
        Obround = 8,
        RoundedRectangular = 16,
        /// <summary>With any of the three Create values named, only the named faces are built: the
        /// side faces (either side value) and the end faces; with none, all are built.</summary>
        CreateLeftSide = 32,
        CreateRightSide = 64,
        CreateEnds = 128,
        /// <summary>The side count given is the one built (as a plain cylinder is always built; part
        /// 021 names it for its upright obstructions, whose end face it reads).</summary>
        SetNumberOfSides = 256,
    }
}
