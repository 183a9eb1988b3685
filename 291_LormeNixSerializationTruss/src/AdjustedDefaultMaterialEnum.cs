/*
 * Adjusted default material mode: none (0), manual (1) or heels (2).
 */
namespace LormeNix.Serialization.Truss
{
    public enum AdjustedDefaultMaterialEnum
    {
        ADJ_DEFMAT_NONE,
        ADJ_DEFMAT_MANUAL,
        ADJ_DEFMAT_HEELS
    }
}
