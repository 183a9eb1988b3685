namespace Daldaren.Utilities
{
    /// <summary>
    /// How a panel output scheme (part 096's SchemeDef.SheathingOptions, kept as its number) takes
    /// the wall's sheathing: none; the designed sheathing, whose full-height sheets the CDT writers
    /// may replace and trim (part 015 reads 1); the precut sheathing of predefined sizes, which the
    /// plug-ins filter by size (parts 015, 058, 170 and 171 read 2). Part 103's scheme dialog sets
    /// it by these names, in the order of its three choices.
    /// </summary>
    public enum SheathingOptions
    {
        None = 0,
        DesignSheathing = 1,
        PrecutSheathing = 2
    }
}
