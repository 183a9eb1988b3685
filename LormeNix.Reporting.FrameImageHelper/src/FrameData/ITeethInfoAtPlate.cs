namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface ITeethInfoAtPlate
    {
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ITeethInfoAtPlate_MemberTeethData MemberTeethData { get; }
    }
}
