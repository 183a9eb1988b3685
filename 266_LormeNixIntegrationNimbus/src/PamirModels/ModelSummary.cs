/*
 * Supplies a model summary in which every figure is a constant. Each decimal getter returns zero
 * and each string getter returns an empty string, with no fields, setters or constructor input.
 * Any two instances therefore report the same values, whatever model they go with.
 */
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class ModelSummary : IModelSummary
    {
        /// <summary>
        /// The load getters from here to CollarBeamLiveLoad report zero for every model, so a zero
        /// seen downstream says nothing about the model's real loads.
        /// </summary>
        public decimal TcDeadLoad => decimal.Zero;

        public decimal BcDeadLoad => decimal.Zero;

        public decimal WindLoad => decimal.Zero;

        public decimal Pitch => decimal.Zero;

        public decimal OverhangLength => decimal.Zero;

        public decimal TrussSpacing => decimal.Zero;

        public decimal RoofDeadLoad => decimal.Zero;

        public decimal CeilingDeadLoad => decimal.Zero;

        public decimal WallDeadLoad => decimal.Zero;

        public decimal FloorDeadLoad => decimal.Zero;

        public decimal AtticRoomVerticalDeadLoad => decimal.Zero;

        public decimal AtticCeilingDeadLoad => decimal.Zero;

        public decimal AtticSlopingCeilingDeadLoad => decimal.Zero;

        public decimal BcLiveLoad => decimal.Zero;

        public decimal OutsideRoomLiveLoad => decimal.Zero;

        public decimal InsideRoomLiveLoad => decimal.Zero;

        public decimal PartitionLiveLoad => decimal.Zero;

        public decimal StaircaseLiveLoad => decimal.Zero;

        public decimal CollarBeamLiveLoad => decimal.Zero;

        /// <summary>
        /// SnowZone and the design code and version strings give string.Empty, never null, so
        /// callers can use them without null checks.
        /// </summary>
        public string SnowZone => string.Empty;

        public decimal SnowLoad => decimal.Zero;

        public decimal ThermalCoefficient => decimal.Zero;

        public decimal AltitudeAboveSeaLevel => decimal.Zero;

        public decimal BasicWindSpeed => decimal.Zero;

        public string DesignCode => string.Empty;

        public string DesignCodeNationalAnnex => string.Empty;

        public string DesignCodeShort => string.Empty;

        public string SoftwareVersion => string.Empty;
    }
}
