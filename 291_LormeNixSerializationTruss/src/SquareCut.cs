/*
 * Three outcomes take values 0 to 2, with Unknown as the zero default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SquareCut
    {
        Unknown = 0,
        Failed,
        Success
    }
}
