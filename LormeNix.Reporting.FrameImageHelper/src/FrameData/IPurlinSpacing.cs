namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IPurlinSpacing
    {
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPurlinSpacing_ChordLabel ChordLabel { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPurlinSpacing_End End { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPurlinSpacing_Spacing Spacing { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPurlinSpacing_Start Start { get; }
    }
}
