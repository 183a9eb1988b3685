namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface INailCluster
    {
    }
}
