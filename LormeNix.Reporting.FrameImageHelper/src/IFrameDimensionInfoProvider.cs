namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// A plug-in that reads the frame dimension information of a design object (a truss).
    /// </summary>
    public interface IFrameDimensionInfoProvider<T>
    {
        IFrameDimensionInfo GetFrameDimensionInfo(T source);
    }
}
