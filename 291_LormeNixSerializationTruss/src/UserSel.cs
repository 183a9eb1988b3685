/*
 * Three selections take values 0 to 2, with UseUnknown as the zero default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum UserSel
    {
        UseUnknown = 0,
        UseEfficiency,
        UseStiffness
    }
}
