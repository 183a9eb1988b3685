/*
 * Ties a loadset name and test number to a DeflectionParameter and a flag for whether the limit
 * criteria are active.
 */
namespace LormeNix.Serialization.Truss;

public sealed class DeflectionLimits
{
    public  string? LoadsetName { get; set; }
    public int? TestNumber { get; set; }
    public bool? ActiveLimitCriteria { get; set; }
    public DeflectionParameter? DeflectionParam { get; set; }
    public DeflectionLimits() { }
    /// <summary>
    /// Stores each argument unchanged; the nullable test number and flag may arrive as null.
    /// </summary>
    public DeflectionLimits(string loadsetName, int? testNumber, bool? activeLimitCriteria, DeflectionParameter deflectionParam)
    {
        LoadsetName = loadsetName;
        TestNumber = testNumber;
        ActiveLimitCriteria = activeLimitCriteria;
        DeflectionParam = deflectionParam;
    }
}
