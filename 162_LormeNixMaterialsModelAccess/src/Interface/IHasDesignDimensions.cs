/*
 * Design width and depth, kept apart from manufacture and nominal dimensions.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasDesignDimensions
    {
        float DesignWidth { get; }
        float DesignDepth { get; }
    }
}
