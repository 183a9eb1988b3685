namespace LormeNix.Engineering.BuildingCode.NBCC
{
    /// <summary>
    /// The snow inputs that the NBCC 2025 snow calculator (part 198) reads beside the older ones:
    /// the thermal factor Ct, the average winter temperature (°C) and wind speed (km/h) of the
    /// site, and whether the drift minimum of Cw applies.
    /// </summary>
    public abstract partial class LoadingStandardPropertiesNBCC
    {
        private double thermalFactor = 1.0;
        private double avgWinterTemperature;
        private float avgWinterWindSpeed;
        private bool useSnowDriftCwMin;

        /// <summary>
        /// Whether the properties follow the 2025 edition of the code.
        /// </summary>
        public bool IsNBCC2025OrLater
        {
            get { return LoadingStandard == LoadingStandardType.NBCCResidential2025 || LoadingStandard == LoadingStandardType.NBCCCommercial2025; }
        }

        public double ThermalFactor
        {
            get { return thermalFactor; }
            set { thermalFactor = value; }
        }

        public double AvgWinterTemperature
        {
            get { return avgWinterTemperature; }
            set { avgWinterTemperature = value; }
        }

        public float AvgWinterWindSpeed
        {
            get { return avgWinterWindSpeed; }
            set { avgWinterWindSpeed = value; }
        }

        public bool UseSnowDriftCwMin
        {
            get { return useSnowDriftCwMin; }
            set { useSnowDriftCwMin = value; }
        }
    }
}
