namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IFrameTableInfo
    {
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IFrameTableInfo_JigTable JigTable { get; }
    }
}
