/*
 * Element kinds a description can name, Interior through Manual.
 */
namespace LormeNix.Production.Output.CDT.Enums
{
    public enum CDTElementDescription
    {
        Interior,
        Exterior,
        Floor,
        Roof,
        Apex,
        Manual
    }
}
