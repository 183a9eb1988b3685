using System;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The view of a wood wall's settings in the property editor, with what the wall's plates
    /// tell it: whether the wall has a single bottom plate and a double top plate.
    /// </summary>
    [Serializable]
    public class DisplayWoodWallProperties : DisplayCommonWallProperties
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
