using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper.Interactive;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// What the interactive front end (FrameImageDrawing) reads of a laid-out diagram: its dimensions,
    /// the folder of its pictures, and the truss plot drawn again as laid out (with the user's edits).
    /// </summary>
    internal partial class Diagram
    {
        internal IEnumerable<Dimension> Dimensions
        {
            get
            {
                return new[]
                {
                    _internalDimensions, _topHorizontalDimensions, _bottomHorizontalDimensions, _leftVerticalDimensions,
                    _rightVerticalDimensions, _topRakedDimensions, _bottomRakedDimensions, _userInternalDimensions,
                    _offsetDimensions, _topTruncatedAreaDimensions,
                }.Where(collection => collection != null).SelectMany(collection => collection);
            }
        }

        internal string WmfPath => _wmfPath;

        internal void RenderLaidOutTrussPlot(ISimpleGraphicsContext deviceContext) => RenderTrussPlot(deviceContext);
    }
}
