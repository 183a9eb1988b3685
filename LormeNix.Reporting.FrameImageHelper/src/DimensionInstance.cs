namespace LormeNix.Reporting.FrameImageHelper
{
    public class DimensionInstance
    {
    }
}
