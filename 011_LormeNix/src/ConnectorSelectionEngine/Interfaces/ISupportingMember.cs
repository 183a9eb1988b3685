/*
 * Holds the settable description of a supporting member: type, shape, material, single-ply width,
 * depth, plies and slope, plus its properties; it has no skew, offset or loads.
 */
namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public interface ISupportingMember
    {
        SupportingMemberType Type { get;set; }
        SupportingMemberShape Category { get;set; }
        SupportingMaterialType MaterialType { get;set; }
        float WidthSinglePly { get;set; }
        float Depth { get;set; }
        int Plies { get;set; }
        float Slope { get;set; }
        ISupportingMemberProperties SupportingMemberProperties { get; }
    }
}
