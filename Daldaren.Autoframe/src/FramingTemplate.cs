using System;

namespace Daldaren.Autoframe
{
    /// <summary>
    /// A framing template: its properties and the variables it brings with defaults. A copy has its
    /// own properties and variables.
    /// </summary>
    [Serializable]
    public partial class FramingTemplate
    {
        public FramingTemplate()
        {
            Properties = new FramingTemplateProperties();
            Variables = new CommonVariableCollection();
        }

        public FramingTemplate(FramingTemplate source)
        {
            Properties = new FramingTemplateProperties(source.Properties);
            Variables = new CommonVariableCollection(source.Variables);
            foreach (FramingTemplateEntity entity in source.Entities)
                Entities.Add(new FramingTemplateEntity(entity));
        }

        public FramingTemplateProperties Properties { get; set; }

        public CommonVariableCollection Variables { get; set; }

        /// <summary>
        /// The template's entities, in the template's order (the order they are made in).
        /// </summary>
        public FramingTemplateEntityCollection Entities { get; } = new FramingTemplateEntityCollection();
    }

    /// <summary>
    /// A template's identity (a copy keeps it: a schemed command finds its template by it), name, whether
    /// it frames a gap between two structures, and whether its trusses' top chord planes are taken in
    /// reverse order (the fill-gap's reversed planes).
    /// </summary>
    [Serializable]
    public partial class FramingTemplateProperties
    {
        public FramingTemplateProperties()
        {
        }

        public FramingTemplateProperties(FramingTemplateProperties source)
        {
            ID = source.ID;
            Name = source.Name;
            IsFillGapTemplate = source.IsFillGapTemplate;
            UseReversedPlanes = source.UseReversedPlanes;
            RequiredLicenses.AddRange(source.RequiredLicenses);
        }

        public Guid ID { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        public bool IsFillGapTemplate { get; set; }

        public bool UseReversedPlanes { get; set; }
    }
}
