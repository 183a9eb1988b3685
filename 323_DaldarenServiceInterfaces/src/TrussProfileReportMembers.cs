using Daldaren.Shared.TrussDimensionSettings;

// What the truss report of part 186 (and the structure integration of part 185) asks of a truss
// profile, which no part declares on the contract: written from their callers and from part 204's
// truss header, whose HasEngineeringTruss is the rule taken here for every profile.
namespace Daldaren.ServiceInterfaces
{
    public static class TrussProfileReportMembers
    {
        /// <summary>
        /// Whether the profile is an engineering truss: its truss member problem (or the profile
        /// itself) holds design entities.
        /// </summary>
        public static bool HasEngineeringTruss(this ITrussProfile trussProfile)
        {
            return trussProfile is Daldaren.Entity.IContainTrussDesignEntities
                || (trussProfile as IExposesMemberProblem)?.MemberProblem is Daldaren.Entity.IContainTrussDesignEntities;
        }

        /// <summary>
        /// Whether the profile's design is one of several conditions designed as one (a multi
        /// condition design, which keeps the condition it is reported in).
        /// </summary>
        public static bool IsMultiConditionTruss(this ITrussProfile trussProfile)
        {
            return trussProfile.ModeledTrussFrame()?.TrussDesign is LormeNix.ModeledTruss.IMDSMDesignTruss;
        }

        /// <summary>
        /// The truss dimension settings the profile is drawn with: the job's, made afresh from its
        /// settings (null outside a job).
        /// </summary>
        public static TrussDimensionSettingsGroup GetTrussDimensionSettingsGroup(this ITrussProfile trussProfile)
        {
            return (trussProfile.ContainingJob?.CreatePropertiesFromType(typeof(DisplayTrussDimensionSettingsGroup)) as DisplayTrussDimensionSettingsGroup)?.ContainedProperties;
        }
    }
}
