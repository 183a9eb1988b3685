using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of one junction template of the job's junction library: its name, where
    /// it is framed and the kind of junction the auto interference rules take it for. Its members' settings come with the simulator's template.
    /// </summary>
    [Serializable]
    public partial class JunctionSimulatorTemplateProperties : PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        public JunctionSimulatorTemplateProperties(string junctionName)
        {
            JunctionName = junctionName;
        }

        private JunctionSimulatorTemplateProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>The template's name, by which a wall's settings select it.</summary>
        public string JunctionName { get; set; }

        /// <summary>The template's name, as the custom component templates read it (its junction name).</summary>
        public string TemplateName
        {
            get { return JunctionName; }
            set { JunctionName = value; }
        }

        public JunctionFabricationLocation Location { get; set; }

        /// <summary>Whether the template frames a standard, floating or ladder junction.</summary>
        public JunctionFabricationType JunctionType { get; set; }

        /// <summary>How a ladder template's rungs meet the wall's plates.</summary>
        public LadderTypes LadderType { get; set; }

        /// <summary>The kind of junction the auto interference rules take the template's junctions for.</summary>
        public AutoInterferenceComponentType AutoInterferenceCompType { get; set; }

        public override void InitializeDefaultValues()
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }

    /// <summary>The junction templates of a job's junction library.</summary>
    [Serializable]
    public partial class JunctionSimulatorTemplateCollection : PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        public JunctionSimulatorTemplateCollection()
        {
        }

        private JunctionSimulatorTemplateCollection(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>The library's template of that name (null when it has none).</summary>
        public JunctionSimulatorTemplateProperties FindTemplate(string junctionName)
        {
            foreach (PropertiesBase item in this)
            {
                JunctionSimulatorTemplateProperties template = item as JunctionSimulatorTemplateProperties;
                if (template != null && string.Equals(template.JunctionName, junctionName, StringComparison.Ordinal))
                    return template;
            }
            return null;
        }

        public override void InitializeDefaultValues()
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }

    /// <summary>
    /// A simulator template's settings in the grid (a junction's or a custom component's), edited
    /// on the template's own settings.
    /// </summary>
    public class DisplayJunctionSimulatorTemplateProperties : DisplayPropertiesBase
    {
        private readonly JunctionSimulatorTemplateProperties properties;

        public DisplayJunctionSimulatorTemplateProperties(JunctionSimulatorTemplateProperties properties)
        {
            this.properties = properties;
        }

        public string TemplateName
        {
            get { return properties.TemplateName; }
            set { properties.TemplateName = value; }
        }

        public JunctionFabricationLocation Location
        {
            get { return properties.Location; }
            set { properties.Location = value; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => properties.TemplateName ?? DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().Name;
    }

    /// <summary>
    /// The job's junction library in the grid; its type names the library among the job's
    /// settings (IJob.CreateFromLibrary(typeof(JunctionSimulatorLibrary))).
    /// </summary>
    public class JunctionSimulatorLibrary : DisplayPropertiesBase
    {
        private readonly JunctionSimulatorTemplateCollection containedProperties;

        public JunctionSimulatorLibrary()
            : this(new JunctionSimulatorTemplateCollection())
        {
        }

        public JunctionSimulatorLibrary(JunctionSimulatorTemplateCollection templates)
        {
            containedProperties = templates ?? new JunctionSimulatorTemplateCollection();
        }

        [Browsable(false)]
        public override string DisplayPropertyName => GetType().Name;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().Name;

        public override PropertiesBase GetBaseProperties()
        {
            return containedProperties;
        }
    }

    /// <summary>
    /// A wall's choice of junction template (its corner, tee, break and ladder templates, an
    /// outer stud assembly's end templates): the name of the selected library template. Equal
    /// choices are shared (Intern).
    /// </summary>
    [Serializable]
    public sealed partial class JunctionTemplateSelection
    {
        private static readonly FlyweightPool<JunctionTemplateSelection> pool = new FlyweightPool<JunctionTemplateSelection>(EqualityComparer<JunctionTemplateSelection>.Default, true);

        private JunctionTemplateSelection(string selectedTemplate)
        {
            SelectedTemplate = selectedTemplate ?? string.Empty;
        }

        /// <summary>A choice of no template.</summary>
        public static JunctionTemplateSelection NewInstance()
        {
            return new JunctionTemplateSelection(string.Empty);
        }

        /// <summary>A choice of the library template of that name.</summary>
        public static JunctionTemplateSelection NewInstance(string selectedTemplate)
        {
            return new JunctionTemplateSelection(selectedTemplate);
        }

        public static JunctionTemplateSelection Intern(JunctionTemplateSelection source)
        {
            return source == null ? null : pool.Intern(source);
        }

        /// <summary>True when the library holds a template of the given template's name.</summary>
        public static bool LibraryContainsJunction(JunctionSimulatorTemplateCollection library, JunctionSimulatorTemplateProperties template)
        {
            return library != null && template != null && library.FindTemplate(template.JunctionName) != null;
        }

        /// <summary>The selected template's name (empty for none).</summary>
        public string SelectedTemplate { get; }

        /// <summary>
        /// The selected template in the library (null when the library has none of that name).
        /// </summary>
        public JunctionSimulatorTemplateProperties Template(JunctionSimulatorTemplateCollection library)
        {
            return library == null ? null : library.Find(SelectedTemplate, true);
        }

        public override bool Equals(object obj)
        {
            return obj is JunctionTemplateSelection other && SelectedTemplate == other.SelectedTemplate;
        }

        public override int GetHashCode()
        {
            return SelectedTemplate.GetHashCode();
        }
    }
}
