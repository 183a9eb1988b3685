/*
 * Mesh geometry flags with the same names and bit values as MeshDataFlags.
 */
using System;

namespace LormeNix.Utilities.Renderer {
	[Flags]
	public enum MeshGeometryFlags
	{
		None = 0x00000000,

		Indexed = 0x00000001,

		Textured = 0x00000002,

		PerVertexColor = 0x00000004,

		PerVertexNormal = 0x00000008,

		Transformed = 0x00000010,

	}
}
