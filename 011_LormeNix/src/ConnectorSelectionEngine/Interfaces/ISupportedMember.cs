/*
 * Holds the settable description of a supported member: type, shape, material, single-ply width,
 * depth, plies, skew, slope and vertical offset, plus down and up loads, each with its own load
 * duration factor.
 */
namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public interface ISupportedMember
    {
        SupportedMemberType Type { get;set; }
        SupportedMemberShape Category { get;set; }
        SupportedMaterialType MaterialType { get;set; }
        float WidthSinglePly { get;set; }
        float Depth { get;set; }
        int Plies { get;set; }
        float Skew { get;set; }
        float Slope { get;set; }
        float VerticalOffset { get;set; }
        float DownwardLoad { get;set; }
        LoadDurationFactor DownwardLdf { get;set; }
        float UpwardLoad { get;set; }
        LoadDurationFactor UpwardLdf { get;set; }
        ISupportedMemberProperties SupportedMemberProperties { get; }
    }
}
