namespace LormeNix.ModeledTruss.DescriptiveTruss
{
    /// <summary>
    /// Provides conversion between a <see cref="LormeNix.Defaults.TrussApplicationType"/> and a <see cref="ApplicationType"/>
    /// </summary>
    public static class ApplicationTypeConverter
    {
        /// <summary>
        /// Converts application type to truss application type
        /// </summary>
        /// <param name="applicationType">
        /// The application type being converted to a LormeNix.Defaults.TrussApplicationType
        /// </param>
        /// <returns>
        /// <paramref name="applicationType"/> converted to a LormeNix.Defaults.TrussApplicationType
        /// </returns>
        public static Defaults.TrussApplicationType ConvertToTrussApplicationType(ApplicationType applicationType)
        {
            // Each named kind maps one to one.
            switch (applicationType)
            {
                case ApplicationType.Roof:
                    return Defaults.TrussApplicationType.Roof;
                case ApplicationType.Floor:
                    return Defaults.TrussApplicationType.Floor;
                case ApplicationType.Attic:
                    return Defaults.TrussApplicationType.Attic;

                // Any value without a case, including a newly added member, silently becomes Roof
                // rather than raising an error.
                default:
                    return Defaults.TrussApplicationType.Roof;
            };
        }

        /// <summary>
        /// Converts truss application type to application type
        /// </summary>
        /// <param name="trussApplicationType">
        /// The truss applicaiton type being converted to a <see cref="DescriptiveTruss.ApplicationType"/>
        /// </param>
        /// <returns>
        /// <paramref name="trussApplicationType"/> converted to a <see cref="DescriptiveTruss.ApplicationType"/>
        /// </returns>
        public static ApplicationType ConvertFromTrussApplicationType(Defaults.TrussApplicationType trussApplicationType)
        {
            // This is the inverse of the method above for Roof, Floor and Attic.
            switch (trussApplicationType)
            {
                case Defaults.TrussApplicationType.Roof:
                    return ApplicationType.Roof;
                case Defaults.TrussApplicationType.Floor:
                    return ApplicationType.Floor;
                case Defaults.TrussApplicationType.Attic:
                    return ApplicationType.Attic;

                // An unmapped value falls back to Roof, so the round trip is not exact for new
                // members.
                default:
                    return ApplicationType.Roof;
            };
        }
    }
}
