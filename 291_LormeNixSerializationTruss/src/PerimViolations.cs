/*
 * Perimeter violation handling; NotAllowed is 0 and the default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum PerimViolations
    {
        NotAllowed,

        UseJointTypeSettings,

        DisregardJointTypeSettings,

        TryEachOrientationSettingFirst
    }
}
