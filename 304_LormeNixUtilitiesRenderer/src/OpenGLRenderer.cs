/*
 * Picks the OpenGL rendering system for InteropRendererBase, which supplies all of its behavior,
 * since it adds no members.
 */
using System.Windows.Forms;

using LormeNix.Utilities.Renderer;
using LormeNix.Utilities.Renderer.Effects;
using LormeNix.Geometry;
using LormeNix.Utilities.DirectX;

namespace LormeNix.Utilities.Renderer
{
    internal class OpenGLRenderer : InteropRendererBase
    {
        public OpenGLRenderer()
            : base(RenderingSystem.OpenGL)
        {
        }

    }
}
