namespace LormeNix.Management.Settings
{
    /// <summary>
    /// The user's design program preference as the byte the user's settings keep
    /// (ManagementUserSettings.DesignProgramPreference), named after UserDesignProgramPreference's
    /// members: the system's choice, the primary or the secondary program.
    /// </summary>
    public static class DesignProgramPreference
    {
        public const byte Default = (byte)UserDesignProgramPreference.Auto;
        public const byte SecondaryDesignProgram = (byte)UserDesignProgramPreference.Secondary;
    }
}
