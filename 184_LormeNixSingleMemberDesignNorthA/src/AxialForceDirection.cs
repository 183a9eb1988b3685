/*
 * Direction of an axial force, tension or compression, stored in one byte.
 */
namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    internal enum AxialForceDirection : byte
    {
        Tension = 0,
        Compression = 1
    }
}
