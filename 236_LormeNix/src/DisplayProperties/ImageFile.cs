/*
 * Draws a bitmap scaled uniformly into the rectangle spanned by two corner points, centred along
 * whichever direction has spare room. Draw gets the fitted rectangle from Start, End and the
 * bitmap size through GetBestFitRectangle and draws there inside a saved and restored Graphics
 * state. The primitive carries no brush or pen.
 */
using System;
using System.Drawing;

namespace LormeNix.DisplayProperties
{
    public class ImageFile : ImagePrimitive
    {
        private System.Drawing.Bitmap imagefile;
        private PointF start;
        private PointF end;
        public Bitmap FileImage
        {
            get
            {
                return this.imagefile;
            }
            set { this.imagefile = value; }
        }

        public PointF Start
        {
            get { return this.start; }
            set { this.start = value; }
        }
        public PointF End
        {
            get { return this.end; }
            set { this.end = value; }
        }
        public ImageFile(PointF pt1, PointF pt2, System.Drawing.Bitmap image) : base(null, null)
        {
            this.Start = pt1;
            this.End = pt2;
            this.imagefile = image;
        }

        public override void Draw(System.Drawing.Graphics grfx)
        {

            RectangleF destinationImageRectangle = CalculateDestinationRectangle();
            System.Drawing.Drawing2D.GraphicsState state = grfx.Save();
            grfx.DrawImage(imagefile,destinationImageRectangle);
            grfx.Restore(state);
        }

        /// <summary>
        /// Matches on the two points only; the bitmap is not compared.
        /// </summary>
        public override bool IsSamePrimitive(ImagePrimitive imagePrimitive)
        {
            ImageFile imageFile = imagePrimitive as ImageFile;
            if (imageFile != null && imageFile.Start == Start && imageFile.End == End)
                return true;

            return false;
        }

        public override System.Drawing.RectangleF Bounds
        {
            // Width or height comes out negative when End lies left of or above Start.
            get { return new RectangleF(Start.X, Start.Y, End.X - Start.X, End.Y - Start.Y); }
        }
        /// <summary>
        /// Returns the destination rectangle scaled uniformly to fit the source
        /// </summary>
        private RectangleF CalculateDestinationRectangle()
        {
            RectangleF destRect = new RectangleF(Start.X, Start.Y, End.X - Start.X, End.Y - Start.Y);
            SizeF sourceSize = new SizeF(imagefile.Width, imagefile.Height);
            return GetBestFitRectangle(destRect, sourceSize);
        }

        /// <summary>
        /// Letterboxes the object. When the target is relatively wider than the object, the height
        /// is kept and the width shrinks and is centred horizontally; otherwise the width is kept
        /// and the height is centred. For example, a 200×100 target at (0, 0) with a 50×50 object
        /// has aspect 2 &gt; 1, giving (50, 0, 100, 100). Equal aspects take the else branch and
        /// reproduce the target.
        /// </summary>
        public static RectangleF GetBestFitRectangle(RectangleF screenBounds, SizeF objectSize)
        {
            RectangleF loadableImageBounds = new RectangleF();

            // Any zero dimension leaves the result as the default rectangle.
            if (screenBounds.Height != 0.0f && screenBounds.Width != 0.0f && objectSize.Width != 0.0f && objectSize.Height != 0.0f)
            {
                // The signs keep the fitted rectangle pointing the same way as a target given with
                // a negative width or height.
                float loadableWidthSign = screenBounds.Width < 0 ? -1.0f : 1.0f;
                float loadableHeightSign = screenBounds.Height < 0 ? -1.0f : 1.0f;
                float loadableAspect = Math.Abs(screenBounds.Width / screenBounds.Height);
                float imageAspect = Math.Abs(objectSize.Width / objectSize.Height);
                if (loadableAspect > imageAspect)
                {
                    loadableImageBounds.Height = screenBounds.Height;
                    loadableImageBounds.Width = Math.Abs(screenBounds.Height) * imageAspect * loadableWidthSign;
                    loadableImageBounds.X = screenBounds.X + (screenBounds.Width - loadableImageBounds.Width) / 2.0f;
                    loadableImageBounds.Y = screenBounds.Y;
                }
                else
                {
                    loadableImageBounds.Width = screenBounds.Width;
                    loadableImageBounds.Height = (Math.Abs(screenBounds.Width) / imageAspect) * loadableHeightSign;
                    loadableImageBounds.X = screenBounds.X;
                    loadableImageBounds.Y = screenBounds.Y + (screenBounds.Height - loadableImageBounds.Height) / 2.0f;
                }
            }
            return loadableImageBounds;
        }
    }
}
