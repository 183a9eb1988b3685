using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;

// The job's label manager settings, which no part holds: written from part 088's label generators
// (auto-frame outlookers, gable framing and bracing) and part 204's truss header, which take an entity type sub-group's label
// settings from them.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The label settings the job keeps for each entity type sub-group (an entity type in a usage
    /// category).
    /// </summary>
    [Serializable]
    public partial class LabelManagerProperties : PropertiesBase
    {
        public LabelManagerProperties()
        {
        }

        public LabelManagerProperties(LabelManagerProperties source)
        {
            foreach (EntityTypeSubGroupLabelSettings settings in source.LabelingContainers)
            {
                LabelingContainers.Add(new EntityTypeSubGroupLabelSettings(settings));
            }
        }

        /// <summary>
        /// The sub-groups' label settings, one for each entity type and usage category.
        /// </summary>
        public List<EntityTypeSubGroupLabelSettings> LabelingContainers { get; set; } = new List<EntityTypeSubGroupLabelSettings>();

        public override void InitializeDefaultValues()
        {
            LabelingContainers.Clear();
        }

        /// <summary>
        /// The label settings of the entity type's sub-group in the usage category, for showing: those
        /// the job keeps, else (when asked to create them) new default settings, which the job then
        /// keeps; null when there are none and none are to be made.
        /// </summary>
        public DisplayEntityTypeSubGroupLabelSettings CreateDisplayEntityTypeSubGroupLabelSettings(Guid entityTypeID, bool createIfMissing, EntityTypeUsageCategory usageCategory)
        {
            EntityTypeSubGroupLabelSettings settings = LabelingContainers.Find(s =>
                s.TypeIdentifier != null && s.TypeIdentifier.EntityTypeID == entityTypeID && s.TypeIdentifier.TypeUsageCategory == usageCategory);
            if (settings == null)
            {
                if (!createIfMissing)
                {
                    return null;
                }
                settings = new EntityTypeSubGroupLabelSettings();
                settings.TypeIdentifier = new EntityTypeIdentifier(null, entityTypeID, usageCategory);
                LabelingContainers.Add(settings);
            }
            return new DisplayEntityTypeSubGroupLabelSettings(settings);
        }
    }

    /// <summary>
    /// The job's label manager settings as the job's settings hold and show them.
    /// </summary>
    [Serializable]
    public partial class DisplayLabelManagerProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayLabelManagerProperties()
            : this(new LabelManagerProperties())
        {
        }

        public DisplayLabelManagerProperties(LabelManagerProperties properties)
        {
            ContainedProperties = properties ?? new LabelManagerProperties();
        }

        [Browsable(false)]
        public LabelManagerProperties ContainedProperties { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
