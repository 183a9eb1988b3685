namespace LormeNix.Defaults
{
    /// <summary>
    /// Zero means no input method; Shape and Detail are the only chosen modes.
    /// </summary>
    public enum InputMethod
    {
        None     = 0,
        Shape    = 1,
        Detail   = 2,
        // Read by part 280's sheathing settings: the mono and floor truss inputs.
        MONOINPUT,
        FLOORINPUT,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        BestGuess = 5,
        // Part 189's names (the North American truss helper), each a new value after the ones above.
        Rafter,
        TopChordCutRise,
        Truss,
        ManualLinear,
    }
}
