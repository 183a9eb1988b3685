namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>Where the renderer writes its diagnostic log text.</summary>
    public interface ILogStream
    {
        void Write(string text);
    }
}
