/*
 * Paints the control's image stretched to the control's size over a ButtonFace background, at
 * reduced opacity when disabled; with no image, normal PictureBox painting runs.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Daldaren.UI {
	public class CustomPictureBox : PictureBox {
		protected override void OnPaint(PaintEventArgs args) {
			if(Image != null) {
				Bitmap theImage = new Bitmap( Image, new System.Drawing.Size( Width, Height ) );
				ImageAttributes imageAttributes = new ImageAttributes();
				ColorMatrix colorMatrix = new ColorMatrix();
				// Matrix33 scales alpha only, so a disabled pixel at alpha 255 draws at about 102.
				colorMatrix.Matrix33 = Enabled ? 1f : 0.4f;
				imageAttributes.SetColorMatrix( colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap );

				// Clearing first lets translucent pixels blend with the button colour instead of
				// earlier content.
				args.Graphics.Clear( System.Drawing.Color.FromKnownColor( System.Drawing.KnownColor.ButtonFace ) );
				args.Graphics.DrawImage( theImage, new Rectangle( 
					0, 0, theImage.Width, theImage.Height ), 
					0, 0, theImage.Width, theImage.Height, 
					GraphicsUnit.Pixel, imageAttributes );
				imageAttributes.Dispose();
				theImage.Dispose();
			}
			else {
				base.OnPaint(args);
			}
		}
	}
}
