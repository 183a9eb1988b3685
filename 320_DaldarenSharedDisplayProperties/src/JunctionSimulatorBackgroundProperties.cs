using System;
using System.ComponentModel;
using Daldaren.Materials;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a junction simulator's background: the butted wall's size, plates, stud
    /// layout and materials, and where and how wide the butting wall meets it. Written from its
    /// callers (part 204's junction simulator background, which fills them from the two walls).
    /// </summary>
    [Serializable]
    public class JunctionSimulatorBackgroundProperties : PropertiesBase
    {
        public JunctionSimulatorBackgroundProperties()
        {
        }

        public JunctionSimulatorBackgroundProperties(JunctionSimulatorBackgroundProperties source)
        {
            BlockHeight = source.BlockHeight;
            BottomPlateWidth = source.BottomPlateWidth;
            TopPlateWidth = source.TopPlateWidth;
            ButtedWallHeight = source.ButtedWallHeight;
            ButtedWallLength = source.ButtedWallLength;
            ButtedWallLeftStudStartingLocation = source.ButtedWallLeftStudStartingLocation;
            ButtedWallRightStudStartingLocation = source.ButtedWallRightStudStartingLocation;
            ButtedWallStudLayoutDistance = source.ButtedWallStudLayoutDistance;
            ButtedWallNailingTolerance = source.ButtedWallNailingTolerance;
            ButtingWallHeight = source.ButtingWallHeight;
            ButtingWallLocation = source.ButtingWallLocation;
            ButtingWallWidth = source.ButtingWallWidth;
            BlockMaterial = source.BlockMaterial;
            StudMaterial = source.StudMaterial;
            RungMaterial = source.RungMaterial;
        }

        public override void InitializeDefaultValues()
        {
        }

        /// <summary>The height of the butted wall's blocks.</summary>
        public float BlockHeight { get; set; }

        /// <summary>The butted wall's bottom plates' total width.</summary>
        public float BottomPlateWidth { get; set; }

        /// <summary>The butted wall's top plates' total width.</summary>
        public float TopPlateWidth { get; set; }

        public float ButtedWallHeight { get; set; }

        public float ButtedWallLength { get; set; }

        /// <summary>Where the butted wall's start stud starts.</summary>
        public float ButtedWallLeftStudStartingLocation { get; set; }

        /// <summary>Where the butted wall's end stud starts.</summary>
        public float ButtedWallRightStudStartingLocation { get; set; }

        /// <summary>The butted wall's stud spacing.</summary>
        public float ButtedWallStudLayoutDistance { get; set; }

        public float ButtedWallNailingTolerance { get; set; }

        public float ButtingWallHeight { get; set; }

        /// <summary>Where along the butted wall the butting wall starts.</summary>
        public float ButtingWallLocation { get; set; }

        public float ButtingWallWidth { get; set; }

        public NonDesignMaterialSelection BlockMaterial { get; set; }

        public NonDesignMaterialSelection StudMaterial { get; set; }

        public NonDesignMaterialSelection RungMaterial { get; set; }
    }

    /// <summary>
    /// A junction simulator background's settings in the grid, edited on a copy.
    /// </summary>
    [Serializable]
    public class DisplayJunctionSimulatorBackgroundProperties : DisplayPropertiesBase
    {
        private readonly JunctionSimulatorBackgroundProperties properties;

        /// <param name="properties">The background's settings.</param>
        /// <param name="isFixed">Whether the junction stands against a wall (not floating).</param>
        /// <param name="isLadder">Whether the junction is a ladder.</param>
        public DisplayJunctionSimulatorBackgroundProperties(JunctionSimulatorBackgroundProperties properties, bool isFixed, bool isLadder)
        {
            this.properties = new JunctionSimulatorBackgroundProperties(properties);
            IsFixed = isFixed;
            IsLadder = isLadder;
        }

        [Browsable(false)]
        public bool IsFixed { get; }

        [Browsable(false)]
        public bool IsLadder { get; }

        /// <summary>The template's settings shown with the background's (the background hands them to its template).</summary>
        [Browsable(false)]
        public System.Collections.Generic.List<DisplayPropertiesBase> CompositeProperties { get; } = new System.Collections.Generic.List<DisplayPropertiesBase>();

        public float BlockHeight
        {
            get { return properties.BlockHeight; }
            set { properties.BlockHeight = value; }
        }

        public float BottomPlateWidth
        {
            get { return properties.BottomPlateWidth; }
            set { properties.BottomPlateWidth = value; }
        }

        public float TopPlateWidth
        {
            get { return properties.TopPlateWidth; }
            set { properties.TopPlateWidth = value; }
        }

        public float ButtedWallHeight
        {
            get { return properties.ButtedWallHeight; }
            set { properties.ButtedWallHeight = value; }
        }

        public float ButtedWallLength
        {
            get { return properties.ButtedWallLength; }
            set { properties.ButtedWallLength = value; }
        }

        public float ButtedWallLeftStudStartingLocation
        {
            get { return properties.ButtedWallLeftStudStartingLocation; }
            set { properties.ButtedWallLeftStudStartingLocation = value; }
        }

        public float ButtedWallRightStudStartingLocation
        {
            get { return properties.ButtedWallRightStudStartingLocation; }
            set { properties.ButtedWallRightStudStartingLocation = value; }
        }

        public float ButtedWallStudLayoutDistance
        {
            get { return properties.ButtedWallStudLayoutDistance; }
            set { properties.ButtedWallStudLayoutDistance = value; }
        }

        public float ButtedWallNailingTolerance
        {
            get { return properties.ButtedWallNailingTolerance; }
            set { properties.ButtedWallNailingTolerance = value; }
        }

        public float ButtingWallHeight
        {
            get { return properties.ButtingWallHeight; }
            set { properties.ButtingWallHeight = value; }
        }

        public float ButtingWallLocation
        {
            get { return properties.ButtingWallLocation; }
            set { properties.ButtingWallLocation = value; }
        }

        public float ButtingWallWidth
        {
            get { return properties.ButtingWallWidth; }
            set { properties.ButtingWallWidth = value; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
