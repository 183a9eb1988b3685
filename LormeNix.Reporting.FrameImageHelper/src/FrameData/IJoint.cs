namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IJoint
    {
    }
}
