namespace NorreDex.Core
{
    /// <summary>
    /// Constants used throughout the API
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// BA Hanger part name prefix
        /// </summary>
        public const string BA_HANGER_PREFIX = "BA";
    }
}
