using System;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The view of a wood wall's settings in the property editor, with what the wall's plates
    /// tell it: whether the wall has a single bottom plate and a double top plate.
    /// </summary>
    [Serializable]
    public partial class DisplayWoodWallProperties : DisplayCommonWallProperties
    {
        public DisplayWoodWallProperties()
            : this(new WoodWallProperties())
        {
        }

        public DisplayWoodWallProperties(WoodWallProperties properties)
            : base(properties)
        {
        }

        public DisplayWoodWallProperties(WoodWallProperties properties, bool singleBottomPlate, bool doubleTopPlate)
            : base(properties)
        {
            SingleBottomPlate = singleBottomPlate;
            DoubleTopPlate = doubleTopPlate;
        }

        [System.ComponentModel.Browsable(false)]
        public new WoodWallProperties BaseProperties => (WoodWallProperties)base.BaseProperties;

        [System.ComponentModel.Browsable(false)]
        public bool SingleBottomPlate { get; }

        [System.ComponentModel.Browsable(false)]
        public bool DoubleTopPlate { get; }

        /// <summary>False when the wall's label settings are left out of the view.</summary>
        [System.ComponentModel.Browsable(false)]
        public bool DoDisplayLabelingProps { get; set; } = true;

        /// <summary>The holdback of the very top plate at the wall's start, as the wall has it.</summary>
        [System.ComponentModel.Browsable(false)]
        public float StartVTPHoldBack { get; set; }

        [System.ComponentModel.Browsable(false)]
        public float EndVTPHoldBack { get; set; }

        /// <summary>True when the view shows a wall's own settings (not a library's).</summary>
        [System.ComponentModel.Browsable(false)]
        public bool HasParentWall { get; set; }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.IDS_WOOD_WALL);
    }

    /// <summary>The view of a set of wood wall settings.</summary>
    [Serializable]
    public class DisplayWoodWallPropertiesCollection : DisplayWallPropertiesCollection
    {
        public DisplayWoodWallPropertiesCollection(WallPropertiesCollection collection)
            : base(collection)
        {
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName => Strings.Text(Strings.ID.IDS_WOOD_WALL);

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.IDS_WOOD_WALL);
    }
}
