/*
 * Three axis values; X, being first, is the zero default.
 */
namespace LormeNix.Production.Output.WUP.Enums
{
    public enum WUPDrillDirection
    {
        X,
        Y,
        Z
    }
}
