namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface ICadRectangle
    {
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadRectangle_Angle Angle { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadRectangle_Length Length { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadRectangle_Origin Origin { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadRectangle_Style Style { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadRectangle_Width Width { get; }
    }
}
