namespace LormeNix.Reporting.FrameImageHelper
{
    public class DimensionPointStyle
    {
    }
}
