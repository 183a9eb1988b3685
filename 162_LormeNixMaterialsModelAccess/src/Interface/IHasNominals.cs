/*
 * Nominal width and depth, distinct from design and manufacture dimensions.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasNominals
    {
        float NominalWidth { get; }
        float NominalDepth { get; }
    }
}
