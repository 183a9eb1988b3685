/*
 * Material kinds numbered 0 to 4, with MT_LMBR as the default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum MtrlType
    {
        MT_LMBR = 0,
        MT_STEEL,
        MT_POSI,
        MT_FICTIVE,
        MT_INFINITE
    }
}
