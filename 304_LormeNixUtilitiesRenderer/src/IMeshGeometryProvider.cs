using System.Collections.Generic;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Providers form a tree: each one exposes its own geometry and its child providers through
    /// Children, and visibility and pickability are reported per provider through IsVisible and
    /// IsPickable.
    /// </summary>
    internal interface IMeshGeometryProvider
    {
        string Name { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is visible.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </value>
        bool IsVisible { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is pickable during mouse ray testing.
        /// </summary>
        /// <value><c>true</c> if this instance is pickable; otherwise, <c>false</c>.</value>
        bool IsPickable { get; }

        /// <summary>
        /// Gets the geometry data.
        /// </summary>
        /// <value>The geometry data.</value>
        IEnumerable<IMeshGeometry> GeometryData { get; }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <value>The children.</value>
        IEnumerable<IMeshGeometryProvider> Children { get; }
    }

}
