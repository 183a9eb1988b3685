namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IColouredItem
    {
    }
}
