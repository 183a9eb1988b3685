/*
 * Bottom chord live load type: None (0) or IBC (1).
 */
namespace LormeNix.Serialization.Truss
{
    public enum BottomChordLiveLoadType
    {
        None,
        IBC
    }
}
