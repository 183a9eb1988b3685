namespace LormeNix.Defaults.Interfaces.Desinfo
{
    /// <summary>
    /// The order of the checks sets precedence: DetailOnly, then NotDesigned, then the failing
    /// flags, then the Designed forms.
    /// </summary>
    public class DesignUtilities
    {
        /// <summary>
        /// Translates a specified design status value into one of three gross design status values (see SimpleDesignStatus):
        /// Designed, DesignedWithWarnings, or Failed.
        /// </summary>
        /// <param name="designStatus">The design status value to convert into simple form.</param>
        /// <returns>The "simplified" equivalent design status.</returns>
        public static SimpleDesignStatus GetSimpleDesignStatus(DesignStatus designStatus)
        {
            // Because status flags may in theory be combined, most of this doesn't work well with switch/case constructs

            // Detail-only overrides otherwise specified status; don't apply to member segments
            if (designStatus.HasFlag(DesignStatus.DetailOnly))
                return SimpleDesignStatus.DetailOnly;

            // Not Designed overrides otherwise specified status
            if (designStatus.HasFlag(DesignStatus.NotDesigned))
                return SimpleDesignStatus.NotDesigned;

            // Failed overrides Designed
            if (designStatus.HasFlag(DesignStatus.Failed) || designStatus.HasFlag(DesignStatus.ValidationRequired) ||
                designStatus.HasFlag(DesignStatus.ConnectorDesignIndeterminate) || designStatus.HasFlag(DesignStatus.DesignIndeterminate))
                return SimpleDesignStatus.Failed;

            // Exact equality: only Designed with no other flag set reaches here.
            if (designStatus == DesignStatus.Designed)
                return SimpleDesignStatus.Designed;

            // Non-certified overrides warnings
            if (designStatus.HasFlag(DesignStatus.Designed) && designStatus.HasFlag(DesignStatus.NonCertified))
                return SimpleDesignStatus.NonCertified;

            if (designStatus.HasFlag(DesignStatus.Designed) && designStatus.HasFlag(DesignStatus.Warnings))
                return SimpleDesignStatus.DesignedWithWarnings;

            // Anything without the Designed flag, or Designed combined only with unrecognized
            // flags, is reported as Failed. Example: Designed|Warnings|NonCertified gives
            // NonCertified, because that check comes first.
            return SimpleDesignStatus.Failed;
        }
    }
}
