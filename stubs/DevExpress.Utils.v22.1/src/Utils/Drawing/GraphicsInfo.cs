// Stand-in for DevExpress.Utils.Drawing.GraphicsInfo (DevExpress.Utils.v22.1): a graphics cache to measure on; with no graphics given it measures on a bitmap of its own, which ReleaseGraphics frees.
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    public class GraphicsInfo
    {
        private Bitmap _surface;

        public GraphicsCache Cache { get; private set; }

        public void AddGraphics(Graphics graphics)
        {
            if (graphics == null)
            {
                _surface = new Bitmap(1, 1);
                graphics = Graphics.FromImage(_surface);
            }
            Cache = new GraphicsCache(graphics);
        }

        public void ReleaseGraphics()
        {
            Cache?.Dispose();
            if (_surface != null)
            {
                Cache.Graphics.Dispose();
                _surface.Dispose();
                _surface = null;
            }
        }
    }
}
