using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A wall junction's settings as the grid shows them, with the materials of its wall (primary)
    /// and of the wall butting it (secondary), and whether it is a butting junction. Written from
    /// its callers (part 204's junctions and outer stud assemblies).
    /// </summary>
    public class DisplayJunctionProperties : DisplayPropertiesBase
    {
        public DisplayJunctionProperties()
            : this(new JunctionProperties(), WoodWallMaterialProperties.NewInstance(), WoodWallMaterialProperties.NewInstance(), false)
        {
        }

        public DisplayJunctionProperties(JunctionProperties properties, WoodWallMaterialProperties primaryMaterials, WoodWallMaterialProperties secondaryMaterials, bool butting)
        {
            ContainedProps = properties ?? new JunctionProperties();
            PrimaryMaterials = primaryMaterials;
            SecondaryMaterials = secondaryMaterials;
            IsButting = butting;
        }

        [Browsable(false)]
        public JunctionProperties ContainedProps { get; }

        [Browsable(false)]
        public WoodWallMaterialProperties PrimaryMaterials { get; }

        [Browsable(false)]
        public WoodWallMaterialProperties SecondaryMaterials { get; }

        [Browsable(false)]
        public bool IsButting { get; }

        /// <summary>True when the grid shows none of the settings (the wall conceals its settings).</summary>
        [Browsable(false)]
        public bool ConcealProperties { get; set; }

        protected override bool IsDisplayPropertyFiltered(PropertyDescriptor descriptor)
        {
            return ConcealProperties || base.IsDisplayPropertyFiltered(descriptor);
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }

    /// <summary>
    /// An outer stud assembly's settings as the grid shows them, with its wall's materials and,
    /// where its corner takes a junction, that junction's settings as its first part. Written
    /// from its callers (part 204's outer stud assemblies).
    /// </summary>
    public class DisplayOuterStudProperties : CompositeDisplayProperties
    {
        public DisplayOuterStudProperties(OuterStudProperties properties, WoodWallMaterialProperties materials)
        {
            ContainedProps = properties;
            Materials = materials;
        }

        public DisplayOuterStudProperties(OuterStudProperties properties, OuterStudCornerType corner, JunctionProperties junction, WoodWallMaterialProperties materials)
            : this(properties, materials)
        {
            Corner = corner;
            if (junction != null)
            {
                CompositeProperties.Add(new DisplayJunctionProperties(junction, materials, materials, false));
            }
        }

        [Browsable(false)]
        public OuterStudProperties ContainedProps { get; }

        [Browsable(false)]
        public WoodWallMaterialProperties Materials { get; }

        [Browsable(false)]
        public OuterStudCornerType Corner { get; }

        /// <summary>True when the grid shows none of the settings (the wall conceals its settings).</summary>
        [Browsable(false)]
        public bool ConcealProperties { get; set; }

        protected override bool IsDisplayPropertyFiltered(PropertyDescriptor descriptor)
        {
            return ConcealProperties || base.IsDisplayPropertyFiltered(descriptor);
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProps;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
