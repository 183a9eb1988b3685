using System;
using System.ComponentModel;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Which line of its template a custom component's header hangs from: its top or its bottom.
    /// </summary>
    public enum HeaderJustification
    {
        Top,
        Bottom
    }

    /// <summary>
    /// Where a custom component's header takes its style and materials: its own header material
    /// type, or the wall's opening load chart for the header's width.
    /// </summary>
    public enum HeaderMaterialMethod
    {
        HeaderMatType,
        LoadChart
    }

    /// <summary>
    /// The settings of a custom component template's header: its name in the template, its
    /// justification, its style and the materials of its members (header, filler, backer, cap and
    /// sill). Written from its callers (part 204's custom component, its header and its header
    /// template member). A custom component's header is a header: its holder hands these settings
    /// out as the header's (the style and materials are the header settings').
    /// </summary>
    [Serializable]
    public class CustomComponentHeaderProperties : HeaderProperties, ICustomComponentMemberProperties
    {
        public CustomComponentHeaderProperties(string componentName, HeaderStylePropertiesBase headerStyleProps, DesignMaterialSelection headerMaterial)
        {
            ID = Guid.NewGuid();
            ComponentName = componentName;
            HeaderStyleProps = headerStyleProps;
            HeaderMaterial = headerMaterial;
        }

        public CustomComponentHeaderProperties(CustomComponentHeaderProperties source)
        {
            ID = source.ID;
            ComponentName = source.ComponentName;
            Justification = source.Justification;
            MaterialMethod = source.MaterialMethod;
            HeaderStyleProps = source.HeaderStyleProps;
            HeaderMaterial = source.HeaderMaterial;
            HeaderFillerMaterial = source.HeaderFillerMaterial;
            HeaderBackerMaterial = source.HeaderBackerMaterial;
            HeaderCapMaterial = source.HeaderCapMaterial;
            HeaderSillMaterial = source.HeaderSillMaterial;
            LeftSupportMaterial = source.LeftSupportMaterial;
            RightSupportMaterial = source.RightSupportMaterial;
            FabricateHeaderFromPrimarySide = source.FabricateHeaderFromPrimarySide;
            PreferredFastener = source.PreferredFastener;
            PreferredFastenerManufacturer = source.PreferredFastenerManufacturer;
            CustomMemberBracingProperties = source.CustomMemberBracingProperties;
            DeflectionProperties = source.DeflectionProperties?.GetCopy();
            if (source.HeaderPlyToPlyLaminationProperties != null)
                HeaderPlyToPlyLaminationProperties = new PlyToPlyLaminationProperties(source.HeaderPlyToPlyLaminationProperties);
        }

        protected CustomComponentHeaderProperties(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public Guid ID { get; set; }

        public string ComponentName { get; set; }

        public HeaderJustification Justification { get; set; }

        public HeaderMaterialMethod MaterialMethod { get; set; }

        /// <summary>The backer behind the header: the header settings' wall header backer.</summary>
        public NonDesignMaterialSelection HeaderBackerMaterial
        {
            get { return WallHeaderBackerMaterial; }
            set { WallHeaderBackerMaterial = value; }
        }

        /// <summary>
        /// A header of its own material type takes the component's header material; one from the
        /// load chart keeps the chart's.
        /// </summary>
        public void ApplyMaterialMethod(NonDesignMaterialSelection studMaterial, DesignMaterialSelection headerMaterial)
        {
            if (MaterialMethod == HeaderMaterialMethod.HeaderMatType && headerMaterial != null)
            {
                HeaderMaterial = headerMaterial;
            }
        }

        /// <summary>
        /// Whether the other settings make the same header: same name, justification, method,
        /// style and materials.
        /// </summary>
        public bool EquivalentProperties(ICustomComponentMemberProperties otherProperties)
        {
            CustomComponentHeaderProperties other = otherProperties as CustomComponentHeaderProperties;
            return other != null && ComponentName == other.ComponentName && Justification == other.Justification
                && MaterialMethod == other.MaterialMethod
                && (HeaderStyleProps == null ? other.HeaderStyleProps == null : other.HeaderStyleProps != null && HeaderStyleProps.Name == other.HeaderStyleProps.Name)
                && Equals(HeaderMaterial, other.HeaderMaterial) && Equals(HeaderFillerMaterial, other.HeaderFillerMaterial)
                && Equals(HeaderBackerMaterial, other.HeaderBackerMaterial) && Equals(HeaderCapMaterial, other.HeaderCapMaterial)
                && Equals(HeaderSillMaterial, other.HeaderSillMaterial);
        }
    }

    /// <summary>
    /// A custom component header's settings in the grid, edited on a copy.
    /// </summary>
    [Serializable]
    public class DisplayCustomComponentHeaderProperties : DisplayHeaderProperties
    {
        private readonly CustomComponentHeaderProperties properties;

        public DisplayCustomComponentHeaderProperties(CustomComponentHeaderProperties properties)
            : this(properties, false, false)
        {
        }

        /// <param name="properties">The header's settings.</param>
        /// <param name="inTemplate">Whether the header is shown in its template (its name may then change).</param>
        /// <param name="readOnly">Whether the settings are shown only.</param>
        public DisplayCustomComponentHeaderProperties(CustomComponentHeaderProperties properties, bool inTemplate, bool readOnly)
            : base(new CustomComponentHeaderProperties(properties), null, true)
        {
            this.properties = (CustomComponentHeaderProperties)ContainedProperties;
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

        public HeaderJustification Justification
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

        public HeaderMaterialMethod MaterialMethod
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
