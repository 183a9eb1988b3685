/*
 * Gives the parts of a colour an SVG needs: a hex string, rebuilt from ARGB so named colours are
 * not written by name, and alpha as 0 to 1, for example 128 gives about 0.502.
 */
using System.Drawing;
using LormeNix.Foundation.Units;

namespace LormeNix.Integration.Nimbus.Utilities
{
  public static class SvgHelper
  {
    public static string ToHex(this Color color) => ColorTranslator.ToHtml(Color.FromArgb(color.ToArgb()));
    public static double Opacity(this Color color) => (color.A / 255d);
  }
}
