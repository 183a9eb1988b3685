using System;
using System.ComponentModel;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The wall a custom component template is drawn in when it is edited outside a wall: its
    /// length and height, its top and bottom plates, and the height of its rough openings.
    /// Written from its callers (part 204's component template background).
    /// </summary>
    [Serializable]
    public class CustomComponentBackgroundProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        /// <summary>
        /// A stud wall of a common size (in inches): 10 ft long and 97 1/8 in high, a double top
        /// plate and a single bottom plate, with openings topped at 82 1/2 in.
        /// </summary>
        public CustomComponentBackgroundProperties()
        {
            InitializeDefaultValues();
        }

        public CustomComponentBackgroundProperties(CustomComponentBackgroundProperties source)
        {
            WallLength = source.WallLength;
            WallHeight = source.WallHeight;
            WallTopPlateThickness = source.WallTopPlateThickness;
            WallBottomPlateThickness = source.WallBottomPlateThickness;
            WallRoughOpeningHeight = source.WallRoughOpeningHeight;
        }

        public override void InitializeDefaultValues()
        {
            WallLength = 120f * Units.TolInchToInternal;
            WallHeight = 97.125f * Units.TolInchToInternal;
            WallTopPlateThickness = 3f * Units.TolInchToInternal;
            WallBottomPlateThickness = 1.5f * Units.TolInchToInternal;
            WallRoughOpeningHeight = 82.5f * Units.TolInchToInternal;
        }

        public float WallLength { get; set; }

        public float WallHeight { get; set; }

        public float WallTopPlateThickness { get; set; }

        public float WallBottomPlateThickness { get; set; }

        /// <summary>
        /// The height of the template's rough openings, which a change hands on to each of them.
        /// </summary>
        public float WallRoughOpeningHeight { get; set; }
    }

    /// <summary>
    /// The template background's wall in the grid, edited on a copy; the template's own settings
    /// are shown beside it as a composite.
    /// </summary>
    [Serializable]
    public class DisplayCustomComponentBackgroundProperties : LormeNix.DisplayProperties.CompositeDisplayProperties
    {
        private readonly CustomComponentBackgroundProperties properties;

        public DisplayCustomComponentBackgroundProperties(CustomComponentBackgroundProperties properties)
        {
            this.properties = new CustomComponentBackgroundProperties(properties ?? new CustomComponentBackgroundProperties());
        }

        public float WallLength
        {
            get { return properties.WallLength; }
            set { properties.WallLength = value; }
        }

        public float WallHeight
        {
            get { return properties.WallHeight; }
            set { properties.WallHeight = value; }
        }

        public float WallTopPlateThickness
        {
            get { return properties.WallTopPlateThickness; }
            set { properties.WallTopPlateThickness = value; }
        }

        public float WallBottomPlateThickness
        {
            get { return properties.WallBottomPlateThickness; }
            set { properties.WallBottomPlateThickness = value; }
        }

        public float WallRoughOpeningHeight
        {
            get { return properties.WallRoughOpeningHeight; }
            set { properties.WallRoughOpeningHeight = value; }
        }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
