/*
 * Bundles a maximum deflection limit, an integer allowable value and a minimum for a ratio test.
 */
namespace LormeNix.Serialization.Truss;

public sealed class DeflectionConstant
{
    public float? AllowableMaxDeflectionLimit { get; set; }
    public int? AllowableLR { get; set; }
    public float? MinimumForRatioTest { get; set; }
    /// <summary>
    /// Only the first argument is non-nullable; the other two may be passed as null.
    /// </summary>
    public DeflectionConstant(float allowableMaxDeflectionLimit, int? allowableLR, float? minimumForRatioTest)
    {
        AllowableMaxDeflectionLimit = allowableMaxDeflectionLimit;
        AllowableLR = allowableLR;
        MinimumForRatioTest = minimumForRatioTest;
    }
    public DeflectionConstant() { }
}
