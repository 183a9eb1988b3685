/*
 * Floor panel label settings whose default sets tmpt to "FP" plus a shared sequence, with copy and
 * deserialization constructors that defer to the base class.
 */
using Daldaren.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class FloorPanelLabelSettings : LabelSettingsBase, IPersist, ISerializable
    {
        public FloorPanelLabelSettings()
        {
            InitializeDefaultValues();
        }
        /// <summary>
        /// Skips InitializeDefaultValues, keeping only what the base copy constructor sets.
        /// </summary>
        public FloorPanelLabelSettings(FloorPanelLabelSettings settings):base(settings) 
        { }
        public override void InitializeDefaultValues()
        {
            tmpt = "FP" + InternalLabelingConstants.ConsolidatedSequence;
        }
        #region serialization

        /// <summary>
        /// With an empty body, deserialization restores only what the base constructor reads.
        /// </summary>
        private FloorPanelLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion
    }
}
