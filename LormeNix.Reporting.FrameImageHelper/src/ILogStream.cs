namespace LormeNix.Reporting.FrameImageHelper
{
    public interface ILogStream
    {
    }
}
