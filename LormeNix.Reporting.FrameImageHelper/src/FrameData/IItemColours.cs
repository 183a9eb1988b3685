namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IItemColours
    {
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IItemColours_BackgroundColour BackgroundColour { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IItemColours_FillColour FillColour { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IItemColours_InnerLineColour InnerLineColour { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IItemColours_OutlineColour OutlineColour { get; }
    }
}
