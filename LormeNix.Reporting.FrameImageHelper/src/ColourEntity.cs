namespace LormeNix.Reporting.FrameImageHelper
{
    public class ColourEntity
    {
    }
}
