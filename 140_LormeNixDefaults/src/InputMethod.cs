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
        FLOORINPUT
    }
}
