namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// 
    /// Required for the Importing to work for Component Items.
    /// 
    public interface IComponentMember : IPolygonMember
    {
        /// <summary>
        /// Plain int flags; no meaning is defined here.
        /// </summary>
        int TurboLeftFlag { get; }
        int TurboRightFlag { get; }
        Pieces.PosiStyle PosiStyle { get;}
        /// <summary>
        /// Null when the member has no piece type set.
        /// </summary>
        ComponentPieceType? ComponentPieceType { get;}
    }
}
