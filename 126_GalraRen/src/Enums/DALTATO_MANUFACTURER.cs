/*
 * Numbers manufacturers 0 to 2 in order, with COMMODITY set apart at 99.
 */
namespace GalraRen.Enums
{
    public enum DALTATO_MANUFACTURER
    {
        DALTATO_GALTENIX = 0,
        DALTATO_USP,
        M_FASTENMASTER,
        DALTATO_COMMODITY = 99
    }
}
