namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A polygonal shape.
    /// </summary>
    public interface IPolygonShape : IBaseShape
    {
    }
}
