/*
 * Builds the pieces of the backstage view for recently used files and prepares their preview
 * images. CreateMRUItemContainer turns one item's events into a horizontal row of buttons and adds
 * the row to the panel. It takes the largest row size so far and returns it, grown to cover the
 * new row. ScaleImg renders an image into a panel-sized bitmap. LoadMRUJobPreviews fills a shared
 * dictionary of thumbnails keyed by file location.
 */
using DevComponents.DotNetBar;
using LormeNix.Common.BusinessEntities;
using Daldaren.Primitives;
using Daldaren.SuiteHelpers;
using Daldaren.UI.LocalCommandHandlers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Daldaren.UI
{
    /// <summary>
    /// Helper methods for <see cref="OpenFilesTabHandler"/> and <see cref="NewFilesTabHandler"/>.
    /// </summary>
    static class BackstageUtilities
    {
        /// <summary>
        /// An item with no events adds no container and returns maxMRUSize unchanged. Otherwise
        /// each side grows independently: a running maximum of (200, 40) and a new row of (250, 36)
        /// give (250, 40).
        /// </summary>
        internal static Size CreateMRUItemContainer(ItemPanel itemPanel, Size maxMRUSize, MRUBackstageItem item, EventHandler mouseHover, EventHandler mouseLeave)
        {
            ItemContainer itemContainer = new ItemContainer()
            {
                LayoutOrientation = eOrientation.Horizontal
            };
            foreach (MRUBackstageEvent mruEvent in item.Events)
            {
                ButtonItem newButton =
                    new ButtonItem(mruEvent.Label)
                    {
                        Text = mruEvent.Label,
                        ButtonStyle = mruEvent.Style,
                        UseSmallImage = false,
                        ImageFixedSize = new Size(32, 32),
                        ImagePaddingHorizontal = 8,
                        ImagePosition = eImagePosition.Left,
                        Icon = RuntimeResourceManager.GetIcon(mruEvent.ImageName),
                        Orientation = eOrientation.Horizontal,
                        Tooltip = mruEvent.ToolTip,
                        Tag = item
                    };
                // Each button gets its own event's click handler, while the hover and leave
                // handlers are shared by every button; Tag carries the item so those handlers can
                // tell which item was hit.
                newButton.Click += mruEvent.Handler;
                newButton.MouseEnter += mouseHover;
                newButton.MouseLeave += mouseLeave;

                itemContainer.SubItems.Add(newButton);
            }

            if (itemContainer.SubItems.Count > 0)
            {
                itemPanel.Items.Add(itemContainer);
                // The container is sized after it is added to the panel, so its Size reflects the
                // laid-out buttons before it is compared with the maximum.
                itemContainer.RecalcSize();

                maxMRUSize = new Size(
                    Math.Max(maxMRUSize.Width, itemContainer.Size.Width),
                    Math.Max(maxMRUSize.Height, itemContainer.Size.Height));
            }

            return maxMRUSize;
        }

        /// <summary>
        /// Scale an image to fill panel while maintaining aspect ratio (images get cut off)
        /// </summary>
        internal static Image ScaleImg(Image img, int panelWidth, int panelHeight)
        {
            Bitmap bmp = null;
            try
            {
                int xDest = 0;
                int yDest = 0;
                float panelScale = 0;
                float widthScale = 0;
                float heightScale = 0;
                widthScale = (((float)panelWidth) / ((float)img.Width));
                heightScale = (((float)panelHeight) / ((float)img.Height));
                // The larger of the two ratios is used, so the image covers the whole panel and
                // the overflowing side is centred by a negative offset. For a 200x100 panel and a
                // 100x100 image, the ratios are 2 and 1, so the scale is 2 and yDest is (100 -
                // 200) / 2 = -50. The image is drawn at 200x200, and 50 pixels are cut from its
                // top and bottom.
                if (heightScale > widthScale)
                {
                    panelScale = heightScale;
                    xDest = Convert.ToInt16((panelWidth - (img.Width * panelScale)) / 2);
                }
                else
                {
                    panelScale = widthScale;
                    yDest = Convert.ToInt16((panelHeight - (img.Height * panelScale)) / 2);
                }
                int newWidth = (int)((float)img.Width * panelScale);
                int newHeight = (int)((float)img.Height * panelScale);

                bmp = new Bitmap(panelWidth, panelHeight);
                bmp.SetResolution(img.HorizontalResolution, img.VerticalResolution);
                using (Graphics graphic = Graphics.FromImage(bmp))
                {
                    // The new sizes are truncated to whole pixels, so a sliver of the panel may
                    // stay uncovered; clearing first makes that sliver white.
                    graphic.Clear(Color.White);
                    graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphic.DrawImage(img, new Rectangle(xDest, yDest, newWidth, newHeight), new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                }
            }
            // Assume this method fails on the scaling if no image was passed
            catch { }
            // Any exception is swallowed. The result is null if the failure happens before the
            // bitmap is created, and otherwise the bitmap as far as it was drawn.
            return bmp;
        }

        internal static Image ByteArrayToImage(byte[] byteArrayIn)
        {
            // The stream stays open for the lifetime of the returned image, as GDI+ requires.
            var ms = new System.IO.MemoryStream(byteArrayIn);
            return Image.FromStream(ms);
        }

        public static void LoadMRUJobPreviews(
            List<MRUBackstageItem> backstageItems,
            Dictionary<string, IModelImage> imageBuffer)
        {
            foreach (MRUBackstageItem backstageItem in backstageItems)
            {
                // if job already has a preview (from MCM) don't reload it
                if (!imageBuffer.ContainsKey(backstageItem.FileLocation))
                {
                    // Because entries are added as the loop goes, a file location that appears
                    // twice is read only once. FirstOrDefault stores null when no thumbnail
                    // exists, and that null entry stops later calls from reading the file again.
                    imageBuffer.Add(
                        backstageItem.FileLocation,
                        ((IImageReader)SuiteHelpers.ModelPersistence.PersistenceAPI).ReadImages(backstageItem.FileLocation, ImageUsages.Thumbnail).FirstOrDefault());
                }
            }
        }
    }
}
