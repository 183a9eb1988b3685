/*
 * Framing-zone label settings whose default template is "FZ" followed by
 * InternalLabelingConstants.IncrementalSequence, and which copy or deserialize through the base
 * class.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class FramingZoneLabelSettings : LabelSettingsBase, IPersist, ISerializable
    {
        public FramingZoneLabelSettings()
        {
            Template = "FZ" + InternalLabelingConstants.IncrementalSequence;
        }
        public FramingZoneLabelSettings(FramingZoneLabelSettings settings) : base(settings)
        {

        }

        #region "ISerializable"
        /// <summary>
        /// Deserialization constructor used with ISerializable; its empty body leaves all state
        /// restoration to the base constructor.
        /// </summary>
        private FramingZoneLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }
        #endregion
    }
}
