using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.DisplayProperties;

// A job's label manager settings: the label settings of each entity type sub-group of the
// labelling group (part 204's truss header finds its sub-group's settings among them).
namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public partial class LabelManagerProperties : PropertiesBase
    {
        public LabelManagerProperties()
        {
            InitializeDefaultValues();
        }

        /// <summary>The label settings of each sub-group, each naming its sub-group (TypeIdentifier).</summary>
        public List<EntityTypeSubGroupLabelSettings> LabelingContainers { get; set; }

        public override void InitializeDefaultValues()
        {
            LabelingContainers = new List<EntityTypeSubGroupLabelSettings>();
        }
    }

    /// <summary>
    /// A job's label manager settings in the property grid.
    /// </summary>
    public partial class DisplayLabelManagerProperties : DisplayPropertiesBase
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
        public override string DisplayPropertyName => "Label Manager";

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
