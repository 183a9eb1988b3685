/*
 * Describes a proprietary cap-and-post material with weight and series. Besides an integer column
 * type, an LSDColumnFactoredResistance value and minimum and maximum assembly heights, it gives a
 * shape, color and numbered dimensions for each part: tube, collar, shaft, base and top. The parts
 * differ in detail: collar and shaft have one dimension each, base has two, and tube and top have
 * three. Every part except the shaft also has a height.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface ICapAndPost : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasWeight, IHasSeries
    {
        int ColumnType { get; }
        float LSDColumnFactoredResistance { get; }
        float AssemblyMinHeight { get; }
        float AssemblyMaxHeight { get; }
        string TubeShape { get; }
        float TubeHeight { get; }
        string TubeColor { get; }
        float TubeDim1 { get; }
        float TubeDim2 { get; }
        float TubeDim3 { get; }
        string CollarShape { get; }
        float CollarHeight { get; }
        string CollarColor { get; }
        float CollarDim1 { get; }
        float ShaftDim1 { get; }
        string ShaftShape { get; }
        string ShaftColor { get; }
        string BaseShape { get; }
        float BaseHeight { get; }
        string BaseColor { get; }
        float BaseDim1 { get; }
        float BaseDim2 { get; }
        string TopShape { get; }
        float TopHeight { get; }
        string TopColor { get; }
        float TopDim1 { get; }
        float TopDim2 { get; }
        float TopDim3 { get; }
    }
}
