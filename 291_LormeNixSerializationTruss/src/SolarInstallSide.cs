/*
 * Two install sides, with From_Left as the zero default and From_Right as 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SolarInstallSide
    {
        From_Left = 0,
        From_Right
    }
}
