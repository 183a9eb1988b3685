namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface ICadCircle
    {
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadCircle_Centre Centre { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadCircle_Radius Radius { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadCircle_Style Style { get; }
    }
}
