/*
 * Two web methods, with Wood as the zero default and Posi as 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum WebMethod
    {
        Wood = 0,
        Posi
    }
}
