namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IPhysicalHangerConnection
    {
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPhysicalHangerConnection_IsFactoryFitted IsFactoryFitted { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPhysicalHangerConnection_IsHoldDown IsHoldDown { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPhysicalHangerConnection_IsNail IsNail { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPhysicalHangerConnection_IsStandard IsStandard { get; }
    }
}
