/*
 * Extends a group with a floor's type, member depth and area.
 */
namespace LormeNix.Integration.FramingModel
{
    public interface IFloorContainer : IGroup
    {
        string FloorType { get; }
        float FloorMemberDepth { get; }
        float Area { get; }
    }
}
