namespace LormeNix.Reporting.FrameImageHelper
{
    public class DimensionSet
    {
    }
}
