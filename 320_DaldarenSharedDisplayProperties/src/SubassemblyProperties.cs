using System;
using System.ComponentModel;
using Daldaren.Materials;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A subassembly template as its settings know it: the settings it is made from.
    /// </summary>
    public interface ISubassemblyTemplateBase
    {
        SubassemblyTemplateProperties Properties { get; }
    }

    /// <summary>
    /// How a library's subassembly templates are shown: all of them, or the selected one.
    /// </summary>
    public enum SubassemblyTemplatePropsStatus
    {
        Normal,
        Selected
    }

    /// <summary>
    /// A library collection of subassembly templates as the library editor shows and sets it.
    /// </summary>
    public interface ISubassemblyLibraryCollectionProperties
    {
        IDisplayProperties LibraryCollectionProperties { get; set; }

        IDisplayProperties CreateCopy(IDisplayProperties props);

        void SetCollectionFromProperties(PropertiesBase propsToSet);
    }

    /// <summary>
    /// The settings of a subassembly template: its name and the template they belong to (not
    /// saved with them). Written from its callers (part 204's subassembly templates and library).
    /// </summary>
    [Serializable]
    public class SubassemblyTemplateProperties : PropertiesBase
    {
        [NonSerialized]
        private ISubassemblyTemplateBase subassemblyTemplate;

        public SubassemblyTemplateProperties()
        {
        }

        public SubassemblyTemplateProperties(SubassemblyTemplateProperties source)
        {
            TemplateName = source.TemplateName;
            GroupName = source.GroupName;
            IsOpening = source.IsOpening;
        }

        public override void InitializeDefaultValues()
        {
        }

        public string TemplateName { get; set; }

        /// <summary>The template these settings belong to.</summary>
        public ISubassemblyTemplateBase SubassemblyTemplate
        {
            get { return subassemblyTemplate; }
            set { subassemblyTemplate = value; }
        }

        /// <summary>The template's name, as the structure integration reads it (its TemplateName).</summary>
        public string Name
        {
            get { return TemplateName; }
            set { TemplateName = value; }
        }

        /// <summary>The group of the library the template is kept in.</summary>
        public string GroupName { get; set; } = string.Empty;

        /// <summary>True when the template was saved as an opening (it frames one).</summary>
        public bool IsOpening { get; set; }
    }

    /// <summary>
    /// A subassembly template's settings in the library grid, with a drawing of the template.
    /// </summary>
    [Serializable]
    public class DisplaySubassemblyTemplateProperties : DisplayPropertiesBase
    {
        private readonly SubassemblyTemplateProperties properties;

        [NonSerialized]
        private ImagePrimitiveCollection drawingBuffer;

        public DisplaySubassemblyTemplateProperties(SubassemblyTemplateProperties properties, SubassemblyTemplatePropsStatus status)
        {
            this.properties = properties;
            Status = status;
        }

        [Browsable(false)]
        public SubassemblyTemplatePropsStatus Status { get; }

        /// <summary>The identity of the template shown.</summary>
        [Browsable(false)]
        public Guid ID { get; set; }

        public string TemplateName
        {
            get { return properties.TemplateName; }
            set { properties.TemplateName = value; }
        }

        /// <summary>The drawing of the template shown beside its settings.</summary>
        [Browsable(false)]
        public ImagePrimitiveCollection DrawingBuffer
        {
            get { return drawingBuffer; }
        }

        public void SetDrawingBuffer(ImagePrimitiveCollection images)
        {
            drawingBuffer = images;
        }

        public override PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => properties.TemplateName ?? DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }

    /// <summary>
    /// The subassembly templates of a library as one group in the grid.
    /// </summary>
    public class DisplaySubassemblyTemplateGroup : DisplayPropertiesBase
    {
        private readonly SubassemblyTemplateProperties groupProperties = new SubassemblyTemplateProperties();

        /// <param name="selectedOnly">Whether the group shows the selected template only.</param>
        public DisplaySubassemblyTemplateGroup(bool selectedOnly)
        {
            SelectedOnly = selectedOnly;
        }

        [Browsable(false)]
        public bool SelectedOnly { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return groupProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }

    /// <summary>
    /// The settings of a subassembly placed in a wall: where it stands along the wall and how it
    /// is justified there, its label and the side it is built from. Written from its callers
    /// (part 204's subassembly and wall).
    /// </summary>
    [Serializable]
    public class SubassemblyProperties : PropertiesBase
    {
        public SubassemblyProperties()
        {
            StartsOnPrimary = true;
        }

        public SubassemblyProperties(SubassemblyProperties source)
        {
            ReferenceLocation = source.ReferenceLocation;
            Justification = source.Justification;
            Label = source.Label;
            StartsOnPrimary = source.StartsOnPrimary;
        }

        public override void InitializeDefaultValues()
        {
        }

        /// <summary>The distance along the wall the subassembly is placed at.</summary>
        public float ReferenceLocation { get; set; }

        /// <summary>Which end of the subassembly stands at its reference location (left, centre, right).</summary>
        public ComponentJustification Justification { get; set; }

        public string Label { get; set; }

        /// <summary>Whether the subassembly is built from the wall's primary side.</summary>
        public bool StartsOnPrimary { get; set; }
    }

    /// <summary>
    /// The settings of a member of a subassembly template (or of a group of common studs): the
    /// side of the wall it starts on.
    /// </summary>
    [Serializable]
    public class SubassemblyTemplateMemberProperties : PropertiesBase
    {
        public SubassemblyTemplateMemberProperties()
        {
            StartsOnPrimary = true;
        }

        public SubassemblyTemplateMemberProperties(SubassemblyTemplateMemberProperties source)
        {
            StartsOnPrimary = source.StartsOnPrimary;
        }

        public override void InitializeDefaultValues()
        {
        }

        public bool StartsOnPrimary { get; set; }
    }

    /// <summary>
    /// The settings of a header assembly in a subassembly template: the side it starts on, its
    /// material and style, and the wall line it is placed from.
    /// </summary>
    [Serializable]
    public class SubassemblyTemplateHeaderAssemblyProperties : PropertiesBase
    {
        public SubassemblyTemplateHeaderAssemblyProperties()
        {
            StartsOnPrimary = true;
        }

        public override void InitializeDefaultValues()
        {
        }

        public bool StartsOnPrimary { get; set; }

        public DesignMaterialSelection HeaderMaterialPicker { get; set; }

        public CommonWallProperties.WallReferenceLine ReferenceSide { get; set; }

        public HeaderStylePropertiesBase HeaderStyleProps { get; set; }
    }

    /// <summary>
    /// The settings of a rough opening in a subassembly template (its callers so far pass them
    /// on only).
    /// </summary>
    [Serializable]
    public class SubassemblyRoughOpeningProperties : PropertiesBase
    {
        public override void InitializeDefaultValues()
        {
        }
    }
}
