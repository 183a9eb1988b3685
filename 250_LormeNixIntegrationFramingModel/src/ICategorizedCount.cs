/*
 * Pairs a category of any type with how many items fall in it.
 */
namespace LormeNix.Integration.FramingModel
{
    public interface ICategorizedCount<T>
    {
        T Category { get; }
        int Count { get; }
    }
}
