namespace LormeNix.Reporting.FrameImageHelper
{
    public interface IFrameDimensionInfo
    {
    }
}
