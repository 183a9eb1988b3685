/*
 * Each chord type is a single bit from 0x02 to 0x80, so no member is 0 or 0x01 and a zero default
 * names none.
 */
namespace LormeNix.Serialization.Truss
{
    public enum TrussConnectionChordType
    {
        TopChord = 0x02,
        BottomChord = 0x04,
        WalingPlate = 0x08,
        EndVertical = 0x10,
        Other = 0x20,
        VirtualOverhangStrut = 0x40,
        Web = 0x80
    }
}
