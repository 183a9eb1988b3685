/*
 * Adds flange depth and web thickness to the supported member properties for I-shaped members.
 */
namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public interface ISupportedIShapeMemberProperties : ISupportedMemberProperties
    {
        float FlangeDepth { get;set; }
        float WebThickness { get;set; }
    }
}
