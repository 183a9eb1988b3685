namespace Daldaren.Utilities
{
    using Configuration = LormeNix.Settings.Configuration;

    /// <summary>
    /// The regional configurations that a program configuration is compared with (part 054's UK
    /// hanger engine runs in the UK one, England's).
    /// </summary>
    public static class RegionalConfiguration
    {
        public const Configuration CFG_DALTATO_UK = Configuration.England;
    }
}
