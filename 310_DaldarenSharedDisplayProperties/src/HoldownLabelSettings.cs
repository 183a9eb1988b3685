/*
 * Holds the settings for holddown labels, with defaults of the entity label template and a
 * triangle symbol. Instances come from the default constructor, the copy constructor (which passes
 * the source to the base class) or deserialization, which reads values back through
 * SerializeHelper.DataIn.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Holddown label-specific settings.
    /// Used for customizing the appearance of holddown labels in displays.
    /// </summary>
    [Serializable]
    public class HoldownLabelSettings : LabelSettingsBase, IPersist, ISerializable
    {
        #region Construction

        public HoldownLabelSettings()
        {
            // The copy and deserialization constructors don't call this; their values come from
            // base(settings) or from the stream.
            InitializeDefaultValues();
        }

        public override void InitializeDefaultValues()
        {
            this.internalTemplate = InternalLabelingConstants.EntityLabel;
            this.Symbol = LabelSymbol.Triangle;
        }

        public HoldownLabelSettings(HoldownLabelSettings settings)
            : base(settings)
        {
        }

        #endregion //Construction

        #region SerializationInterface

        private HoldownLabelSettings(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Adds nothing of its own, so only what the base class writes is saved.
            base.GetObjectData(info, context);
        }
      #endregion
    }
}
