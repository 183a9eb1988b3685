using LormeNix.EngineeringInterfaces;
using LormeNix.Settings;
using Daldaren.Shared;

namespace Daldaren.Utilities
{
    using Configuration = LormeNix.Settings.Configuration;

    /// <summary>
    /// The program configuration the application runs in (LormeNix.Settings.ApplicationSettings'
    /// configuration) and what follows from it: the unit sets and the design standard.
    /// </summary>
    public static class ProgramConfiguration
    {
        /// <summary>
        /// The unit settings of a configuration.
        /// </summary>
        public sealed class ProgramSettings
        {
            internal ProgramSettings(Configuration configuration)
            {
                Configuration = configuration;
                bool imperial = (configuration & (Configuration.NorthAmerica | Configuration.England | Configuration.USInch | Configuration.ENGLISH)) != Configuration.None
                    && (configuration & Configuration.CanadaMetric) == Configuration.None;
                InternalUnits = imperial ? Units.UnitSet.Imperial_Internal : Units.UnitSet.Metric1_Internal;
                DBLengthUnits = imperial ? Units.LengthUnits.Inches : Units.LengthUnits.MM;
            }

            public Configuration Configuration { get; private set; }

            /// <summary>
            /// The unit set values are kept in: imperial (feet) or metric.
            /// </summary>
            public Units.UnitSet InternalUnits { get; private set; }

            /// <summary>
            /// The length unit of the sizes stored in the database: inches or millimetres.
            /// </summary>
            public Units.LengthUnits DBLengthUnits { get; private set; }
        }

        public static Configuration CurrentConfiguration
        {
            get { return ApplicationConfiguration.CurrentConfiguration; }
        }

        public static bool IsCurrentConfiguration(Configuration configuration)
        {
            return ApplicationConfiguration.IsCurrentConfiguration(configuration);
        }

        /// <summary>
        /// The settings of the current configuration.
        /// </summary>
        public static ProgramSettings Settings
        {
            get { return new ProgramSettings(CurrentConfiguration); }
        }

        /// <summary>
        /// The design standard of the region the application is configured for.
        /// </summary>
        public static DesignStandard ManagementDesignStandard
        {
            get
            {
                if (IsCurrentConfiguration(Configuration.Canada | Configuration.CanadaMetric))
                    return DesignStandard.Canada;
                if (IsCurrentConfiguration(Configuration.Australia))
                    return DesignStandard.Australia;
                if (IsCurrentConfiguration(Configuration.NewZealand))
                    return DesignStandard.NewZealand;
                return DesignStandard.UnitedStates;
            }
        }

        /// <summary>
        /// Whether the configuration offers the design of walls (by the wall design engine, which
        /// the callers check for as well): the North American design standards' (the United
        /// States' and Canada's) do.
        /// </summary>
        public static bool IsWallDesignSupported()
        {
            DesignStandard standard = ManagementDesignStandard;
            return standard == DesignStandard.UnitedStates || standard == DesignStandard.Canada;
        }

        /// <summary>
        /// Whether an entity type the user set on a member stays in force over the one the truss
        /// design engine's typing evaluates while the evaluation results are unchanged (part 088's
        /// outlooker and gable framing keep the user mark then). Enforced where the configuration
        /// offers the engine's design, the North American design standards'.
        /// </summary>
        public static bool IsEntityTypeTDEOverrideEnforced()
        {
            return IsWallDesignSupported();
        }

        /// <summary>
        /// The truss engineering designer's configuration, under which the truss report draws the
        /// engineering plans (part 186): the truss engineering configuration (no bit of its own is
        /// free; to check).
        /// </summary>
        public const Configuration TrussBuildingDesigner = Configuration.TrussEngineering;
    }
}
