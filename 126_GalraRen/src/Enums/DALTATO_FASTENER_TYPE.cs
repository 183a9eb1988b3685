/*
 * Lists fastener kinds numbered 0 to 4, with OTHER at 98 and ANY at 99.
 */
namespace GalraRen.Enums
{
    public enum DALTATO_FASTENER_TYPE
    {
        DALTATO_NAIL = 0,
        DALTATO_SCREW,
        DALTATO_BOLT,
        DALTATO_ANCHOR,
        DALTATO_FASTENER_HYBRID,
        DALTATO_OTHER = 98,
        DALTATO_FASTENER_TYPE_ANY = 99
    }
}
