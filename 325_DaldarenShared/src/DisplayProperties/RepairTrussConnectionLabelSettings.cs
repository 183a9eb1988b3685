/*
 * Repair truss connection label settings with no state of their own; each constructor only
 * forwards to the base, which supplies defaults, copying and deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class RepairTrussConnectionLabelSettings : RepairTrussLabelSettingsBase
    {
        public RepairTrussConnectionLabelSettings()
            : base()
        {
        }

        public RepairTrussConnectionLabelSettings(RepairTrussConnectionLabelSettings settings)
            : base(settings)
        {
        }

        /// <summary>
        /// The serialization formatter finds this through reflection, so it can stay private.
        /// </summary>
        private RepairTrussConnectionLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
