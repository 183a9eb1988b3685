/*
 * Selects truss analysis (0) or matrix-frame analysis (1) for a truss.
 */
namespace LormeNix.Serialization.Truss
{
    public enum AnalysisType
    {
        Truss,
        MatrixFrame,
    }
}
