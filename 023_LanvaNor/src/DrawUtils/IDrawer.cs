/*
 * Contract for anything that draws onto a PdfSharpCore XGraphics surface.
 */
using PdfSharpCore.Drawing;

namespace LanvaNor.DrawUtils
{
    public interface IDrawer
    {
        XGraphics gfx { get; set; }
        bool isMetric { get; set; }

        void Draw();
    }
}
