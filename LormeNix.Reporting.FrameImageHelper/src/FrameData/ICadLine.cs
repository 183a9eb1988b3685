namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface ICadLine
    {
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadLine_End End { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadLine_EndMarkerStyle EndMarkerStyle { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadLine_MarkerSize MarkerSize { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadLine_Start Start { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadLine_StartMarkerStyle StartMarkerStyle { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadLine_Style Style { get; }
    }
}
