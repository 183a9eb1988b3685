/*
 * End connection kinds. Unknown is -1, so Rigid takes 0 and SemiRigid 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum EndConnection
    {
        Unknown = -1,
        Rigid,
        Pinned,
        SemiRigid
    };
}
