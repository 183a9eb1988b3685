namespace Daldaren.Member
{
    /// <summary>
    /// How a wall member is produced (a wall member's settings hold it; a production scheme gives it
    /// by member type): on the wall panel itself, or apart from it as an assembly, a component, ...
    /// Part 103's panel export sends the members produced on the panel with the panel and the others
    /// with their assembly. <c>None</c> is no style of its own (the wall's): the callers name it
    /// also <c>Default</c>, <c>Unknown</c> and <c>WallProductionStyle</c> where no scheme says
    /// otherwise; <c>Normal</c> is the standard style. No caller lists the styles.
    /// </summary>
    public enum WallMemberProductionStyle
    {
        None = 0,
        Standard,
        Panel,
        ProductionAssembly,
        Component,
        Hybrid,
        Automatic,
        AccomodateForPosition,
        IReplaced,
        Default = None,
    }
}
