using System.IO;
using System.Text;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    /// <summary>
    /// Plan-view SVG sent as the thumbnail.
    /// </summary>
    public class ThumbnailAdapter : IThumbnailAdapter
    {
        private readonly string _thumbnailSvg;

        public ThumbnailAdapter(string thumbnailSvg)
        {
            _thumbnailSvg = thumbnailSvg;
        }

        public string Name => "Thumbnail";

        /// <summary>
        /// The SVG is encoded as UTF-8. A new stream is made on every
        /// read; a null SVG throws here.
        /// </summary>
        public MemoryStream ThumbnailStream => new MemoryStream(Encoding.UTF8.GetBytes(_thumbnailSvg));

        public string ContentType => "image/svg+xml";
    }
}
