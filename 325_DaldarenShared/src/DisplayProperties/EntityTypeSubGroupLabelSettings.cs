using System;
using System.ComponentModel;
using System.Runtime.Serialization;

// The label settings of an entity type's sub-group, which no part holds: the label settings dialog
// opens them for part 004's outlooker fascia under the normal settings. Written from that caller
// on the pattern of the other label settings, with nothing of their own beyond the template.
namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class EntityTypeSubGroupLabelSettings : LabelSettingsBase
    {
        public EntityTypeSubGroupLabelSettings()
        {
            InitializeDefaultValues();
        }

        public EntityTypeSubGroupLabelSettings(EntityTypeSubGroupLabelSettings settings) : base(settings)
        {
            TypeIdentifier = settings.TypeIdentifier;
        }

        /// <summary>The entity type sub-group the settings label (its id is the sub-group's).</summary>
        public EntityTypeIdentifier TypeIdentifier { get; set; } = new EntityTypeIdentifier();

        protected EntityTypeSubGroupLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    [Browsable(false)]
    public class DisplayEntityTypeSubGroupLabelSettings : DisplayLabelSettingsBase
    {
        public DisplayEntityTypeSubGroupLabelSettings()
        {
            ContainedProps = new EntityTypeSubGroupLabelSettings();
        }

        public DisplayEntityTypeSubGroupLabelSettings(EntityTypeSubGroupLabelSettings settings)
        {
            ContainedProps = new EntityTypeSubGroupLabelSettings(settings);
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "Entity Type Label Settings"; }
        }
    }
}
