using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    /// <summary>A leader line of a CAD annotation: the point it marks and the marker drawn there.</summary>
    public interface ICadLeaderLine
    {
        Vector2 MarkerPoint { get; }
        CadLineMarkerStyle MarkerStyle { get; }
        double MarkerSize { get; }
    }
}
