/*
 * Floor sheathing label settings built on LabelSettingsBase: new instances get a default tmpt,
 * while copies and deserialized instances get their state only from the base constructors.
 */
using System;
using System.Drawing.Text;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Utility;
using Daldaren.Infrastructure.Resources;
using Daldaren.Interfaces;
using Daldaren.Services;
using Daldaren.Utility;
using Gdiplus = System.Drawing.Drawing2D;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class FloorSheathingLabelSettings : LabelSettingsBase, IPersist, ISerializable
    {
        public FloorSheathingLabelSettings()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// Skips InitializeDefaultValues, so values come only from base(settings).
        /// </summary>
        public FloorSheathingLabelSettings(FloorSheathingLabelSettings settings)
            : base(settings)
        {

        }

        public override void InitializeDefaultValues()
        {
            // Prefixes "RDC" to InternalLabelingConstants.ConsolidatedSequence.
            tmpt = "RDC" + InternalLabelingConstants.ConsolidatedSequence;
        }


        /// <summary>
        /// Deserialization constructor for ISerializable; all restoring is left to the base.
        /// </summary>
        private FloorSheathingLabelSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

    }
}
