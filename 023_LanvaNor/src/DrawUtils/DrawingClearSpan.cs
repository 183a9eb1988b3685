/*
 * Holds a span from Start to End. Length is derived from them, while RealLength is stored
 * separately.
 */
namespace LanvaNor.DrawUtils
{
    public class DrawingClearSpan
    {
        public double Start { get; set; }
        public double End { get; set; }

        public double Length { get { return End - Start; } }
        public double RealLength { get; set; }
    }
}
