/*
 * Mutable holder for a hanger's seat size, overall size and installation gap, exposed through
 * IHangerInfo.
 */
using LormeNix.ConnectorSelectionEngine.Interfaces;

namespace LormeNix.ConnectorSelectionEngine.Design
{
    internal class HangerInfo : IHangerInfo
    {
        #region IHangerInfo Members

        public float SeatLength { get; set; }

        #endregion IHangerInfo Members

        #region IConnectorInfo Members

        public float SeatWidth { get; set; }

        public float OverallHeight { get; set; }

        public float OverallWidth { get; set; }

        public float InstallationGap { get; set; }

        #endregion IConnectorInfo Members

        /// <summary>
        /// Gives compact labels, where D stands for SeatLength; for example, SeatLength 3.5 and
        /// SeatWidth 1.5 produce "D:3.5 W:1.5 H:..." followed by the rest.
        /// </summary>
        public override string ToString()
        {
            return string.Format("D:{0} W:{1} H:{2} OW:{3} IG:{4}", SeatLength, SeatWidth, OverallHeight, OverallWidth, InstallationGap);
        }
    }
}
