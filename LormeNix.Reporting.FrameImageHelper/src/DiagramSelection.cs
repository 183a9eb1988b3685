namespace LormeNix.Reporting.FrameImageHelper
{
    public class DiagramSelection
    {
    }
}
