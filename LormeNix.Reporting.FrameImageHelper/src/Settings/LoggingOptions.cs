namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    public class LoggingOptions
    {
    }
}
