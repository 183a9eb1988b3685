namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IJigPoint
    {
    }
}
