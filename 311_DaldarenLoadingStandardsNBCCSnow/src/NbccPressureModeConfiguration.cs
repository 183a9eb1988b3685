using System;
using Daldaren.LoadingStandards.NBCC.Snow.Balanced;
using Daldaren.LoadingStandards.NBCC.Snow.Unbalanced;
using Daldaren.LoadingStandards.NBCC.Wind;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
    /// <summary>
    /// The NBCC pressure mode: the snow loading case and wind direction the user picked, and the
    /// plan size of the structure the zones were last made for. Its snow case kind is this
    /// assembly's (balanced, or unbalanced for the picked direction).
    /// </summary>
    [Serializable]
    public class NbccPressureModeConfiguration : PressureModeConfiguration
    {
        private LoadingCaseType snowLoadingCase = LoadingCaseType.Balanced;
        private Direction unbalancedSnowWindDirection = Direction.North;
        private Direction windModeWindDirection = Direction.North;
        private StructuralSize structureDimensions = new StructuralSize();

        public LoadingCaseType SnowLoadingCase
        {
            get { return snowLoadingCase; }
            set { snowLoadingCase = value; }
        }

        public Direction UnbalancedSnowWindDirection
        {
            get { return unbalancedSnowWindDirection; }
            set { unbalancedSnowWindDirection = value; }
        }

        /// <summary>
        /// The wind direction the wind mode shows (part 209's wind mode properties read it).
        /// </summary>
        public Direction WindModeWindDirection
        {
            get { return windModeWindDirection; }
            set { windModeWindDirection = value; }
        }

        /// <summary>
        /// The wind case the wind mode shows: that of its wind direction.
        /// </summary>
        public IPressureCaseType WindPressureCaseType
        {
            get { return NBCCWindPressureCaseType.GetInstance(windModeWindDirection); }
        }

        public StructuralSize StructureDimensions
        {
            get { return structureDimensions; }
            set { structureDimensions = value ?? new StructuralSize(); }
        }

        public IPressureCaseType SnowPressureCaseType
        {
            get
            {
                if (snowLoadingCase == LoadingCaseType.Unbalanced)
                    return NBCCUnbalancedSnowPressureCaseType.GetInstance(unbalancedSnowWindDirection);
                return NBCCBalancedSnowPressureCaseType.GetInstance();
            }
        }

        public override PressureModeConfiguration Copy()
        {
            var copy = (NbccPressureModeConfiguration)MemberwiseClone();
            copy.structureDimensions = new StructuralSize { EastWestLength = structureDimensions.EastWestLength, NorthSouthLength = structureDimensions.NorthSouthLength };
            return copy;
        }
    }

    /// <summary>
    /// The NBCC properties' pressure mode.
    /// </summary>
    public static class NbccPressureModeConfigurationExtensions
    {
        /// <summary>
        /// The properties' NBCC pressure mode; one of another kind, or none, is replaced by a new
        /// NBCC mode first (as the snow mode's display does).
        /// </summary>
        public static NbccPressureModeConfiguration GetPressureModeConfiguration(this LoadingStandardPropertiesNBCC properties)
        {
            var configuration = properties.CurrentPressureModeConfiguration as NbccPressureModeConfiguration;
            if (configuration == null)
            {
                configuration = new NbccPressureModeConfiguration();
                properties.CurrentPressureModeConfiguration = configuration;
            }
            return configuration;
        }
    }
}
