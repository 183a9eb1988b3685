using System;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>Whether a junction template's member stands on edge (vertical) or flat.</summary>
    public enum JunctionTemplateMemberOrientation
    {
        Vertical,
        Flat
    }

    /// <summary>A stud of a junction template: a common stud or a junction stud (their materials differ).</summary>
    public enum JunctionTemplateMemberStudType
    {
        Common,
        Junction
    }

    /// <summary>How tall a junction template's blocks are: as the wall's studs, or a size of their own.</summary>
    public enum JunctionTemplateMemberBlockHeight
    {
        LikeWallStuds,
        SpecifiedSize
    }

    /// <summary>How a repeated member is laid out up the junction: a number of them, at a spacing, or around the noggings.</summary>
    public enum JunctionTemplateMemberRepeatMethod
    {
        SpecifyNumber,
        SpecifySpacing,
        SpaceAroundNoggings
    }

    /// <summary>What the junction's fabrication may change to make a member fit the nailing width: its plies, its material or both.</summary>
    [Flags]
    public enum JunctionTemplateMemberAdjustMethods
    {
        None = 0,
        Ply = 1,
        Material = 2,
        Both = Ply | Material
    }

    /// <summary>Where a junction template's member takes its material: the junction's for its kind, or one of its own.</summary>
    public enum JunctionTemplateMemberMaterialMethod
    {
        JunctionDefault,
        Specific
    }

    /// <summary>
    /// The settings of one member of a junction template (part 204's junction fabrication reads
    /// them): its name, kind, orientation and stud kind, the face it is set on and its offset
    /// from it, its justification, whether and how it is repeated and its blocks placed, and how
    /// it may be adjusted to fit the nailing width. Written from the fabrication's callers.
    /// </summary>
    [Serializable]
    public class JunctionSimulatorTemplateMemberProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        public JunctionSimulatorTemplateMemberProperties()
        {
        }

        /// <summary>A copy of the settings (the material selection is shared).</summary>
        public JunctionSimulatorTemplateMemberProperties(JunctionSimulatorTemplateMemberProperties source)
        {
            foreach (System.Reflection.PropertyInfo property in typeof(JunctionSimulatorTemplateMemberProperties).GetProperties())
            {
                if (property.DeclaringType == typeof(JunctionSimulatorTemplateMemberProperties) && property.CanRead && property.CanWrite)
                {
                    property.SetValue(this, property.GetValue(source, null), null);
                }
            }
        }

        public override void InitializeDefaultValues()
        {
        }

        public string MemberName { get; set; }

        public JunctionTemplateMemberType MemberType { get; set; }

        public JunctionTemplateMemberOrientation MemberOrientation { get; set; }

        public JunctionTemplateMemberStudType StudType { get; set; }

        public JunctionTemplateMemberWallSide WallSide { get; set; }

        /// <summary>How far the member is set in from its face of the wall.</summary>
        public float OffsetFromWallSide { get; set; }

        public JunctionTemplateMemberVerticalJustification VerticalJustification { get; set; }

        public JunctionTemplateMemberMaterialMethod MaterialMethod { get; set; }

        /// <summary>The member's own material (with <see cref="JunctionTemplateMemberMaterialMethod.Specific"/>).</summary>
        public NonDesignMaterialSelection Material { get; set; }

        /// <summary>True when a flat member is doubled on the other face where it spans past the butting wall.</summary>
        public bool CreateFlatStudForOverspan { get; set; }

        /// <summary>True when the fabrication may change the member to fit the nailing width.</summary>
        public bool AdjustToFitNailing { get; set; }

        public JunctionTemplateMemberAdjustMethods AdjustMethod { get; set; }

        /// <summary>True when the member is repeated up the junction.</summary>
        public bool RepeatMemberPlacement { get; set; }

        public JunctionTemplateMemberRepeatMethod RepeatMethod { get; set; }

        public int NumberOfMembers { get; set; }

        public float MemberSpacing { get; set; }

        public JunctionTemplateMemberBlockHeight BlockHeightDetermination { get; set; }

        public bool PlaceBlocksTop { get; set; }

        public bool PlaceBlocksBottom { get; set; }

        public float BlocksTopOffsetHeight { get; set; }

        public float BlocksBottomOffsetHeight { get; set; }

        /// <summary>How far a middle block is set from its reference line.</summary>
        public float MiddleBlockOffset { get; set; }

        /// <summary>Which side of a middle block its offset is measured to.</summary>
        public JunctionTemplateMiddleBlockReference MiddleBlockReference { get; set; }

        /// <summary>Where the member sits across its width, from the line that places it.</summary>
        public JunctionTemplateMemberHorizontalJustification HorizontalJustification { get; set; }

        /// <summary>The order in which the fabrication adjusts the member to fit the nailing width (lowest first).</summary>
        public int AdjustmentOrder { get; set; }

        /// <summary>The most plies the fabrication may give the member.</summary>
        public int MaximumPlies { get; set; } = 1;

        /// <summary>
        /// The bottom side of a middle block of the length, set the offset above the reference
        /// segment to its bottom, middle or top as the reference says.
        /// </summary>
        public Daldaren.Geometry.LineSeg AdjustMiddleBlockPosition(JunctionTemplateMiddleBlockReference reference, Daldaren.Geometry.LineSeg referenceSeg, float offset, float blockLength)
        {
            float distance = offset;
            if (reference == JunctionTemplateMiddleBlockReference.Center)
            {
                distance -= blockLength / 2f;
            }
            else if (reference == JunctionTemplateMiddleBlockReference.Top)
            {
                distance -= blockLength;
            }
            return new Daldaren.Geometry.LineEq(referenceSeg).ParallelDis(distance).Project(referenceSeg);
        }
    }

    /// <summary>The side of a middle block its offset from the reference line is measured to.</summary>
    public enum JunctionTemplateMiddleBlockReference
    {
        Bottom,
        Center,
        Top
    }

    /// <summary>
    /// A junction template member's settings in the grid, edited on a copy.
    /// </summary>
    [Serializable]
    public class DisplayJunctionSimulatorTemplateMemberProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        private readonly JunctionSimulatorTemplateMemberProperties properties;

        public DisplayJunctionSimulatorTemplateMemberProperties(JunctionSimulatorTemplateMemberProperties properties)
        {
            this.properties = new JunctionSimulatorTemplateMemberProperties(properties);
        }

        public string MemberName
        {
            get { return properties.MemberName; }
            set { properties.MemberName = value; }
        }

        public JunctionTemplateMemberType MemberType
        {
            get { return properties.MemberType; }
            set { properties.MemberType = value; }
        }

        public JunctionTemplateMemberOrientation MemberOrientation
        {
            get { return properties.MemberOrientation; }
            set { properties.MemberOrientation = value; }
        }

        public JunctionTemplateMemberWallSide WallSide
        {
            get { return properties.WallSide; }
            set { properties.WallSide = value; }
        }

        public float OffsetFromWallSide
        {
            get { return properties.OffsetFromWallSide; }
            set { properties.OffsetFromWallSide = value; }
        }

        public JunctionTemplateMemberHorizontalJustification HorizontalJustification
        {
            get { return properties.HorizontalJustification; }
            set { properties.HorizontalJustification = value; }
        }

        public JunctionTemplateMemberVerticalJustification VerticalJustification
        {
            get { return properties.VerticalJustification; }
            set { properties.VerticalJustification = value; }
        }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName => properties.MemberName ?? DisplayPropertyTypeName;

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
