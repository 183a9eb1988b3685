namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public interface ISupportingIShapeMemberProperties : ISupportingMemberProperties
    {
        float FlangeDepth { get;set; }
        float WebThickness { get;set; }
    }
}
