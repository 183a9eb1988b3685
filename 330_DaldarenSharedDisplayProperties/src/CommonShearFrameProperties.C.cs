using Daldaren.Shared.Properties.Connectors;

namespace Daldaren.Shared.DisplayProperties
{
    public partial class CommonShearFrameProperties
    {
        /// <summary>
        /// The holdown connector at the panel's left and right end posts, with its schedule of
        /// capacities (a new panel takes the default connector of ScheduleConnectorData at both ends).
        /// </summary>
        public ScheduleConnectorData HoldownConnectorProductLeft { get; set; }

        public ScheduleConnectorData HoldownConnectorProductRight { get; set; }
    }
}
