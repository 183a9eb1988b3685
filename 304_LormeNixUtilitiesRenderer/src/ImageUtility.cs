/*
 * Builds a square 32-bit ARGB checkerboard bitmap. The two shorter overloads pass zero sizes and
 * no colours, so the full overload applies its defaults. Cells are filled row by row, cycling
 * through the colour list. The Graphics and brush are disposed before return, and the caller owns
 * the returned bitmap.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace LormeNix.Utilities.Renderer
{
  public static class ImageUtility
  {
    public static Bitmap GenerateCheckerBitmap()
    {
      return GenerateCheckerBitmap(0, 0, null);
    }

    public static Bitmap GenerateCheckerBitmap( int checkerSize, int checkerCount )
    {
      return GenerateCheckerBitmap(checkerSize, checkerCount, null);
    }

    public static Bitmap GenerateCheckerBitmap( int checkerSize, int checkerCount, params Color[] checkerColors )
    {
      // Negative arguments are made positive. A zero size or count then falls back to 16-pixel
      // cells and 15 cells per side.
      checkerSize = System.Math.Abs(checkerSize);
      checkerCount = System.Math.Abs(checkerCount);

      if ( checkerSize == 0 )
      {
        checkerSize = 16;
      }

      if ( checkerCount == 0 )
      {
        checkerCount = 15;
      }

      if ( (checkerColors == null) || (checkerColors.Length <= 1) )
      {
        checkerColors = new[] { Color.Black, Color.White };
      }

      SolidBrush brush = new SolidBrush(Color.Magenta);
      Bitmap checkerBitmap = new Bitmap(checkerSize * checkerCount, checkerSize * checkerCount, PixelFormat.Format32bppArgb);
      Graphics g = Graphics.FromImage(checkerBitmap);
      int iColor = 0;
      for ( int y = 0; y < checkerBitmap.Height; y += checkerSize )
      {
        for ( int x = 0; x < checkerBitmap.Width; x += checkerSize )
        {
          brush.Color = checkerColors[iColor];
          g.FillRectangle(brush, x, y, checkerSize, checkerSize);
          iColor = (iColor + 1) % checkerColors.Length;
        }

        // When the cell count is a multiple of the colour count, a row ends on the colour it began
        // with, so one extra step shifts the next row. For example, 4 cells and 2 colours end at
        // index 0, which becomes 1; with 15 cells the index is already 1.
        if ( checkerCount % checkerColors.Length == 0 )
          iColor = (iColor + 1) % checkerColors.Length;
      }
      g.Dispose();
      brush.Dispose();

      return checkerBitmap;
    }
  }
}
