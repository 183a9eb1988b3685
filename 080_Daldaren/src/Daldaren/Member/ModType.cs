/*
 * Internal list of member modification kinds: trims, extends, clips, finger cuts, transforms and
 * translations.
 */
namespace Daldaren.Member 
{
    internal enum ModType
    {
        TrimExtendByDistance,
        TrimExtendToPlane,
        ClipToPlane,
        DeepTrimExtendByDistance,
        DeepTrimExtendToPlane,
        FingerCut,
        GeometricTransform,
        Translation,
        TrimMemberToPlane,
    }
}
