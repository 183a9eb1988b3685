using LormeNix.Settings;

namespace Daldaren.Configuration
{
    /// <summary>
    /// Where settings and materials come from: the suite's database, or, in standalone engineering
    /// mode (LormeNix.Settings.ApplicationSettings.IsStandaloneEngineering), the local defaults.
    /// </summary>
    public static class ConfigurationRouter
    {
        public static bool ReadFromDB
        {
            get { return !ApplicationSettings.IsStandaloneEngineering; }
        }
    }
}
