namespace LormeNix.Management.Settings
{
    /// <summary>
    /// The design program a user prefers, kept as a byte in the user's settings: the system's
    /// choice, the primary or the secondary program.
    /// </summary>
    public enum UserDesignProgramPreference : byte
    {
        Auto,
        Primary,
        Secondary
    }
}
