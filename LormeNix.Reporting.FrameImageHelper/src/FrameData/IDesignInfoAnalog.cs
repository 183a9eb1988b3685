namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    /// <summary>The nailing design values of an analog (nailed) frame.</summary>
    public interface IDesignInfoAnalog
    {
        double BoardThickness { get; }
        double NailDiameter { get; }
        double ParallelNailDistanceToGrain { get; }
        double PerpendicularNailDistanceToGrain { get; }
        int NumberOfColumns { get; }
        string SpliceBoardName { get; }
    }
}
