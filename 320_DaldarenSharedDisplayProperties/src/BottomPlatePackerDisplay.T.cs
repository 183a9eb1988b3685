using System;
using System.ComponentModel;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A bottom plate packer's settings in the grid (part 204's packer members give theirs as
    /// their member display properties): the material the packer is cut from, which its wall's
    /// bottom plate settings pick (BottomPlatePackerMaterialSelector). The wall's weight reads the
    /// packer's material through it.
    /// </summary>
    [Serializable]
    public class DisplayBottomPlatePackerProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        private NonDesignMaterialSelection material;

        public DisplayBottomPlatePackerProperties(NonDesignMaterialSelection material)
        {
            this.material = material;
        }

        /// <summary>The packer's material, shown with the facility's materials.</summary>
        public DisplayNonDesignMaterial DisplayBottomPlateMaterial
        {
            get { return new DisplayNonDesignMaterial(material, FacilityAccessor); }
            set { material = value.MaterialSelection; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName => "Bottom Plate Packer";

        [Browsable(false)]
        public override string DisplayPropertyTypeName => DisplayPropertyName;
    }
}
