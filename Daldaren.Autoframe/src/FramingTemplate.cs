using System;

namespace Daldaren.Autoframe
{
    /// <summary>
    /// A framing template: its properties and the variables it brings with defaults. A copy has its
    /// own properties and variables.
    /// </summary>
    [Serializable]
    public class FramingTemplate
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
        }

        public FramingTemplateProperties Properties { get; set; }

        public CommonVariableCollection Variables { get; private set; }
    }

    /// <summary>
    /// A template's name and whether it frames a gap between two structures.
    /// </summary>
    [Serializable]
    public class FramingTemplateProperties
    {
        public FramingTemplateProperties()
        {
        }

        public FramingTemplateProperties(FramingTemplateProperties source)
        {
            Name = source.Name;
            IsFillGapTemplate = source.IsFillGapTemplate;
        }

        public string Name { get; set; }

        public bool IsFillGapTemplate { get; set; }
    }
}
