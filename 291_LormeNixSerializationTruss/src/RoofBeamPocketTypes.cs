/*
 * Beam pocket presence: None is 0 and the default, BeamPocket is 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum RoofBeamPocketTypes
    {
        None,

        BeamPocket
    }
}
