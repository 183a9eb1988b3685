/*
 * Renders a set of page items into one frozen bitmap sized to their combined bounds. A first pass
 * unions each item's rectangle scaled by 0.75; a second pass draws each item's draw commands into
 * a DrawingVisual that is shifted so the bounds' top-left lands at the origin and then scaled by
 * the requested factor. When the union has no area it returns null. A single shared instance is
 * exposed through Instance.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;

using Matrix = System.Windows.Media.Matrix;

namespace LormeNix.Reporting.Services.PageProcessingService.Rendering
{
    public class WpfPageItemRasterizer : IPageItemRasterizer
    {
        private static WpfPageItemRasterizer _instance = new WpfPageItemRasterizer();
        public static WpfPageItemRasterizer Instance
        {
            get { return _instance; }
        }

        public BitmapSource RasterizePageItems(IEnumerable<PageItem> pageItems, double scale)
        {
            bool first = true;
            Rect itemBounds = new Rect();

            // pageItems is enumerated twice, once for bounds and once for drawing, so it must
            // yield the same items both times.
            if (scale <= 0.0)
            {
                throw new ArgumentOutOfRangeException("scale");
            }

            foreach (var pageItem in pageItems)
            {
                if (first)
                {
                    first = false;
                    itemBounds = new Rect(pageItem.X, pageItem.Y, pageItem.W, pageItem.H);
                    // Only the bounds get the 0.75 factor; the drawing pass applies no such
                    // factor.
                    itemBounds.Scale(0.75, 0.75);
                }
                else
                {
                    Rect pageItemBounds = new Rect(pageItem.X, pageItem.Y, pageItem.W, pageItem.H);
                    pageItemBounds.Scale(0.75, 0.75);
                    itemBounds.Union(pageItemBounds);
                }
            }

            RenderTargetBitmap image = null;

            // No items, or items with zero width or height overall, skip rendering and return
            // null.
            if ((itemBounds.Width > 0.0) && (itemBounds.Height > 0.0))
            {
                bool transformsRequired = false;
                Matrix combinedTransform = new Matrix();
                if (scale != 1.0)
                {
                    // Prepending the translation after the scale makes points translate first,
                    // then scale: with bounds X = 10 and scale 2, x = 10 maps to 0 and x = 60 maps
                    // to 100.
                    combinedTransform.ScalePrepend(scale, scale);
                    transformsRequired = true;
                }

                if (itemBounds.X != 0.0 || itemBounds.Y != 0.0)
                {
                    combinedTransform.TranslatePrepend(-itemBounds.X, -itemBounds.Y);
                    transformsRequired = true;
                }

                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext dc = drawingVisual.RenderOpen())
                {
                    // With scale 1 and bounds at the origin, no transform is pushed.
                    if (transformsRequired)
                    {
                        dc.PushTransform(new MatrixTransform(combinedTransform));
                    }

                    foreach (var pageItem in pageItems)
                    {
                        foreach (DrawCommand drawCommand in PageDrawing.GetDrawCommands(pageItem))
                        {
                            if (drawCommand != null)
                            {
                                drawCommand.Draw(dc);
                            }
                        }
                    }

                    if (transformsRequired)
                    {
                        dc.Pop();
                    }
                }

                // The size comes from the scaled item bounds, rounded up to whole
                // pixels, not from the drawn content's actual bounds.
                int width = (int)Math.Ceiling(itemBounds.Width * scale);
                int height = (int)Math.Ceiling(itemBounds.Height * scale);

                image = new RenderTargetBitmap(width, height, 96.0, 96.0, PixelFormats.Pbgra32);
                image.Render(drawingVisual);
                // Frozen so the returned bitmap can be used from other threads.
                image.Freeze();
            }

            return image;
        }
    }
}
