namespace LormeNix.Reporting.FrameImageHelper
{
    public class DimensionStyleOverride
    {
    }
}
