using System.Windows.Forms;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Wrapper class providing a .Net friendly interface for a set of C++ DirectX rendering functions designed 
    /// to render a set of 2D primitives as if they were a 3D model.
    /// </summary>
    internal class Direct3DRenderer : InteropRendererBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Direct3DRenderer() : base(RenderingSystem.Direct3D)
        {
        }
    }
}
