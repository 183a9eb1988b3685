using System;

// The program's configuration flags as part 202's roof truss names them, which no part declares.
namespace Daldaren.Utilities.Settings
{
    /// <summary>
    /// Configuration flags: each has its configuration's bit, so a cast gives the configuration.
    /// </summary>
    [Flags]
    public enum ProgramFlags : long
    {
        Canada = (long)LormeNix.Settings.Configuration.Canada
    }
}
