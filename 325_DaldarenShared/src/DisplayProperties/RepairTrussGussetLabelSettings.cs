/*
 * Repair truss gusset label settings with no state of their own; all three constructors just defer
 * to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class RepairTrussGussetLabelSettings : RepairTrussLabelSettingsBase
    {
        public RepairTrussGussetLabelSettings()
            : base()
        {
        }

        /// <summary>
        /// The base resets the non-UI defaults after copying, so those values are not carried over
        /// from the source.
        /// </summary>
        public RepairTrussGussetLabelSettings(RepairTrussGussetLabelSettings settings)
            : base(settings)
        {
        }

        private RepairTrussGussetLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
