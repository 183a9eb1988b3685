namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// The orientation number a member piece's report data holds (part 119's
    /// <c>MemberPieceData.Orientation</c>): the piece geometry's orientation flag, 1 where it is
    /// set, for a member laid laterally.
    /// </summary>
    public static class ComponentPieceOrientationType
    {
        public const int LATERAL = 1;
    }
}
