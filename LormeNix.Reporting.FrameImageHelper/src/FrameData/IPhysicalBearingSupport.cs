namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IPhysicalBearingSupport
    {
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPhysicalBearingSupport_SupportType SupportType { get; }
    }
}
