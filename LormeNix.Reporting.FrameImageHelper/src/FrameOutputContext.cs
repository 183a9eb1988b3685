namespace LormeNix.Reporting.FrameImageHelper
{
    public class FrameOutputContext
    {
    }
}
