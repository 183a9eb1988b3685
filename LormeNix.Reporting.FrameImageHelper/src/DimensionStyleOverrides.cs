namespace LormeNix.Reporting.FrameImageHelper
{
    public class DimensionStyleOverrides
    {
    }
}
