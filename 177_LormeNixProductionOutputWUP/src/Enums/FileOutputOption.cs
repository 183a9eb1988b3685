/*
 * Two output options: the default and a by-level mode.
 */
namespace LormeNix.Production.Output.WUP.Enums
{
    public enum FileOutputOption
    {
        Default,
        ByLevel,
    }
}
