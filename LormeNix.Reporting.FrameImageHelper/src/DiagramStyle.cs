namespace LormeNix.Reporting.FrameImageHelper
{
    public class DiagramStyle
    {
    }
}
