using System;
using Daldaren.Interfaces;
using System.Runtime.Serialization;
using System.Security.Permissions;
using LormeNix.EntityType.BusinessManagers;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// This defines the settings used on a label.
    /// </summary>
    [Serializable]
    public class NailingZoneLabelSettings : LabelSettingsBase
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="NailingZoneLabelSettings"/> class.
        /// </summary>
        public NailingZoneLabelSettings()
        {
            // Default pattern for new instances: the fixed "NZ" prefix, the zone-label token, a
            // hyphen, then the running-number token. Only this constructor assigns it; the copy
            // and deserialization constructors set no Template here and leave it to the base
            // class.
            Template = "NZ" + NailingZoneInternalLabelingConstants.FramingZoneLabel + "-" + InternalLabelingConstants.IncrementalSequence;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NailingZoneLabelSettings"/> class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public NailingZoneLabelSettings(NailingZoneLabelSettings settings)
            : base(settings)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NailingZoneLabelSettings"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">the context.</param>
        private NailingZoneLabelSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
