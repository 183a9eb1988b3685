namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IAnalogBearing
    {
    }
}
