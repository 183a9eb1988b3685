using System;
using System.ComponentModel;
using Daldaren.Materials;
using Daldaren.Member;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Where a custom component template's single member stands against its definition line: on
    /// its one side (A, drawn left of the line), on its other side (B, right) or centred on it.
    /// </summary>
    public enum SingleMemberJustification
    {
        Left,
        Right,
        Centered,
    }

    /// <summary>
    /// Where a single member takes its material: from the wall's material category for its member
    /// kind, as the user set it, or from the component's stud or header material.
    /// </summary>
    public enum SingleMemberMaterialMethods
    {
        MaterialCategory,
        UserDefined,
        StudMaterial,
        HeaderMaterial
    }

    /// <summary>
    /// The settings of a custom component template's single member: its name in the template, its
    /// member kind, material and where it takes it, and its justification on its definition line.
    /// Written from its callers (part 204's template single member and the member built from it).
    /// </summary>
    [Serializable]
    public class CustomComponentSingleMemberProperties : LormeNix.DisplayProperties.PropertiesBase, ICustomComponentMemberProperties
    {
        public CustomComponentSingleMemberProperties(string componentName, MemberType singleMemberType, MaterialSelectionBase material)
        {
            ID = Guid.NewGuid();
            ComponentName = componentName;
            SingleMemberType = singleMemberType;
            Material = material;
        }

        public CustomComponentSingleMemberProperties(CustomComponentSingleMemberProperties source)
        {
            ID = source.ID;
            ComponentName = source.ComponentName;
            SingleMemberType = source.SingleMemberType;
            Material = source.Material;
            MaterialMethod = source.MaterialMethod;
            Justification = source.Justification;
        }

        public override void InitializeDefaultValues()
        {
        }

        public Guid ID { get; set; }

        public string ComponentName { get; set; }

        /// <summary>The member kind the single member is built as.</summary>
        public MemberType SingleMemberType { get; set; }

        public MaterialSelectionBase Material { get; set; }

        public SingleMemberMaterialMethods MaterialMethod { get; set; }

        public SingleMemberJustification Justification { get; set; }

        /// <summary>
        /// Takes the component's stud or header material where the member's material method says
        /// so; other methods keep the member's material.
        /// </summary>
        public void ApplyMaterialMethod(NonDesignMaterialSelection studMaterial, DesignMaterialSelection headerMaterial)
        {
            if (MaterialMethod == SingleMemberMaterialMethods.StudMaterial && studMaterial != null)
            {
                Material = studMaterial;
            }
            else if (MaterialMethod == SingleMemberMaterialMethods.HeaderMaterial && headerMaterial != null)
            {
                Material = headerMaterial;
            }
        }

        /// <summary>
        /// Whether the other settings make the same member: same name, kind, material, material
        /// method and justification.
        /// </summary>
        public bool EquivalentProperties(ICustomComponentMemberProperties other)
        {
            CustomComponentSingleMemberProperties single = other as CustomComponentSingleMemberProperties;
            return single != null && ComponentName == single.ComponentName && SingleMemberType == single.SingleMemberType
                && Equals(Material, single.Material) && MaterialMethod == single.MaterialMethod && Justification == single.Justification;
        }
    }

    /// <summary>
    /// A custom component single member's settings in the grid, edited on a copy.
    /// </summary>
    [Serializable]
    public class DisplayCustomComponentSingleMemberProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        private readonly CustomComponentSingleMemberProperties properties;

        /// <param name="properties">The member's settings.</param>
        /// <param name="inTemplate">Whether the member is shown in its template (its name may then change).</param>
        /// <param name="readOnly">Whether the settings are shown only.</param>
        public DisplayCustomComponentSingleMemberProperties(CustomComponentSingleMemberProperties properties, bool inTemplate, bool readOnly)
        {
            this.properties = new CustomComponentSingleMemberProperties(properties);
            InTemplate = inTemplate;
            ReadOnly = readOnly;
        }

        [Browsable(false)]
        public bool InTemplate { get; }

        /// <summary>Asked before the member's name changes: the template refuses a name another of its members has.</summary>
        public event NameChangedEventHandler MemberNameChanged;

        /// <summary>Asked before the member's name in the mirrored template changes (the template refuses a name another of its members has; the settings hold no mirrored name yet, so nothing asks it).</summary>
        public event MirroredNameChangedEventHandler MemberMirroredNameChanged;

        public string ComponentName
        {
            get { return properties.ComponentName; }
            set
            {
                if (InTemplate && !ReadOnly && NameChangedEvents.Accepts(MemberNameChanged, value))
                {
                    properties.ComponentName = value;
                }
            }
        }

        public MemberType SingleMemberType
        {
            get { return properties.SingleMemberType; }
            set
            {
                if (!ReadOnly)
                {
                    properties.SingleMemberType = value;
                }
            }
        }

        public SingleMemberMaterialMethods MaterialMethod
        {
            get { return properties.MaterialMethod; }
            set
            {
                if (!ReadOnly)
                {
                    properties.MaterialMethod = value;
                }
            }
        }

        public SingleMemberJustification Justification
        {
            get { return properties.Justification; }
            set
            {
                if (!ReadOnly)
                {
                    properties.Justification = value;
                }
            }
        }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => properties.ComponentName ?? DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
