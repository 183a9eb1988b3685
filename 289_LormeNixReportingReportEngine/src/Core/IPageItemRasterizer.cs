using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// An inteface to rasterize (render to image) the set of items contained within a
    /// particular report page.  It does not necessarily rasterize the entire page.
    /// </summary>
    public interface IPageItemRasterizer
    {
        /// <summary>
        /// Renders just the given items into one bitmap at the given scale.
        /// </summary>
        BitmapSource RasterizePageItems(IEnumerable<PageItem> pageItems, double scale);
    }
}
