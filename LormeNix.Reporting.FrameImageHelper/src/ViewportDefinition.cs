namespace LormeNix.Reporting.FrameImageHelper
{
    public class ViewportDefinition
    {
    }
}
