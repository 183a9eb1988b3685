using System;
using Daldaren.LoadingStandards.ASCE;
using Daldaren.LoadingStandards.UnfactoredSnow;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;

namespace LormeNix.Engineering.BuildingCode.ASCE
{
    /// <summary>
    /// The ASCE pressure mode: the wind direction the wind mode shows, the snow case (balanced, or
    /// unbalanced for a wind direction) the snow mode shows, and the plan size of the structure the
    /// zones were last made for.
    /// </summary>
    [Serializable]
    public class AscePressureModeConfiguration : PressureModeConfiguration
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

        public Direction WindModeWindDirection
        {
            get { return windModeWindDirection; }
            set { windModeWindDirection = value; }
        }

        public IPressureCaseType WindPressureCaseType
        {
            get { return ASCEWindPressureCaseType.GetInstance(windModeWindDirection); }
        }

        public StructuralSize StructureDimensions
        {
            get { return structureDimensions; }
            set { structureDimensions = value ?? new StructuralSize(); }
        }

        /// <summary>
        /// The snow case the snow mode shows: the unfactored one when the properties design snow
        /// unfactored (the only case those zones have), else the balanced or unbalanced ASCE case.
        /// </summary>
        public IPressureCaseType SnowPressureCaseType(ASCEProperties properties)
        {
            if (properties.SnowDesignMethod == SnowDesignMethod.Unfactored)
                return UnfactoredSnowPressureCaseType.GetInstance();
            if (snowLoadingCase == LoadingCaseType.Unbalanced)
                return ASCEUnbalancedSnowPressureCaseType.GetInstance(unbalancedSnowWindDirection);
            return ASCEBalancedSnowPressureCaseType.GetInstance();
        }

        /// <summary>
        /// The wind direction of the snow mode: that of the unbalanced case, else the wind mode's.
        /// </summary>
        public Direction SnowModeWindDirection(ASCEProperties properties)
        {
            if (properties.SnowDesignMethod == SnowDesignMethod.ASCE && snowLoadingCase == LoadingCaseType.Unbalanced)
                return unbalancedSnowWindDirection;
            return windModeWindDirection;
        }

        public override PressureModeConfiguration Copy()
        {
            var copy = (AscePressureModeConfiguration)MemberwiseClone();
            copy.structureDimensions = new StructuralSize { EastWestLength = structureDimensions.EastWestLength, NorthSouthLength = structureDimensions.NorthSouthLength };
            return copy;
        }
    }

    /// <summary>
    /// The ASCE properties' pressure mode.
    /// </summary>
    public static class AscePressureModeConfigurationExtensions
    {
        /// <summary>
        /// The properties' ASCE pressure mode; one of another kind, or none, is replaced by a new
        /// ASCE mode first.
        /// </summary>
        public static AscePressureModeConfiguration GetPressureModeConfiguration(this ASCEProperties properties)
        {
            var configuration = properties.CurrentPressureModeConfiguration as AscePressureModeConfiguration;
            if (configuration == null)
            {
                configuration = new AscePressureModeConfiguration();
                properties.CurrentPressureModeConfiguration = configuration;
            }
            return configuration;
        }
    }
}
