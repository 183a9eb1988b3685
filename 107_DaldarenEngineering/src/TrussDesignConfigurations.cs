namespace Daldaren.Engineering
{
    /// <summary>
    /// The configurations of the truss design commands (written from part 324's gusset line type
    /// command, which is not offered under the RSA engineering configuration).
    /// </summary>
    public static class TrussDesignConfigurations
    {
        /// <summary>
        /// The RSA engineering configuration: no bit is left and it is no configuration of the
        /// suite, so a check of it answers as outside it.
        /// </summary>
        public const LormeNix.Settings.Configuration RsaEngineering = LormeNix.Settings.Configuration.None;
    }
}
