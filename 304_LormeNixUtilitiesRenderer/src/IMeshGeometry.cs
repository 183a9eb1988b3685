using System.Drawing;

using LormeNix.Utilities.Renderer.Effects;


namespace LormeNix.Utilities.Renderer
{
	/// <summary>
	/// Represents a mesh geometry.
	/// </summary>
    internal interface IMeshGeometry
    {
        /// <summary>
        /// Gets the face culling.
        /// </summary>
        /// <value>The face culling.</value>
        WindingOrder FaceCulling { get; }

        /// <summary>
        /// Gets the vertices.
        /// </summary>
        /// <value>The vertices.</value>
        Vector3[] Vertices { get; }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        int Count { get; }

        /// <summary>
        /// Gets the indices.
        /// </summary>
        /// <value>The indices.</value>
        int[] Indices { get; }

        /// <summary>
        /// Gets the colors.
        /// </summary>
        /// <value>The colors.</value>
        Color[] Colors { get; }

        /// <summary>
        /// Gets the normals.
        /// </summary>
        /// <value>The normals.</value>
        Vector3[] Normals { get; }

        /// <summary>
        /// Gets the texture coords.
        /// </summary>
        /// <value>The texture coords.</value>
        Vector2[] TextureCoords { get; }

        /// <summary>
        /// Gets or sets the texture info.
        /// </summary>
        /// <value>The texture info.</value>
        TextureInfo TextureInfo { get; set; }

        /// <summary>
        /// Gets or sets the effect info.
        /// </summary>
        /// <value>The effect info.</value>
        EffectInfo EffectInfo { get; set; }
    }
}
