namespace LormeNix.Reporting.FrameImageHelper
{
    public class ColourScheme
    {
    }
}
