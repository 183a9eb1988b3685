namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public class EndVerticalInfo
    {
    }
}
