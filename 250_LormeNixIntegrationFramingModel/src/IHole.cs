/*
 * Gives a hole's width and height, the base that the richer hole interfaces extend.
 */
namespace LormeNix.Integration.FramingModel
{
    public interface IHole
    {
        float Width { get; }
        float Height { get; }
    }
}
