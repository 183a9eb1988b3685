/*
 * Repair truss scab label settings, shaped like the other repair label types, whose constructors
 * only pass through to the base.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class RepairTrussScabLabelSettings : RepairTrussLabelSettingsBase
    {
        /// <summary>
        /// Gives the Repair-category symbol and font through the base defaults.
        /// </summary>
        public RepairTrussScabLabelSettings()
            : base()
        {
        }

        public RepairTrussScabLabelSettings(RepairTrussScabLabelSettings settings)
            : base(settings)
        {
        }

        private RepairTrussScabLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
