/*
 * Quick load origins 0 to 3; ORIGIN_MAX, at 4, counts them.
 */
namespace LormeNix.Serialization.Truss
{
    public enum QuickLoadOriginEnum
    {
        GRAPHIC_LOAD_DLG = 0,
        DALDAREN,
        KEYMARK,
        COMPUTRUS,
        ORIGIN_MAX
    }
}
