/*
 * Polygon data flags; unlike the mesh flags they have no Indexed or PerVertexNormal bits, so
 * Textured is 0x01.
 */
using System;

namespace LormeNix.Utilities.Renderer {
    [Flags]
	public enum PolygonDataFlags : int
	{
        None = 0x00000000,

		Textured = 0x00000001,

		PerVertexColor = 0x00000002,

		Transformed = 0x00000004,
	}
}
