using System.Drawing;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Interface through which client application can render any
    /// Mesh based 3D image (file based) directly into a vector 
    /// polygon collection.
    /// </summary>
    public interface IVectorOutputRenderer
    {
        /// <summary>
        /// Outputs render result to a polygon data collection.
        /// </summary>
        /// <param name="viewSize">Size of the output each.</param>
        /// <param name="args">Vector output arguments.</param>
        /// <returns>Output polygon data.</returns>
        PolygonDataCollection RenderVector(SizeF viewSize, VectorOutputArgs args);
    }
}
