using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>Where a wall stands: inside the building or on its outside (part 204's walls
    /// read it for their rails and reports, their exterior and interior measures).</summary>
    public enum WallLocation
    {
        Interior = 0,
        External = 1
    }

    /// <summary>
    /// The settings every kind of wall shares (part 204's walls read them, part 320's wood wall
    /// settings extend them): the wall's name, the heights of its bottom and top, and the
    /// thickness of the sheathing and cladding on its faces. A wall's display settings hand them
    /// back as their base properties (part 204 casts them to the wood wall's).
    /// </summary>
    [Serializable]
    public abstract class CommonWallProperties : LormeNix.DisplayProperties.PropertiesBase, ICommonWallProperties
    {
        /// <summary>A face of the wall: the primary face (left looking from the start to the end,
        /// the front), the secondary face (right, the back), or its centre.</summary>
        public enum WallSide
        {
            Primary = 0,
            Secondary = 1,
            Centre = 2,
            Left = Primary, Front = Primary,
            Right = Secondary, Back = Secondary
        }

        /// <summary>Where a member's input segment lies across the member: along its left edge,
        /// through its middle or along its right edge. The callers that pass a segment through the
        /// member's middle name it under several names.</summary>
        public enum WallReferenceLine
        {
            Left = 0,
            Center = 1,
            Right = 2,
            BottomTopLeft = Left, PrimarySide = Left,
            Centerline = Center, AtCenterLine = Center, WallCenter = Center, Middle = Center,
            BottomLine = Center, StartToEnd = Center
        }

        protected CommonWallProperties()
        {
        }

        protected CommonWallProperties(CommonWallProperties source)
            : base(source)
        {
            Name = source.Name;
            BottomHeight = source.BottomHeight;
            TopHeight = source.TopHeight;
            SheathingThickness = source.SheathingThickness;
            SecondarySheathingThickness = source.SecondarySheathingThickness;
            CladdingThickness = source.CladdingThickness;
            CladdingGap = source.CladdingGap;
            ViewFromSecondarySide = source.ViewFromSecondarySide;
            ContainsStandaloneShearComponent = source.ContainsStandaloneShearComponent;
            PrimarySide = source.PrimarySide;
            LocationIntExt = source.LocationIntExt;
            LabelPrefix = source.LabelPrefix;
            EntityTypeId = source.EntityTypeId;
            Grounded = source.Grounded;
        }

        public string Name { get; set; } = string.Empty;

        /// <summary>The height of the wall's bottom, above the level it stands on.</summary>
        public float BottomHeight { get; set; }

        /// <summary>The height of the wall's top, above the level it stands on.</summary>
        public float TopHeight { get; set; }

        /// <summary>The sheathing on the primary face.</summary>
        public float SheathingThickness { get; set; }

        /// <summary>The sheathing on the secondary face.</summary>
        public float SecondarySheathingThickness { get; set; }

        public float CladdingThickness { get; set; }

        /// <summary>The gap between the sheathing and the cladding.</summary>
        public float CladdingGap { get; set; }

        /// <summary>The face the wall is framed and sheathed from.</summary>
        public WallPrimarySide PrimarySide { get; set; }

        /// <summary>Whether the wall is an interior or an external one.</summary>
        public WallLocation LocationIntExt { get; set; }

        /// <summary>True when the wall's elevation is drawn as seen from its secondary face.</summary>
        public bool ViewFromSecondarySide { get; set; }

        /// <summary>True when the wall holds a shear component that stands on its own (a shear
        /// panel framed without the wall's studs).</summary>
        public bool ContainsStandaloneShearComponent { get; set; }

        /// <summary>The text the wall's label begins with, before its number (none on a new wall);
        /// the panel export writes the two apart.</summary>
        public string LabelPrefix { get; set; } = string.Empty;

        /// <summary>The wall's framing thickness (each kind of wall has its own).</summary>
        public abstract float Thickness { get; }

        /// <summary>The entity type the wall is of (empty when none); the framing model takes it with the wall.</summary>
        public Guid EntityTypeId { get; set; }

        /// <summary>True when the wall stands on the ground (a foundation), not on a floor; the framing
        /// model takes it as the wall's grounded flag.</summary>
        public bool Grounded { get; set; }
    }
}
