namespace LormeNix.Infrastructure.DAC
{
    /// <summary>
    /// The command timeout definitions that <see cref="DACHelper.CreateCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database, string, bool, byte)"/>
    /// takes. The settings hold one, the default (1): the configured command timeout.
    /// </summary>
    public static class CommandTimeout
    {
        public const byte Default = 1;
    }
}
