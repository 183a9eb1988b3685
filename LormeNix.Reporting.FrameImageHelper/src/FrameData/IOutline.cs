namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IOutline
    {
    }
}
