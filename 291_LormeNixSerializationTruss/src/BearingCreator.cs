/*
 * Kinds of bearing creator, STD through BC_GABLE, with implicit values 0 to 4.
 */
using LormeNix.Serialization.Truss;

namespace LormeNix.Serialization.Truss
{
    public enum BearingCreator
    {
        STD,
        USER,
        STUB,
        CANT,
        BC_GABLE,
    }
}
